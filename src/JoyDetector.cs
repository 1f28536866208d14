/*
 * Waits until the joystick has reported count different directions, then messages Receiver,
 * destroys itself and activates NextStep.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JoyDetector : MonoBehaviour {

    [SerializeField]
    int count=0;
    [SerializeField]
    GameObject Receiver=null;
    [SerializeField]
    Transform NextStep;
    [SerializeField]
    string CallFunc = string.Empty;

    Dictionary<string, int> seenDirections = new Dictionary<string, int>();

    /// <summary>
    /// Closes the settings GUI by its instantiated clone name, switches control to the joystick and
    /// takes over Joystick.m_DoneJoy, replacing any earlier handler.
    /// </summary>
    void Start () {
        GameObject.Destroy(GameObject.Find("GUISettingsMain(Clone)"));
        Gamehandler.This.m_Settings.m_joystik = true;
        Gamehandler.This.m_Settings.m_swipe = false;
        Gamehandler.This.m_Settings.m_accel = false;
        Joystick.m_DoneJoy = OnDoJoy;
  }  

    // A detector destroyed before the last direction lets go of the joystick.
    void OnDestroy()
    {
        Joystick.m_DoneJoy -= OnDoJoy;
    }

    /// <summary>
    /// The sender is a boxed Vector3; x wins over y, and a zero vector maps to an empty string,
    /// which counts as a direction of its own.
    /// </summary>
    void OnDoJoy(object sender, EventArgs e)
    {
        Vector3 joy_vec = (Vector3)sender;

        string str_dir = string.Empty;

        if (joy_vec.x > 0)
        {
            str_dir = "right";
        }
        else
        {
            if (joy_vec.x < 0)
            {
                str_dir = "left";
            }
            else
                if (joy_vec.y < 0)
                {
                    str_dir = "down";
                }
                else
                    if (joy_vec.y > 0)
                    {
                        str_dir = "up";
                    }
            
        }

        // Each first-seen direction lowers count by one; after four keys the set is cleared, so
        // directions can count again. Example: a count of 6 needs four new directions, then two
        // more.
        if (!seenDirections.ContainsKey(str_dir))
        {
            seenDirections.Add(str_dir, 0);
            count--;
        }

        if (seenDirections.Count == 4)
        {
            seenDirections.Clear();
        }

        // The delegate is cleared so no later joystick event reaches this destroyed detector.
        if (count <= 0)
        {
            if (Receiver != null && CallFunc != string.Empty)
            {
                Receiver.SendMessage(CallFunc);
            }
            GameObject.Destroy(gameObject);
            NextStep.gameObject.SetActive(true);
            Joystick.m_DoneJoy = null;
        }
    }
	
}
