using UnityEngine;
using System.Collections.Generic;

public class StoryMomentTrigger : MonoBehaviour
{
	public Transform propSpawnPoint;
	[HideInInspector]
	public GameObject propInstance;
	public int momentNumber;
	
	[SerializeField]
	private string doryMomentPrefix;

	[SerializeField]
	private string doryCinnamon;

	[SerializeField]
	private string doryJack;

	[SerializeField]
	private string doryHorn;

	[SerializeField]
	private string dorySpaghetti;

	[SerializeField]
	private string doryMomentAfter;

	private string propName;
	private bool hasBeenTriggered;
	
	private Dictionary<string, string> propNameClip;
	
	private void Start()
	{
		// With more story props, this could make sense to refactor using enums and some scriptabble objects,
		// but these props are story moment specific and all specific data is stored in the inspectors, so keeping it monolithic is a reasonable stand here.
		propNameClip = new Dictionary<string, string>
		{
			{ "Spaghetti", dorySpaghetti },
			{ "CinnamonBun", doryCinnamon },
			{ "FrenchHorn", doryHorn },
			{ "JackOLantern", doryJack }
		};
	}
	
	public void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.tag == "Player" && !hasBeenTriggered)
		{
			Debug.Log("triggered story moment");
			hasBeenTriggered = true;
		}
	}
	
	public void SetPropName(string inPropName)
	{
		propName = inPropName;
	}
}
