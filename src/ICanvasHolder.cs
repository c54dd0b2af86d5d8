/// <summary>
/// One call, ChangeAlpha, taking a single float, for implementers to supply.
/// </summary>
public interface ICanvasHolder
{
    void ChangeAlpha(float f);
}
