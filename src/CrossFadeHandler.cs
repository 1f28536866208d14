/*
 * Runs one fade to black and back on a child TweenColor, with StartEffect serving as both the
 * entry point and the tween's finish callback. From normal or invalid it fades out. When that fade
 * ends it fires the static m_Event, clears it and fades in. When the fade-in ends it returns to
 * normal.
 */
using UnityEngine;

public class CrossFadeHandler : MonoBehaviour
{
    public delegate void EventDoneHandler();

    /// <summary>
    /// Static, so all handlers share one subscription list; it is cleared after each firing, so
    /// each subscriber runs once.
    /// </summary>
    public static event EventDoneHandler m_Event;


    public enum EEffectState
    {
        fadein,
        fadeout,
        normal,
        invalid
    }


    TweenColor Tcolor;

    EEffectState m_CurrState = EEffectState.invalid;

    // Use this for initialization
    void Start ()
    {
        Tcolor=GetComponentInChildren<TweenColor>();
    }


    void FadeOut()
    {
        // Both fades go between fully transparent and opaque black over 0.4 s.
        Tcolor.from=new Color(0,0,0,0);
        Tcolor.to=new Color(0,0,0,1);
        
        TweenColor.Begin(Tcolor.gameObject, 0.4f, Tcolor.to);
        Tcolor.enabled = true;
    }

    void FadeIn()
    {
        Tcolor.from = new Color(0, 0, 0, 1);
        Tcolor.to = new Color(0, 0, 0, 0);
        TweenColor.Begin(Tcolor.gameObject, 0.4f, Tcolor.to);
        Tcolor.enabled = true;
    }


    void StartEffect()
    {
        // Covers calls that arrive before Start has run.
        if (Tcolor == null)
        {
            Tcolor = GetComponentInChildren<TweenColor>();
        }


        if (m_CurrState == EEffectState.normal || m_CurrState == EEffectState.invalid)
        {
            m_CurrState = EEffectState.fadeout;

            Tcolor.eventReceiver = gameObject;
            Tcolor.callWhenFinished = "StartEffect";

            FadeOut();
        }
        else if (m_CurrState == EEffectState.fadeout)
        {
            if (m_Event != null)
            {
                m_Event();
            }

            m_Event = null;

            m_CurrState = EEffectState.fadein;
            Tcolor.eventReceiver = gameObject;
            Tcolor.callWhenFinished = "StartEffect";

            FadeIn();

        }
        else if (m_CurrState == EEffectState.fadein)
        {
            m_CurrState = EEffectState.normal;
        }





    }


}
