/*
 * Builds the level list for one map. Init clones a template for each entry in the map's m_desc
 * into a grid, reading saved progress to set that entry's score for the current difficulty and
 * whether it can be clicked. It then slides the panel up and back down. Back destroys the menu and
 * calls the owner's callback. A level click sends NewGame with the entry's parameter to
 * Gamehandler and destroys both this menu and the map menu.
 */
using System;
using UnityEngine;

public class MenuLevelsHandler : MonoBehaviour
{
    [SerializeField]
    Transform m_Template;
    [SerializeField]
    UIGrid m_Parent;
    GameObject parent;

    [SerializeField]
    UITexture m_Bg800;
    [SerializeField]
    UITexture m_Bg480;
    [SerializeField]
    Transform m_800;
    [SerializeField]
    Transform m_480;

    MapInfo m_MapInf;
    System.EventHandler m_Event;

    [SerializeField]
    GameObject level_obj;
    internal void Init(MapInfo map_info, string map_name, GameObject menu_parent, System.EventHandler ev)
    {
        m_MapInf = map_info;
        m_Event = ev;
        var prefabname = "LevelsMenu/bg/" + map_name;
        m_Bg800.TextureName=m_Bg480.TextureName = prefabname;
        parent = menu_parent;
        var tmpl = m_Template.gameObject;
        // The template is active only while cloning, so the clones start active and the template
        // itself stays hidden.
        tmpl.SetActive(true);
        var isHardMode = (PlayerPrefs.GetInt("HARD_MODE_ON", 0) != 0);
        for (int i = 0; i < map_info.m_desc.Length; i++)
        {
            var prog_str = Gamehandler.This.GetMapProgress(map_info.m_desc[i]);
            Debug.Log(prog_str);
            var progress = MapProgress.GetProgressFromStr(prog_str);
            int score = 0;
            // Without saved progress the entry gets score 0 and counts as closed in both modes.
            if (progress!=null)
            {
                if (isHardMode) score = progress.scoresHard;
                else score = progress.scores;
            }

            CreateItem(map_info.m_desc[i], i+"_MapInfo", tmpl, map_info.m_LocationsName, score, isHardMode,
                progress != null && progress.isOpen, progress != null && progress.isOpenInHard);
        }
        tmpl.SetActive(false);

        // Lets the grid lay out the new children.
        m_Parent.repositionNow = true;
        
        // Two 0.5 s moves: first up to y 50, then BeginDo, named as the finish callback, moves the
        // panel to y -21.
        TweenPosition tp = TweenPosition.Begin(level_obj, 0.5f, new Vector3(0, 50.0f, 0.0f));
        tp.callWhenFinished = "BeginDo";
    }

    void BeginDo()
    {
        TweenPosition.Begin(level_obj, 0.5f, new Vector3(0,-21.0f, 0.0f));
    }

    void CreateItem(object prm, string name, GameObject tmpl, string txtname, int score, bool isRed, bool isOpen, bool isOpenInHard)
    {
        var obj = (GameObject)GameObject.Instantiate(tmpl);
        obj.name = name;
        obj.transform.parent = m_Parent.transform;
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = Vector3.zero;

        var btn_msg = obj.GetComponent<UIButtonMessageParam>();
        // The map description string is stored as the button's parameter object.
        btn_msg.m_ParametrObj = prm;

        // The template needs children named bg and star. A missing child makes GetComponent throw;
        // the null checks only cover missing components.
        var bg = obj.transform.FindChild("bg").GetComponent<UITexture>();
        if (bg!=null)
        {
            bg.TextureName = "LevelsMenu/" + txtname;
        }

        var collider = obj.GetComponent<BoxCollider>();
        var isHardMode = (PlayerPrefs.GetInt("HARD_MODE_ON", 0) != 0);
        var MOpen = isHardMode ? isOpenInHard : isOpen;
        collider.enabled = MOpen;
        // Closed entries disable the collider and mark it a trigger, so they take no clicks.
        collider.isTrigger = !MOpen;

        var star = obj.transform.FindChild("star").GetComponent<StarHandler>();
        if (star != null)
        {
            star.Init(txtname, score, isRed, MOpen, false);
        }
    }

    void OnBackClick()
    {
        Destroy(gameObject);
        // Destroy is deferred to the end of the frame, so the callback still runs. Init must have
        // set m_Event before this.
        m_Event(null, null);
    }

    void OnLevelClick(object parm)
    {
        Gamehandler.This.SendMessage("NewGame", parm);
        Destroy(parent);
        Destroy(gameObject);
    }

	void Start ()
    {
        Gamehandler.Rotate(m_800, m_480, transform);
	}
	
	void Update () {
	
	}

}
