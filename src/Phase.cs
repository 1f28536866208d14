using UnityEngine;

/// <summary>
/// A pursuer's phases: First, then Scatter, then Chase (see AIBase.UpdatePhase).
/// </summary>
public enum Phase
{
    First,
    Scatter,
    Chase,
    Frightened
}

/// <summary>
/// How long a pursuer stays in one phase, in seconds.
/// </summary>
[System.Serializable]
public class PhaseTime
{
    [SerializeField]
    public Phase m_Phase;
    [SerializeField]
    public float time;
}
