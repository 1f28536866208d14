/*
 * Takes over a UIButtonMessage found by name, with its target playing the part of the receiver.
 * FindObj polls every 0.1 s, waits 0.5 s more and saves the position, function name and target. It
 * then moves the button to this object's z minus 10 and redirects it to OnClickDone. OnClickDone
 * restores the button first, calls the saved function on the saved target with no argument, sends
 * OnNext_1 and destroys this object.
 */
using UnityEngine;
using System.Collections;



public class ButtonTutor : MonoBehaviour 
{
    [SerializeField]
    private string NameObject=string.Empty;

    UIButtonMessage m_Button;

    ButtonOlddata m_Old = new ButtonOlddata();


    void Start()
    {
        StartCoroutine("FindObj");
    }

    IEnumerator FindObj()
    {
        Debug.Log("NameObject = " + NameObject);
        GameObject go = null;

        while (go == null)
        {
            go = GameObject.Find(NameObject);
            yield return new WaitForSeconds(0.1f);
        }


        yield return new WaitForSeconds(0.5f);

        m_Button = go.GetComponent<UIButtonMessage>();

        m_Old = new ButtonOlddata();

        m_Old.pos = m_Button.transform.localPosition;
        m_Old.FunctionCall = m_Button.functionName;
        m_Old.eventReceiver = m_Button.target;


        Vector3 pos = m_Button.transform.localPosition;

        pos.z = transform.localPosition.z - 10f;

        m_Button.transform.localPosition = pos;
        m_Button.functionName = "OnClickDone";
        m_Button.target = gameObject;

        yield break;
    }
    void OnDestroy()
    {
        if (m_Button != null)
        {
            m_Button.transform.localPosition = m_Old.pos;
            m_Button.functionName = m_Old.FunctionCall;
            m_Button.target = m_Old.eventReceiver;
        }
    }



    void OnClickDone()
    {
        if (m_Button != null)
        {
            Debug.Log("-------------------" + m_Old.pos);
            m_Button.transform.localPosition = m_Old.pos;
            m_Button.functionName = m_Old.FunctionCall;
            m_Button.target = m_Old.eventReceiver;
            // Clearing m_Button makes OnDestroy skip a second restore.
            m_Button = null;
        }



        if (m_Old.eventReceiver != null)
        {
            // This runs after the restore, so from here on the button calls the saved function
            // itself.
            m_Old.eventReceiver.SendMessage(m_Old.FunctionCall);
        }



        Debug.Log(m_Old.FunctionCall);





        SendMessage("OnNext_1");

        GameObject.Destroy(gameObject);
    }

    void Update()
    {

    }

}
