using System.Collections.Generic;

/// <summary>
/// A perk effect kind and how long it runs; one shared instance per kind.
/// </summary>
public class Effect
{
    static Dictionary<EPerkType, Effect> m_Effects = new Dictionary<EPerkType, Effect>();

    internal float active_time = 3.0f;

    internal static Effect GetEffect(EPerkType type)
    {
        if (!m_Effects.ContainsKey(type))
        {
            m_Effects.Add(type, new Effect());
        }
        return m_Effects[type];
    }
}
