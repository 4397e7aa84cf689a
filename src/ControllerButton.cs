/// <summary>
/// Lists the controller buttons; the left mouse button is its only member.
/// </summary>
public enum ControllerButton { MouseLeft }
