/// <summary>
/// The pursuer kinds; self stands for no pursuer.
/// </summary>
public enum EAIType
{
    self,
    Blinki,
    Pinki,
    Dinki,
    Minki
}
