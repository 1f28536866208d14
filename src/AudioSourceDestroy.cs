using UnityEngine;

/// <summary>
/// Removes a temporary sound object once the time given to Init has passed.
/// </summary>
public class AudioSourceDestroy : MonoBehaviour
{
    float m_TimeLeft;

    internal void Init(float seconds)
    {
        m_TimeLeft = seconds;
    }

    void Update()
    {
        m_TimeLeft -= Time.deltaTime;
        if (m_TimeLeft <= 0)
        {
            Destroy(gameObject);
        }
    }
}
