/*
 * Drives one tutorial screen. m_Locales lists the locale IDs that m_Label shows in turn, and
 * OnNext_1 steps through them. When the list runs out, the screen hides itself and activates
 * m_NextStep. Awake acts on m_NextStep's name: before the joystick and accelerometer press steps
 * it hides GUIPause(Clone) and stores it in Gamehandler.This.sceneOptionDelete, and before two
 * later steps it destroys that stored object. OnStartTutor and OnCancelTutor both resume the game;
 * Start goes on to m_NextStep, and Cancel sends NextMap to Gamehandler.
 */
using UnityEngine;

public class Tutorhandler : MonoBehaviour
{
	[SerializeField] private UILabel   m_Label;
	[SerializeField] private UITexture m_Cancel;
	[SerializeField] private UITexture m_Yes;
	[SerializeField] private UITexture m_Next;
	[SerializeField] private UITexture m_BG;
	[SerializeField] private Transform m_NextStep;
	
	[SerializeField] private bool m_CheckGiro = false;
	[SerializeField] private bool next = false;
	[SerializeField] private bool yes = false;
	[SerializeField] private bool cancel = false;
	[SerializeField] private int[] m_Locales;
	
	// индекс текущего LOCALE-варианта из массива входных r-данных.
	private int curr_loc_index = 0;
	[SerializeField] private bool winTutorial = false;
	[SerializeField] private string DestroyGameObjectName = string.Empty;

	private void  Awake()
	{
		if ( m_NextStep!=null && m_NextStep.name=="Tutorial_9_Press_Joy") {
			Gamehandler.This.sceneOptionDelete = GameObject.Find("GUIPause(Clone)");
			Gamehandler.This.sceneOptionDelete.SetActive(false);
		}
		if ( m_NextStep!=null && m_NextStep.name=="Tutorial_15_Press_Accel") {
			Gamehandler.This.sceneOptionDelete = GameObject.Find("GUIPause(Clone)");
			Gamehandler.This.sceneOptionDelete.SetActive(false);
		}
		if ( m_NextStep!=null && m_NextStep.name=="Tutorial_17_BLABLA_Accel") {
			Destroy(Gamehandler.This.sceneOptionDelete);
		}
		if ( m_NextStep!=null && m_NextStep.name=="Tutorial_10_Done5_Joy") {
			Destroy(Gamehandler.This.sceneOptionDelete);
		}

		if ( DestroyGameObjectName != string.Empty) {
			Destroy( GameObject.Find( DestroyGameObjectName));
		}

		// With m_CheckGiro set, the object is destroyed on devices without an accelerometer. Where
		// one exists, neither the buttons nor the label are set up here.
		if ( m_CheckGiro) {
			if(!SystemInfo.supportsAccelerometer)
			{
				Destroy( gameObject);
				return;
			}
		} else {
			m_Cancel.gameObject.SetActive(cancel);
			m_Yes.gameObject.SetActive(yes);
			m_Next.gameObject.SetActive(next);
			
			UpdateLocaleText();
		}
	}

	// Вывод LOCALE-варианта, указанного в списке по текущему индексу.
	private void UpdateLocaleText()
	{
		// An empty m_Locales array hides the screen as soon as this first runs.
		if ( curr_loc_index < m_Locales.Length) {
				m_Label.LocaleID = m_Locales[ curr_loc_index];
		} else {
			// данный тутор-экран пройден
			gameObject.SetActive(false);
			
			// если обучение было запущено из главного меню
			if ( m_NextStep!=null) {
				m_NextStep.gameObject.SetActive(true);
			}
		}
	}
	
	private void  OnCancelTutor()
	{
		MoveObj.ResumeGame();
		PlayerPrefs.Save();
		gameObject.SetActive(false);
		Gamehandler.This.SendMessage("NextMap");
	}
	
	private void  OnStartTutor()
	{
		PlayerPrefs.SetInt("IS_TUTOR", 1);
		PlayerPrefs.Save();
		gameObject.SetActive(false);
		m_NextStep.gameObject.SetActive(true);
		MoveObj.ResumeGame();
	}
	
	private void  OnNext_1()
	{
		++curr_loc_index;

		UpdateLocaleText();
		
		// In the win tutorial, every Next press, including the one that ends the list, reports the
		// map done with 1000 and stores IS_TUTOR as -1.
		if ( winTutorial) {
			Gamehandler.This.SendMessage("MapDone", 1000);
			PlayerPrefs.SetInt("IS_TUTOR", -1);
			PlayerPrefs.Save();
		}
	}
}
