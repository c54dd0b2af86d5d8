/// <summary>
/// A GameBase subclass that adds no members of its own.
/// </summary>
public class PaperPlaneController : GameBase {
}
