/// <summary>
/// An empty class: it has no fields and no methods.
/// </summary>
public class Settings {

}
