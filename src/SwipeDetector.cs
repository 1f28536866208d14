/*
 * A tutorial step. On Start it switches the controls to swipe mode and registers OnDoSwipe as
 * Joystick's swipe callback. Each swipe lowers count. Once count reaches zero or below, the
 * callback is cleared and WaitSec starts.
 */
using UnityEngine;
using System.Collections;
using System;

public class SwipeDetector : MonoBehaviour
{
	[SerializeField] private int  count = 0;
	[SerializeField] private GameObject	    Receiver;
	[SerializeField] private string CallFunc = string.Empty;
	[SerializeField] private Transform      NextStep;

	private void  Start()
	{
		Gamehandler.This.m_Settings.m_joystik = false;
		Gamehandler.This.m_Settings.m_swipe = true;
		Gamehandler.This.m_Settings.m_accel = false;

		Joystick.m_DoneSwipe = OnDoSwipe;
	}

	// ждём секунду для анимации, чтобы кружочек дотуда доехал
	IEnumerator WaitSec()
	{
		yield return new WaitForSeconds( 1.0f);

		// Runs after the one-second wait. CallFunc is sent to Receiver only when both are set;
		// then this object is destroyed and NextStep is shown.
		if ( Receiver!=null && CallFunc != string.Empty) {
			Receiver.SendMessage( CallFunc);
		}
		
		Destroy( gameObject);
		NextStep.gameObject.SetActive( true);
		yield return true;
	}

	private void OnDoSwipe(object sender, EventArgs e)
	{
		// Unity's == reports a destroyed component as null, and the static callback may still
		// point here, so the callback is dropped instead of counting.
		if (this == null)
		{
			Joystick.m_DoneSwipe = null;
			return;
		}

		--count;
		if ( count <= 0) {
			Joystick.m_DoneSwipe = null;
			StartCoroutine( "WaitSec");
		}
	}
}
