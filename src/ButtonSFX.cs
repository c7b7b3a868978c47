/*
 * Posts the Fabric event named in m_fabricEvent on each click, hooked through a UI Button's
 * onClick or, if there is none, a ClickListener's m_clicked signal.
 */
using UnityEngine;
using Fabric;
using Bombe;

public class ButtonSFX : Disposer
{
    public string m_fabricEvent;

    void Start()
    {
        if(gameObject.GetComponent<UnityEngine.UI.Button>() != null){
			gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnButtonClicked);
		}else if(gameObject.GetComponent<ClickListener>() != null){
			Connect(gameObject.GetComponent<ClickListener>().m_clicked, OnButtonClicked);
		}
    }

    private void OnButtonClicked(){
		PlaySFX();
    }
   

    void PlaySFX(){
		Fabric.EventManager.Instance.PostEvent(m_fabricEvent);
	}
}
