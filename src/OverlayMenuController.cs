/*
 * Shows and hides an overlay menu, optionally sliding it down from above the screen over a
 * half-transparent tint while the open button fades out. Start records the menu's on-screen
 * position and derives an off-screen one, so it must run before ShowMenu or HideMenu. HideMenu
 * slides the menu back and hands off to HideMenuAniComplete, which deactivates the menu and tint
 * and restores the open button. Subclasses hook button clicks through the virtual handlers.
 */
using UnityEngine;

public class OverlayMenuController : MonoBehaviour
{	
	public GameObject m_openMenuButton;
	public GameObject m_closeMenuButton;
	public GameObject m_Menu;
	public GameObject m_tint;
	public bool m_animated = true;
	public bool m_animateOpenButton = true;
	
	Vector3 _menuOnScreenLoc;
	Vector3 _menuOffScreenLoc;
	
	void Start()
	{
		RectTransform myTransform = m_Menu.GetComponent<RectTransform>();

		_menuOnScreenLoc = myTransform.position;
		
		Canvas myCanvas = m_Menu.GetComponentInParent<Canvas>();
		// Off-screen y is the screen height plus the rect's top edge in pixels: height 1080, yMax
		// 200 and scale 1.5 give 1380 for the menu's pivot.
		float yPos = Screen.height + myTransform.rect.yMax * myCanvas.scaleFactor;
		
		_menuOffScreenLoc = new Vector3(_menuOnScreenLoc.x, yPos, 0);

		if (m_tint != null)
		{
			// A zero-duration tween makes the tint transparent before it is hidden, so the first
			// ShowMenu fades it from 0 up to 0.5.
			LeanTween.alpha(m_tint.GetComponent<RectTransform>(),0f,0);	// The alpha will always become 0
			m_tint.SetActive(false);
		}
		
		m_openMenuButton.SetActive(true);
		m_Menu.SetActive(false);
	}
	
	public void ShowMenu()
	{
		// Deactivate the button
		if (!m_animateOpenButton)
		{
			// When the open button is not animated it stays visible, but its Button is disabled so
			// it cannot be clicked again.
			m_openMenuButton.GetComponent<UnityEngine.UI.Button>().enabled = false;
		}
		else
		{
			m_openMenuButton.SetActive(false);
		}
		
		m_Menu.SetActive(true);
		if (m_tint != null)
		{
			m_tint.SetActive(true);
		}
				
		if(m_animated)
		{
			// Animate the button fading and the tint fading
			if (m_animateOpenButton)
			{
				LeanTween.alpha(m_openMenuButton.GetComponent<RectTransform>(), 0f, 0.5f).setUseEstimatedTime(true);
			}

			if (m_tint != null)
			{
				LeanTween.alpha(m_tint.GetComponent<RectTransform>(), 0.5f, 0.5f).setUseEstimatedTime(true);
			}

			// Jump off-screen before every slide-in, so each slide starts above the screen
			// wherever the menu was left.
			m_Menu.gameObject.transform.position = _menuOffScreenLoc;
			LeanTween.moveY(m_Menu, _menuOnScreenLoc.y, 0.5f).setEase(LeanTweenType.easeOutBack).setDelay(0.25f).setUseEstimatedTime(true);
		}
		else
		{
			m_Menu.gameObject.transform.position = _menuOnScreenLoc;
		}
	}
	
	public void HideMenu()
	{	
		if(m_animated)
		{
			if (m_tint != null)
			{
				LeanTween.moveY(m_Menu, _menuOffScreenLoc.y, 0.5f).setEase(LeanTweenType.easeInBack).setUseEstimatedTime(true);
				LeanTween.alpha(m_tint.GetComponent<RectTransform>(),0,0.5f).setDelay(0.25f).setOnComplete( HideMenuAniComplete ).setUseEstimatedTime(true);
			}
			else
			{
				// Without a tint, the completion callback is attached to the slide tween instead.
				LeanTween.moveY(m_Menu, _menuOffScreenLoc.y, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete( HideMenuAniComplete );
			}
		}
		else
		{
			HideMenuAniComplete();
		}
	}
	
	public void HideMenuAniComplete()
	{
		if (!m_animateOpenButton)
		{
			m_openMenuButton.GetComponent<UnityEngine.UI.Button>().enabled = true;
		}
		else
		{
			m_openMenuButton.SetActive(true);
		}
		
		m_Menu.SetActive(false);
		if (m_tint != null)
		{
			m_tint.SetActive(false);
		}
		
		if(m_animated && m_animateOpenButton )
		{	
			LeanTween.alpha(m_openMenuButton.GetComponent<RectTransform>(), 1f, 0.5f).setUseEstimatedTime(true);
		}
	}
	
	
	
	/// *
	/// Sub classes should inherit and override these methods as necessary
	/// 
	public virtual void OpenMenuButtonClickedHandler( )
	{		
		ShowMenu();
	}

	public virtual void MenuButton1ClickedHandler( )
	{
	}


	public virtual void MenuButton2ClickedHandler( )
	{
	}

	public virtual void CloseMenuButtonClickedHandler()
	{		
		HideMenu();
	}
}
