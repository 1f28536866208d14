// Stand-in for the UI widget library's input widgets: button messages, checkbox and slider.
// A click reaches them as the message OnClick on their object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        Send(null, false);
    }

    protected void Send(object value, bool hasValue)
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        if (hasValue) receiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>A button message that carries m_ParametrObj as the message's value.</summary>
public class UIButtonMessageParam : UIButtonMessage
{
    public object m_ParametrObj;

    void OnClick()
    {
        Send(m_ParametrObj, true);
    }
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked = true;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

    /// <summary>Flips, then tells the receiver: with isChecked where its method takes a bool, else with the checkbox.</summary>
    void OnClick()
    {
        isChecked = !isChecked;
        GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
        if (string.IsNullOrEmpty(functionName)) return;
        object value = EngineLoop.ReceiverParameter(receiver, functionName) == typeof(bool) ? (object)isChecked : this;
        receiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
    }
}

public class UISlider : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    [SerializeField] float m_Value = 1f;

    /// <summary>A changed value is sent to eventReceiver (else its own object) with the slider.</summary>
    public float sliderValue
    {
        get { return m_Value; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == m_Value) return;
            m_Value = v;
            GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
            if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void SetValue(float value) { sliderValue = value; }
}
