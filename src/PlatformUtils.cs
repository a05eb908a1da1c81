/*
 * Answers screen and touch questions through Unity's Screen and Input: orientation, height and the
 * first touch.
 */
using UnityEngine;

[System.Serializable]
public class PlatformUtils
{
	public static  bool IsLandscape()
	{
		// A square screen is not landscape.
		return Screen.width > Screen.height;
	}

	//----------------------------------------------------------------------------
	public static  float GetScreenHeight()
	{
		return Screen.height;
	}

	//----------------------------------------------------------------------------
	// The first touch's finger, or -1 with no touch.
	public static  int GetTouchFingerId()
	{
		return Input.touchCount > 0 ? Input.GetTouch( 0 ).fingerId : -1;
	}

	//----------------------------------------------------------------------------
	public static  Vector2 GetMovingTouchPos()
	{
		// Reads touch 0 without a check, so call it only when GetTouchFingerId is not -1.
		return Input.GetTouch( 0 ).position;
	}
}
