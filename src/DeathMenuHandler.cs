/*
 * Runs the death screen: on start it switches the frame to the death layout, calls
 * PlayStopResume(true), picks the 800 or 480 layout and plays the death sound shortly after. Each
 * button hands its action to Gamehandler by SendMessage.
 */
using System.Collections;
using UnityEngine;

public class DeathMenuHandler : MonoBehaviour
{
    [SerializeField] Transform m_800;
    [SerializeField] Transform m_480;
    /// <summary>
    /// Waits 0.1 s after Start before playing the death sound.
    /// </summary>
    private IEnumerator Play()
    {
        yield return new WaitForSeconds(0.1f);
        Gamehandler.This.PlayFx("Audio/death");
        yield return 0;
    }
	void Start () {
        GameObject.Find("Frame").SendMessage("Change", EScreenType.death);
        Gamehandler.This.PlayStopResume(true);
        // Started by name, so the coroutine can only be looked up by the string "Play".
        StartCoroutine("Play");

        Gamehandler.Rotate(m_800, m_480, transform);
	}
    private void OnClickMenu()
    {
        Gamehandler.This.gameObject.SendMessage("MainMenuClick");
        Object.Destroy(gameObject);
    }

    void OnClickMapMenu()
    {
        Gamehandler.This.gameObject.SendMessage("MapMenu");
        Object.Destroy(gameObject);
    }
    void OnClickReplay()
    {
        Gamehandler.This.gameObject.SendMessage("ReplayMap");
        Object.Destroy(gameObject);
    }
    /// <summary>
    /// Unlike the other buttons, this leaves the death menu alive, so it is still there when
    /// settings close.
    /// </summary>
    private void OnClickSettings()
    {
        Gamehandler.This.gameObject.SendMessage("OnSettingsClick");
    }
}
