/*
 * Shows a level's star rating. Init stores the score and the open and red flags, then redraws at
 * once, and OnUpdateAfterRotation redraws with the same stored values. UpdateStar picks the locker
 * texture and hides the stars the score does not earn. In red mode it first swaps the three star
 * textures for red ones, taken from the WinMenu set when isWin is ticked in the inspector and from
 * the LevelsMenu set otherwise. OnFinish plays the star sound only if Init passed use_sound as
 * true.
 */
using UnityEngine;

public class StarHandler : MonoBehaviour
{
	private const int SCORE_3_STAR = 1000;
	private const int SCORE_2_STAR = 800;
	private const int SCORE_1_STAR = 500;

	[SerializeField] private UITexture m_LeftStar;
	[SerializeField] private UITexture m_CentrStar;
	[SerializeField] private UITexture m_RightStar;
	[SerializeField] private UITexture m_Locker;
	[SerializeField] private bool	    isWin = false;

	private int m_Score;
	private bool m_IsRed;
	private bool m_IsOpen;
	private bool m_use_sound = false;
	private string m_Name = string.Empty;
	
	internal void Init( string name, int score, bool isRed, bool isOpen, bool use_sound)
	{
		m_Name = name;
		m_Score = score;
		m_IsOpen = isOpen;
		m_IsRed = isRed;
		m_use_sound = use_sound;

		UpdateStar();
	}
	
	private void  OnFinish()
	{
	if ( m_use_sound== true)
	Gamehandler.This.PlayFxEx("Audio/star");
	}
	
	private void  UpdateStar()
	{
		string newName = "LevelsMenu/lock";
		if ( m_IsOpen) {
			newName = "LevelsMenu/empty"; // пустая звёздочка
			// счёт зависит от режима игры
			if ( m_IsRed) {
		 		if ( isWin) {
		 			m_LeftStar.TextureName = "WinMenu/red_l";
					m_CentrStar.TextureName = "WinMenu/red_c";
					m_RightStar.TextureName = "WinMenu/red_r";
			 	}
			    else {
			 // объект левой звёзды
				m_LeftStar.TextureName = "LevelsMenu/red_l";
			// объект центральной звёзды
				m_CentrStar.TextureName = "LevelsMenu/red_c";
			// объект правой звёзды
				m_RightStar.TextureName = "LevelsMenu/red_r";
		 		}
			}

			// Traced bands: a score of 150 to 500 gives LevelsMenu/2 and hides the centre and
			// right stars. 501 to 800 gives LevelsMenu/3 and hides only the centre. 801 to 1000
			// gives LevelsMenu/4 and is the only band that turns stars back on. Any other non-zero
			// score, such as 100 or 1200, hides all three and uses LevelsMenu/1. Zero hides all
			// three and keeps LevelsMenu/empty.
			if ( m_Score >= 150 && m_Score <= SCORE_1_STAR) {
				newName = "LevelsMenu/2";
				m_CentrStar.gameObject.SetActive(false);
				m_RightStar.gameObject.SetActive(false);
			} else if ( m_Score > SCORE_1_STAR && m_Score <= SCORE_2_STAR) {
				newName = "LevelsMenu/3";
				m_CentrStar.gameObject.SetActive(false);
			} else if ( m_Score > SCORE_2_STAR && m_Score <= SCORE_3_STAR) {
				newName = "LevelsMenu/4";
				m_CentrStar.gameObject.SetActive(true);
				m_RightStar.gameObject.SetActive(true);
				m_LeftStar.gameObject.SetActive(true);
			} else if ( m_Score != 0) {
				m_CentrStar.gameObject.SetActive(false);
				m_RightStar.gameObject.SetActive(false);
				m_LeftStar.gameObject.SetActive(false);
				newName = "LevelsMenu/1";
			} else {
				m_CentrStar.gameObject.SetActive(false);
				m_RightStar.gameObject.SetActive(false);
				m_LeftStar.gameObject.SetActive(false);
			}
		} else {
			m_CentrStar.gameObject.SetActive(false);
			m_RightStar.gameObject.SetActive(false);
			m_LeftStar.gameObject.SetActive(false);
		}

		// Without a locker only the star objects change.
		if ( m_Locker!=null) {
			m_Locker.TextureName = newName;
		}
	} // UpdateStar()

	private void  OnUpdateAfterRotation()
	{
		UpdateStar();
	}

	private void  Start()
	{
	}
}
