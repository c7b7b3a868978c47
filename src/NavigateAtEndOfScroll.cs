/*
 * Selects target whenever the sibling Scrollbar's value drops to threshold or below, which is 0.01
 * by default.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NavigateAtEndOfScroll : MonoBehaviour 
{
	public float threshold = 0.01f;
	public Selectable target;

	public void Awake() 
	{
		GetComponent<Scrollbar>().onValueChanged.AddListener( ( float val ) => 
		{
			if( val <= threshold ) 
			{
				target.Select();
			}
		});
	}
}
