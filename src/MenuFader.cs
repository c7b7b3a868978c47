/*
 * Fades a CanvasGroup menu in or out by advancing a shared progress value from 0 to 1 each frame,
 * while hiding or showing the open button and toggling the close button. FadeIn and FadeOut reset
 * that progress and pick a direction. Update then drives the alpha and, when the fade finishes,
 * either makes the menu interactable or deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuFader : MonoBehaviour
{
	public Button				m_openButton;
	public Button				m_closeButton;
	public CanvasGroup			m_menu;
	public SoundFXPlayer		m_soundFXPlayer;
	public AudioClip			m_fadeAudioClip;
	
	protected bool				_bFadeOut = false;
	protected bool				_bFadeIn = false;
	protected float				_nTime;
	protected float				_nTimeScale;

	public bool fading { get { return _bFadeIn || _bFadeOut; }}
	
	void Awake ()
	{
		// Start hidden and non-interactable, so the first FadeIn begins from a known state.
		m_menu.interactable = false;
		m_menu.gameObject.SetActive(false);
	}

	public void FadeIn(float nTime)
	{
		if(m_soundFXPlayer != null)
			m_soundFXPlayer.PlaySoundFXOneShot(m_fadeAudioClip);
		
		_nTime = 0.0f;
		_nTimeScale = nTime;
		_bFadeIn = true;
		_bFadeOut = false;
		
		m_menu.alpha = 0.0f;
		m_menu.gameObject.SetActive(true);

		if(m_openButton)
		{
			LeanTween.alpha(m_openButton.GetComponent<RectTransform>(), 0f, 0.5f).setUseEstimatedTime(true);
			m_openButton.gameObject.SetActive(false);
		}

		if(m_closeButton)
		{
			m_closeButton.enabled = true;
		}
	}

	public void FadeOut(float nTime)
	{
		if(m_soundFXPlayer != null)
			m_soundFXPlayer.PlaySoundFXOneShot(m_fadeAudioClip);
		
		_nTime = 0.0f;
		_nTimeScale = nTime;
		_bFadeOut = true;
		_bFadeIn = false;
		
		m_menu.interactable = false;

		if(m_openButton)
		{
			m_openButton.gameObject.SetActive(true);
			LeanTween.alpha(m_openButton.GetComponent<RectTransform>(), 1f, 0.5f).setUseEstimatedTime(true);
		}

		if(m_closeButton)
		{
			m_closeButton.enabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if(_bFadeOut)
		{
			// nTime is a duration in seconds: with 0.5, a 0.1s frame adds 0.2. The clamp lands
			// exactly on 1.0, so the equality check below can succeed.
			_nTime = Mathf.Clamp(_nTime + Time.deltaTime / _nTimeScale, 0.0f, 1.0f);
			m_menu.alpha = Mathf.Lerp(1.0f, 0.0f, _nTime);
			
			//Has the fade completed?
			if(_nTime == 1.0f)
			{
				_bFadeOut = false;
				m_menu.gameObject.SetActive(false);
			}
			
		}
		else if(_bFadeIn)
		{
			_nTime = Mathf.Clamp(_nTime + Time.deltaTime / _nTimeScale, 0.0f, 1.0f);
			m_menu.alpha = Mathf.Lerp(0.0f, 1.0f, _nTime);
			
			//Has the fade completed?
			if(_nTime == 1.0f)
			{
				_bFadeIn = false;
				m_menu.interactable = true;
			}
		}
	}
}
