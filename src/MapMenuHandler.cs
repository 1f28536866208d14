/*
 * Drives the map selection screen. On start it notifies the Frame object, starts menu music unless
 * a clip named Menu is loaded, orients the layout and hides entries by the opened count. Selecting
 * a map spawns a level menu and hides both back buttons; the level menu's close callback clears
 * m_LvlMenu and restores them.
 */
using System;
using UnityEngine;

public class MapMenuHandler : MonoBehaviour
{
    [SerializeField]
    Transform m_Level0;

    [SerializeField]
    Transform m_800;
    [SerializeField]
    Transform m_480;
    
    
    [SerializeField]
    MapInfo[] m_Maps;

    [SerializeField]
    Transform[] m_Levels;


    [SerializeField]
    Transform m_Back800;
    [SerializeField]
    Transform m_Back480;
    
    GameObject m_LvlMenu;

    private void Awake()
    {
    }

	void Start ()
	{
        GameObject.Find("Frame").SendMessage("Change", EScreenType.map);

        if(Gamehandler.This.m_AudioSrc.clip!=null && Gamehandler.This.m_AudioSrc.clip.name=="Menu")
        {}
        else
            Gamehandler.This.PlayClip("Audio/menu", true);

        Gamehandler.Rotate(m_800, m_480, transform);
        ShowOnlyOpens();
	}

    void ShowOnlyOpens()
    {
        int opened = Gamehandler.This.GetOpenLevels();
        // Entries 1 through the opened count are deactivated and entry 0 is left alone, so 2
        // opened hides entries 1 and 2. If the array is shorter than opened + 1, nothing changes.
        if(m_Levels.Length >= opened+1)
        {
            for(int i=1; i<opened+1;++i)
            {
                m_Levels[i].gameObject.SetActive(false);
            }
        }
    }

    void OnBackClickDone()
    {
        Gamehandler.This.SendMessage("MainMenuClickWithoutEffect");
        Destroy(gameObject);
    }

    void OnBackClick()
    {
        // The done handler is attached before the fade starts so CrossFadeHandler can call it;
        // that handler returns to the main menu and destroys this screen.
        CrossFadeHandler.m_Event+=OnBackClickDone;
        Gamehandler.This.StartFadeEffect();
    }

    void OnHardModeClick()
    {
        gameObject.BroadcastMessage("SetClick");
    }

    void OnUpdateAfterRotation()
    {
        if (m_LvlMenu != null)
        {
            m_Back800.gameObject.SetActive(false);
            m_Back480.gameObject.SetActive(false);
        }
        else 
        {
            // This branch only activates: angles 0 and 180 show the 800 back button, other angles
            // the 480 one.
            if (Gamehandler.This.m_CurrAngle == 0 || Gamehandler.This.m_CurrAngle == 180)
            {
                m_Back800.gameObject.SetActive(true);
            }
            else
            {
                m_Back480.gameObject.SetActive(true);
            }
        }
        ShowOnlyOpens();
    }

    void OnSelectLvl(int lvl)
    {
        // Only the upper bound is checked; lvl is used as an index into m_Maps.
        if(m_Maps.Length> lvl)
        {
            m_Back800.gameObject.SetActive(false);
            m_Back480.gameObject.SetActive(false);

            m_LvlMenu = Gamehandler.This.InstantiatePrefab("GUILevelMenu");
            var menuLvl = m_LvlMenu.GetComponent<MenuLevelsHandler>();
            var op = Gamehandler.This.GetOpenLevels();
            string prefabname = m_Maps[lvl].m_LocationsName;
            if(lvl<op && op<m_Maps.Length)
            {
                prefabname = m_Maps[lvl].m_LocationsName;
            }
            menuLvl.Init(m_Maps[lvl], prefabname, gameObject, OnCloseLvlMenu);
        }
    }

    void OnCloseLvlMenu(object sender, EventArgs e)
    {
        m_LvlMenu = null;
        OnUpdateAfterRotation();
    }
}

[System.Serializable]
class MapInfo
{
    [SerializeField]
    public int m_Level;
    [SerializeField]
    public string[] m_desc;
    [SerializeField]
    public string m_LocationsName = string.Empty;
};
