/*
 * Takes over a UICheckbox found by name for as long as this object lives. A coroutine polls
 * GameObject.Find every 0.1 s until the object exists, then waits another 0.5 s. It saves the
 * checkbox's local position, function name and event receiver in m_Old, sets the checkbox's z to
 * this object's z minus 10 and points its click at OnClickDone here. OnClickDone sends OnNext_1,
 * schedules this object's destruction and forwards the click to the saved receiver. OnDestroy then
 * writes the saved values back.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Holds the three checkbox settings that get overwritten, so they can be put back later.
/// </summary>
class ButtonOlddata
{
    public Vector3 pos = Vector3.zero;
    public string FunctionCall = string.Empty;
    public GameObject eventReceiver;
}


public class ButtonCheckBox : MonoBehaviour 
{
    [SerializeField]
    private string NameObject=string.Empty;

    UICheckbox m_Button;

    ButtonOlddata m_Old = new ButtonOlddata();

    // Use this for initialization
    void Start()
    { 
        StartCoroutine("FindObj");
    }
    IEnumerator FindObj()
    {
        GameObject go = null;

        // If no object with that name ever appears, the coroutine keeps polling and the checkbox
        // is never taken over.
        while (go == null)
        {
            go = GameObject.Find(NameObject);
            yield return new WaitForSeconds(0.1f);
        }


        yield return new WaitForSeconds(0.5f);

        m_Button = go.GetComponent<UICheckbox>();

        m_Old = new ButtonOlddata();

        m_Old.pos = m_Button.transform.localPosition;
        m_Old.FunctionCall = m_Button.functionName;
        m_Old.eventReceiver = m_Button.eventReceiver;


        Vector3 pos = m_Button.transform.localPosition;

        pos.z = transform.localPosition.z - 10f;

        m_Button.transform.localPosition = pos;
        m_Button.functionName = "OnClickDone";
        m_Button.eventReceiver=gameObject;
    }
    void OnDestroy()
    {
        // m_Button is set only at the end of FindObj, so destroying this object earlier leaves the
        // checkbox untouched.
        if (m_Button != null)
        {
            m_Button.transform.localPosition = m_Old.pos;
            m_Button.functionName = m_Old.FunctionCall;
            m_Button.eventReceiver = m_Old.eventReceiver;
        }
    }
    void OnClickDone()
    {
        SendMessage("OnNext_1");

        // Destroy takes effect after the current frame, so the forwarding below still runs, and
        // OnDestroy restores the checkbox afterwards.
        GameObject.Destroy(gameObject);

        if (m_Old.eventReceiver != null)
        {
            Debug.Log("--------------------- "+m_Old.FunctionCall+" "+m_Old.eventReceiver.name);
            // The click is forwarded to the old receiver, with the checkbox as its handler takes
            // it, so the button's normal action still happens.
            m_Old.eventReceiver.SendMessage(m_Old.FunctionCall, m_Button, SendMessageOptions.DontRequireReceiver);
        }
    }

	// Update is called once per frame
	void Update () 
    {
	    
	}

}
