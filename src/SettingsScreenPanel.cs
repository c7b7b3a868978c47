/*
 * Keeps two toggle buttons, for sound effects and for music, in step with the saved volume flags
 * in GlobalSettings.m_gameInfo, and mutes or unmutes the matching exposed mixer parameters. Start
 * only paints each button's sprite from the stored flag. Each press handler flips its flag, swaps
 * the sprite, sets the mixer level and then saves.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsScreenPanel : MonoBehaviour
{
	public AudioMixer m_masterMixer;
	
	void Start()
	{
		// Start shows the check sprite for any nonzero value, while the press handlers treat only
		// exactly 1 as on.
		if(GlobalSettings.m_gameInfo.m_volume == 0)
		{
			transform.FindChild("BtnSFX").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalGenericButton");	
		}
		else
		{
			transform.FindChild("BtnSFX").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalCheckButton");		
		}
		
		if(GlobalSettings.m_gameInfo.m_bgVolume == 0)
		{
			transform.FindChild("BtnMusic").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalGenericButton");		
		}
		else
		{
			transform.FindChild("BtnMusic").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalCheckButton");	
		}
		
	}
	
	public void OnDestroy()
	{
		m_masterMixer = null;
	}
	
	public void ButtonSFXPressed()
	{
		if(GlobalSettings.m_gameInfo.m_volume == 1)
		{
			transform.FindChild("BtnSFX").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalGenericButton");	
			// The mixer parameter goes to -80 dB to silence it, and back to 0 dB when sound
			// effects are turned on again.
			m_masterMixer.SetFloat("SFXVolume", -80.0f);
			GlobalSettings.m_gameInfo.m_volume = 0;
		}
		else
		{
			transform.FindChild("BtnSFX").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalCheckButton");	
			m_masterMixer.SetFloat("SFXVolume", -0.0f);
			GlobalSettings.m_gameInfo.m_volume = 1;
		}
		
		// Saving runs on every press, after the flag has already changed.
		GlobalSettings.m_gameInfo.SaveData();
	}

	public void ButtonMusicPressed()
	{
		if(GlobalSettings.m_gameInfo.m_bgVolume == 1)
		{
			transform.FindChild("BtnMusic").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalGenericButton");	
			m_masterMixer.SetFloat("MXVolume", -80.0f);
			GlobalSettings.m_gameInfo.m_bgVolume = 0;
		}
		else
		{
			transform.FindChild("BtnMusic").GetComponent<Image>().sprite = Resources.Load<Sprite>("parentalCheckButton");	
			// Music is restored to -5 dB rather than 0 dB, so it sits below the sound effects
			// level.
			m_masterMixer.SetFloat("MXVolume", -5.0f);
			GlobalSettings.m_gameInfo.m_bgVolume = 1;
		}
		
		GlobalSettings.m_gameInfo.SaveData();
	}
}
