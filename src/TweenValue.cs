/*
 * Interpolates a float linearly between from and to as the tweener's factor advances, and sends
 * each new value to the target transform as a SetValue message.
 */
using UnityEngine;

/// <summary>
/// Tween the function from A to B
/// </summary>

[AddComponentMenu("NGUI/Tween/Float Value")]
public class TweenValue : UITweener
{
    public float from;
    public float to = 1f;
    float _value;

    public Transform target;
	
    public float  Value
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
		_value = from * (1f - factor) + to * factor;
        if (target != null)
            target.SendMessage("SetValue", _value);
    }
	
    static public TweenValue Begin(GameObject go, float duration, float targetValue)
    {
       TweenValue comp = UITweener.Begin<TweenValue>(go, duration);

        // Starting from the current value lets a new tween continue from where the previous one
        // stopped, for example from 0.4 up to 1.
        comp.from = comp._value;
        comp.to   = targetValue;
        return comp;
    }
}
