using System;
using UnityEngine;

/// <summary>
/// The pause screen. Effects are paused while it is shown; the resume button closes it. m_OnDestroy
/// fires when it goes: destroyed, or hidden (as the tutorial hides it), which OnDisable covers both.
/// </summary>
public class PauseMenuHandler : MonoBehaviour
{
    internal static EventHandler m_OnDestroy;

    void OnEnable()
    {
        Gamehandler.This.PauseFx();
    }

    void OnDisable()
    {
        if (m_OnDestroy != null)
        {
            m_OnDestroy(this, null);
        }
        Gamehandler.This.ResumeFx();
    }

    void OnResumeClick()
    {
        Destroy(gameObject);
    }
}
