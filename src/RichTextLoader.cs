/*
 * Fills a Text component with the contents of a file under the streaming assets folder. It looks
 * for the Text on this object or a child and skips the load if none is found.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class RichTextLoader : MonoBehaviour 
{
	public string m_inputFile;
	
	private Text _targetField;

	void Start () 
	{
		if (VerifyFields()) {
			StartCoroutine(ReadInput ());
		}
	}
	
	private bool VerifyFields()
	{
		// Can go for a shallow search from our game object
		_targetField = gameObject.GetComponent<Text> ();
		// If not, then do a deep search from our gameobject
		if (_targetField == null)
		{
			_targetField = GetComponentInChildren<Text>();
		}
		if (_targetField == null )
		{
			_targetField = GetComponent<Text>();
		}
		
		
		if (_targetField == null)
		{
			Debug.LogError("Could not find Text component to write rich text to. You can specify it in the target field.");
			return false;
		}
		return true;
	}

	IEnumerator ReadInput()
	{
		string filePath = Path.Combine(Application.streamingAssetsPath, m_inputFile);

		// A path containing a URL scheme cannot be read with File, so it is fetched through WWW
		// and the coroutine waits for it.
		if (filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			yield return www;

			_targetField.text = www.text;

		}
		else
		{
			_targetField.text = File.ReadAllText(filePath);
		}
	}
}
