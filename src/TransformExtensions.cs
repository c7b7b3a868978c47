/*
 * Sets one component of a Transform's position, euler angles or scale and keeps the others.
 */
using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// Transform.position hands back a copy of a Vector3 struct, so the component is changed on the
	/// local v and the whole vector written back. The same copy-and-assign is used for each
	/// property below.
	/// </summary>
	public static void SetPositionX(this Transform t, float x)
	{
		var v = t.position; v.x = x; t.position = v;
	}

	public static void SetLocalPositionX(this Transform t, float x)
	{
		var v = t.localPosition; v.x = x; t.localPosition = v;
	}

	/// <summary>
	/// The y and z kept here are the angles Unity reads back from the stored rotation, which can
	/// differ from those last assigned (for example, -90 reads back as 270).
	/// </summary>
	public static void SetLocalEulerAnglesX(this Transform t, float x)
	{
		var v = t.localEulerAngles; v.x = x; t.localEulerAngles = v;
	}

	public static void SetLocalEulerAnglesY(this Transform t, float y)
	{
		var v = t.localEulerAngles; v.y = y; t.localEulerAngles = v;
	}

	public static void SetLocalScaleX(this Transform t, float x)
	{
		var v = t.localScale; v.x = x; t.localScale = v;
	}

	public static void SetLocalScaleY(this Transform t, float y)
	{
		var v = t.localScale; v.y = y; t.localScale = v;
	}
}
