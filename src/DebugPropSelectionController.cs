/*
 * Builds a grid menu with one button per prop type and hands the clicked type to the level's intro
 * cutscene. Start finds the grid, then PopulateMenu creates a button for each type with its name
 * and sprite. Each button's click handler calls PropSelected, which forwards the type and hides
 * this menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPropSelectionController : MonoBehaviour {

	public GameObject m_debugPropButtonPrefab;
	private GridLayoutGroup _gridLayout;

	// Use this for initialization
	void Start () 
	{
		_gridLayout = GetComponentInChildren<GridLayoutGroup>();
		PopulateMenu();
	}

	void PopulateMenu()
	{
		// PropType.Length acts as a count, so every value from 0 up to Length minus one gets a
		// button; values not in that contiguous run are skipped.
		for(int i = 0, count = (int)PropManager.PropType.Length; i < count; ++i)
		{
			var type = (PropManager.PropType)i;
			AddPropToMenu(type);
		}
	}

	void AddPropToMenu(PropManager.PropType type)
	{
		var b = GameObject.Instantiate(m_debugPropButtonPrefab);
		// Passing false keeps the button's prefab-local position and scale, so the GridLayoutGroup
		// can lay it out.
		b.transform.SetParent(_gridLayout.transform, false);

		var text = type.ToString();
		var buttonText = b.GetComponentInChildren<Text>();
		buttonText.text = text;

		// set image
		var prop = PropManager.GetPropPrefab(type);
		var sprite = prop.GetComponent<SpriteRenderer>().sprite;
		// The button prefab needs a direct child named "Image" with an Image component.
		var buttonImage = b.transform.FindChild("Image").GetComponent<Image>();
		buttonImage.sprite = sprite;

		// temp prefab instance
		GameObject.Destroy(prop);

		var button = b.GetComponent<Button>();
		// The lambda captures the type parameter, so each button reports its own prop.
		button.onClick.AddListener(()=>
		{
			PropSelected(type);
		});
	}

	void PropSelected(PropManager.PropType type)
	{
		Debug.Log("DebugPropSelectionController::PropSelected() " + type.ToString());
		GameManager.Instance.m_levelManager.m_introCutscene.GetComponent<IntroCutscene>().PropSelected(type);
		// Hiding the menu after the first pick stops further clicks from sending more selections.
		gameObject.SetActive(false);
	}
}
