/*
 * Keeps the sound and music checkboxes and volume sliders in step with the shared settings on
 * Gamehandler.This and its two audio sources. Init copies the settings into the controls on Start
 * and on each enable. The handlers go the other way: they write the new value into the settings,
 * save, and apply it to the music source (m_AudioSrc) or the effects source (m_AudioSrcFX).
 */
using UnityEngine;

public class SettingsMenuMusic : MonoBehaviour
{
	[SerializeField] private UICheckbox m_Sound;
	[SerializeField] private UICheckbox m_Music;
	[SerializeField] private UISlider m_SlideMusic;
	[SerializeField] private UISlider m_SlideSound;
    
	/// <summary>
	/// Restores both volumes to 0.5 in the stored settings and on the live audio sources, saves
	/// once and shows them on the controls.
	/// </summary>
	private void  OnClickResetSettings()
	{
		Gamehandler.This.m_Settings.m_MusicVolume = 0.5f;
		Gamehandler.This.m_AudioSrc.volume = 0.5f;

		Gamehandler.This.m_Settings.m_SoundVolume = 0.5f;
		Gamehandler.This.m_AudioSrcFX.volume = 0.5f;
		
		Gamehandler.This.m_Settings.Save();
		Init();
	}

	private void  OnClickSoundCheck( UICheckbox ch)
	{
		// A checked box means the channel plays, so mute is stored and applied as the inverse of
		// isChecked.
		Gamehandler.This.m_Settings.m_SoundMute = !ch.isChecked;
		Gamehandler.This.m_Settings.Save();
		Gamehandler.This.m_AudioSrcFX.mute = !ch.isChecked;
	}

	private void  OnClickMusicCheck( UICheckbox ch)
	{
		Gamehandler.This.m_Settings.m_MusicMute = !ch.isChecked;
		Gamehandler.This.m_Settings.Save();
		Gamehandler.This.m_AudioSrc.mute = !ch.isChecked;
	}


	private void  OnSliderMusicChange( UISlider val)
	{
		Gamehandler.This.m_Settings.m_MusicVolume = val.sliderValue;
		Gamehandler.This.m_AudioSrc.volume = val.sliderValue;
		Gamehandler.This.m_Settings.Save();
	}
	
	private void  OnSliderSoundChange( UISlider val)
	{
		Gamehandler.This.m_Settings.m_SoundVolume = val.sliderValue;
		Gamehandler.This.m_AudioSrcFX.volume = val.sliderValue;
		Gamehandler.This.m_Settings.Save();
	}

	private void  Init()
	{
		// Inverted again here, so an unmuted channel shows as checked.
		m_Sound.isChecked = !Gamehandler.This.m_Settings.m_SoundMute;
		m_Music.isChecked = !Gamehandler.This.m_Settings.m_MusicMute;

		m_SlideMusic.SetValue( Gamehandler.This.m_Settings.m_MusicVolume);
		m_SlideSound.SetValue( Gamehandler.This.m_Settings.m_SoundVolume);
	}

	private void  Start()
	{
		Init();
	}

	private void  OnEnable()
	{
		Init();
	}
}
