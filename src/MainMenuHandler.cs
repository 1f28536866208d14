/*
 * Settings screen: it pauses the game while open and loads the flip, direction and acceleration
 * sliders and the gyro switch from PlayerPrefs. It reports every change through static
 * EventHandler fields, and on close it saves the values, destroys itself and notifies Gamehandler.
 */
using System;
using UnityEngine;
public class MainMenuHandler : MonoBehaviour
{
    const int MAX_ACCEL = 20000;
    const int MAX_FLIP = 100;
    const int MAX_DIR = 100;
    /// <summary>
    /// Listeners get the scaled value boxed as the sender argument, with null event args.
    /// </summary>
    public static EventHandler m_OnFlip = null;
    public static EventHandler m_OnAccsel;
    public static EventHandler m_OnDirection;
    public static EventHandler m_OnAccelSwitch;

    [SerializeField]
    private UILabel m_LabelFlip;
    [SerializeField]
    private UILabel m_LabelDir;
    [SerializeField]
    private UILabel m_LabelAccel;

    [SerializeField]
    private UISlider m_Flip;
    [SerializeField]
    private UISlider m_Accel;
    [SerializeField]
    private UISlider m_Dir;
    [SerializeField]
    private UICheckbox m_Switch;

    int m_SelectedMap = -1;
    void OnMapSelectFromMenu(int prm)
    {
        Debug.Log("OnMapSelectFromMenu   -------- " + prm);
        Gamehandler.This.SendMessage("OnMapSelectFromMenu", prm);
    }

    void Start()
    {
        MoveObj.PauseGame();
        // Stored slider values are unscaled; a missing key loads as 0.
        m_Flip.sliderValue = PlayerPrefs.GetFloat("flip", 0.0f);
        m_Dir.sliderValue = PlayerPrefs.GetFloat("dir", 0.0f);
        m_Accel.sliderValue = PlayerPrefs.GetFloat("accel", 0.0f);
        m_Switch.isChecked = PlayerPrefs.GetInt("use_gyro", 0) == 0 ? false : true;
        // Sends the loaded switch state right away so listeners match the saved gyro setting.
        if (m_OnAccelSwitch != null)
        {
            m_OnAccelSwitch(m_Switch.isChecked, null);
        }
    }
    /// <summary>
    /// Resuming is tied to destruction, so closing by any path unpauses the game.
    /// </summary>
    void OnDestroy()
    {
        MoveObj.ResumeGame();
    }

    void OnSliderChange1(UISlider sl)
    {
        if (m_OnFlip != null)
        {
            // Scales the slider value by the maximum. For example, 0.25 gives 25 for flip or
            // direction and 5000 for acceleration.
            m_OnFlip(sl.sliderValue * MAX_FLIP, null);
        }
        m_LabelFlip.text = (MAX_FLIP * sl.sliderValue).ToString();
    }

    void OnSliderChange2(UISlider sl)
    {
        if (m_OnDirection != null)
        {
            m_OnDirection(sl.sliderValue * MAX_DIR, null);
        }
        m_LabelDir.text = (MAX_DIR * sl.sliderValue).ToString();
    }

    void OnSliderChange3(UISlider sl)
    {
        if (m_OnAccsel != null)
        {
            m_OnAccsel(sl.sliderValue * MAX_ACCEL, null);
        }
        m_LabelAccel.text = (MAX_ACCEL * sl.sliderValue).ToString();
    }

    void OnActivateEx(bool check)
    {
        m_Switch.isChecked = check;
        if (m_OnAccelSwitch != null)
        {
            m_OnAccelSwitch(check, null);
        }
    }
    void OnClose()
    {
        Close();
    }
    void OnMap()
    {
        Close();
    }
    /// <summary>
    /// Saves and flushes before destroying, and OnCloseSettings is sent after the Destroy call.
    /// </summary>
    void Close()
    {        
        PlayerPrefs.SetFloat("flip", m_Flip.sliderValue);
        PlayerPrefs.SetFloat("dir", m_Dir.sliderValue);
        PlayerPrefs.SetFloat("accel", m_Accel.sliderValue);

        PlayerPrefs.SetInt("use_gyro", m_Switch.isChecked ? 1 : 0);
        PlayerPrefs.Save();
        Destroy(gameObject);
        Gamehandler.This.SendMessage("OnCloseSettings");
    }
}
