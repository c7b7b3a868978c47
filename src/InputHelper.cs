/*
 * Static wrappers over Input. touchCount returns the device touch count, and GetTouches returns a
 * new list copy of the current touches that callers may change without affecting Input.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHelper : MonoBehaviour
{
	public static int touchCount
	{
		get
		{
			return Input.touchCount;
		}
	}
	
	private static TouchCreator lastFakeTouch;
	private static TouchCreator secondFakeTouch;
	
	public static List<Touch> GetTouches()
	{
		List<Touch> touches = new List<Touch>();
		
		touches.AddRange(Input.touches);
		
		return touches;
	}

}
