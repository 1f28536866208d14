/*
 * Tweens an integer between from and to, and sends each floored value to the target under
 * functionName. The first time the value reaches to, it sends one finish message under
 * functionNameFinish. Begin sets both ends and rearms the finish flag so that the next run can
 * fire it again.
 */
using UnityEngine;

/// <summary>
/// Tween the function from A to B
/// </summary>

[AddComponentMenu("NGUI/Tween/Int Value")]
public class TweenValueInt : UITweener
{
    public int from;
    public int to = 1;
    public int _value;
	
	public string functionName = "SetValue";
	public string functionNameFinish = "OnValueFinish";
    public Transform target;
    bool callFinish = false;

    public int  Value
	{
		get
		{
			return _value;
		}
		set{
			_value = value;
		}
	}
    protected override void OnUpdate(float factor)
    {
		// Flooring means a tween from 0 to 10 at factor 0.55 gives 5.5, which is sent as 5.
		_value = Mathf.FloorToInt(from * (1f - factor) + to * factor);
		
		if (target != null)
			target.SendMessage(functionName, _value, SendMessageOptions.DontRequireReceiver);
		
		if( false == callFinish && _value == to )
		{
			if (target != null)
				target.SendMessage(functionNameFinish, _value, SendMessageOptions.DontRequireReceiver);
            callFinish = true;
		}
    }
	
    static public TweenValueInt Begin(GameObject go, float duration, int fromValue, int targetValue)
    {
        TweenValueInt comp = UITweener.Begin<TweenValueInt>(go, duration);

        comp.from = fromValue;
        comp.to   = targetValue;
		comp.callFinish = false;
        return comp;
    }
}
