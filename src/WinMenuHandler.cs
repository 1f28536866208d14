using UnityEngine;

public class WinMenuHandler : MonoBehaviour
{
	[SerializeField] private UITexture m_t800;
	[SerializeField] private UITexture m_t480;
	[SerializeField] private StarHandler m_Star_800;
	[SerializeField] private StarHandler m_Star_480;
	[SerializeField] private Transform m_800;
	[SerializeField] private Transform m_480;
	
	
	private bool isRed = false;
	private int scores = 0;
	private bool nextLevel = false;
	
	/// <summary>
	/// Call this right after instantiating. Start reads scores and isRed, and it runs before the
	/// first frame update.
	/// </summary>
	internal void  Init( int _scores)
	{
		scores = _scores;
		isRed = ( PlayerPrefs.GetInt("HARD_MODE_ON",0)!=0? true: false);
	}
	
	private void  Start()
	{
		// постановка фрэйма соответствующего выигрышу
		GameObject.Find("Frame").SendMessage("Change", EScreenType.win);

		// проигрываем мелодию победы
		Gamehandler.This.PlayClip("Audio/win", false);
		
		// подгоняем экран под нужное разрешение
		Gamehandler.Rotate(m_800, m_480, transform);

		// отрисовываем положенное кол-во звёзд
		OnUpdateAfterRotation();
		
		// Показываем выигрышный экран. Ждём 3 секунды. Если не нажали кнопку RETRY или MAP, переходим на новый уровень
		TweenValue tw = TweenValue.Begin(gameObject, 3.0f, 1f);
		// The 0-to-1 tween only serves as a 3-second timer. When it finishes it calls OnTimeDo by
		// name.
		tw.from = 0f;
		tw.eventReceiver = gameObject;
		tw.callWhenFinished = "OnTimeDo";
	}
	
	/// <summary>
	/// The timer and the buttons share one path. The first call starts the 2-second exit, and a
	/// second call skips straight to the next level.
	/// </summary>
	private void  OnTimeDo()
	{
		OnClickReplay();
	}

	// нажали кнопку RETRY или MAP.
	private void  OnClickReplay()
	{
		// если реально нажали кнопку
		if ( nextLevel) {
			// то сразу обработать нажатие. Добавка 14.01.2016
			OnNextLevelLabelDone();
			return;
		}
		
		// загружаем (если был нажат RETRY) уровень или же переходим на карту (если нажата кнопка MAP)
		Gamehandler.This.SendMessage("OffMap");
		
		// удаляем 800 и 480 картинки в данном контексте
		if ( m_t800 != null) {
			Destroy( m_t800.gameObject);
		}
		if ( m_t480 != null) {
			Destroy( m_t480.gameObject);
		}
		//// деактивируем звёзды, которые видны в (800х480)
		m_Star_800.gameObject.SetActive(false);
		m_Star_480.gameObject.SetActive(false);
		// двигаем в правый верхний угол надпись NEXT LEVEL
		TweenValue tw = TweenValue.Begin(gameObject, 2.0f, 1f);
		// The tween lives on this object, so if OnNextLevelLabelDone runs earlier it destroys the
		// tween before it can fire again.
		tw.callWhenFinished = "OnNextLevelLabelDone";
		tw.eventReceiver = gameObject;
		tw.from = 0f;

		// помечаем, что переход уже запущен
		nextLevel = true;
	}

	// после анимации перемещения надписи NEXT LEEVEL в правый верхний угол экрана
	private void  OnNextLevelLabelDone()
	{
		nextLevel = false;
		// то удаляем данный объект
		Destroy( gameObject);
		// а после этого загружаем уровень с номером, на 1 больше чем ранее пройденный
		Gamehandler.This.SendMessage("NextMap");
	}

	private void  OnDestroy()
	{
	}

	private void  OnUpdateAfterRotation()
	{
		// Only the layout that Rotate left active gets its stars drawn.
		if ( m_800.gameObject.activeInHierarchy) {
			m_Star_800.Init( string.Empty, scores, isRed, true, true);
		} else {
		}

		if ( m_480.gameObject.activeInHierarchy) {
			m_Star_480.Init( string.Empty, scores, isRed, true, true);
		} else {
		}
	}
}
