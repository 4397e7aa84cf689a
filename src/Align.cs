/// <summary>
/// Which edge or centre AlignMe holds, across (Left, Center, Right), up (Top, MidY, Bottom) or both;
/// None holds nothing.
/// </summary>
public enum Align { None, TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BottomLeft, BottomCenter, BottomRight, Left, Center, Right, Top, MidY, Bottom }
