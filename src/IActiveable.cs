/// <summary>
/// Two parameterless calls, Activate and DeActivate, that every implementer must supply.
/// </summary>
public interface IActiveable
{
    void Activate();
    void DeActivate();
}
