/*
 * Turns a click on this object into a store confirmation. Start hooks a UI Button's onClick or,
 * failing that, a ClickListener's m_clicked signal. The handler stores googleURL in the shared
 * selectedURL, hides each active child of the object named ScreenPanel, then shows
 * confirmationPanel.
 */
using UnityEngine;
using Bombe;

public class AppStoreButton : Disposer{

	
	public string appleURL;
	public string googleURL;
	public string amazonURL;
	/// <summary>
	/// Static, so every instance writes the same slot and readers see the URL of the last button
	/// clicked.
	/// </summary>
	public static string selectedURL;
	public GameObject confirmationPanel;
	// Use this for initialization
	void Start () {
		// A Button wins over a ClickListener; with neither component present no click is hooked.
		if(gameObject.GetComponent<UnityEngine.UI.Button>() != null){
			gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnButtonClicked);
		}else if(gameObject.GetComponent<ClickListener>() != null){
			Connect(gameObject.GetComponent<ClickListener>().m_clicked, OnButtonClicked);
		}
	}

	private void OnButtonClicked(){
		ShowDialog();
	}

	void ShowDialog(){
														selectedURL = googleURL;

														//Find children of Screen Panel and deactivate
														for(int x = 0; x < GameObject.Find("ScreenPanel").transform.childCount; x++){
															if(GameObject.Find("ScreenPanel").transform.GetChild(x).gameObject.activeInHierarchy){
																GameObject.Find("ScreenPanel").transform.GetChild(x).gameObject.SetActive(false);
															}
														}

														confirmationPanel.SetActive(true);
														
	}

	
    void AlertButtonAppStoreClicked( string text )
    {
	}
	
}
