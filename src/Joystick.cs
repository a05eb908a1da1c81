/*
 * Drives an on-screen touch stick drawn as a GUITexture knob with an outline ring. InitJoystick
 * scales both to the screen height, and CalcBoundaries derives the knob's rest rect, centre and
 * travel radius. Each UpdateInternal call recentres the stick where a new touch starts. It then
 * makes the knob follow the touch within the radius and writes position as -1..1 per axis after
 * the dead zone.
 */
using UnityEngine;

[System.Serializable]
public class Boundary2 
{
    public Vector2 min;
    public Vector2 max;
	public Boundary2()
	{
		min = Vector2.zero;
		max = Vector2.zero;
	}
}

[System.Serializable]
[RequireComponent(typeof(GUITexture))]
public class Joystick_2 : MonoBehaviour
{
    public Vector2 position;
	/// <summary>
	/// Per-axis fraction of the radius treated as no input.
	/// </summary>
	public Vector2 deadZone = Vector2.zero;
	/// <summary>
	/// When set, output beyond the dead zone is rescaled so it still reaches 1 at full travel.
	/// </summary>
	public bool normalize = true;
    public int tapCount;
	
    public GUITexture gui_texture;
    public GUITexture gui_texture_outline;
	
	/// <summary>
	/// Finger that owns the stick, or -1 when none does.
	/// </summary>
	private	 int lastFingerId = -1;
	private	 float tapTimeWindow;
    private	 static float tapTimeDelta = 0.3f;
	
	private	 Rect defaultRect;
	
	/// <summary>
	/// Half the knob size, used to move between the knob's corner and its centre.
	/// </summary>
	private	 Vector2 guiTouchOffset;
	private	 Vector2 guiCenter;
	
	/// <summary>
	/// Travel radius in pixels, reset in CalcBoundaries to the full knob width.
	/// </summary>
	private	 float joy_radius = 10.0f;


	public virtual void InitJoystick()
	{
		// Sizes use a 1024-pixel reference height. For example, a height of 768 gives 0.75, so a
		// 128-pixel knob becomes 96.
		float scale = PlatformUtils.GetScreenHeight() / 1024.0f;
		Rect rect = gui_texture.pixelInset;
		rect.width = gui_texture.pixelInset.width * scale;
		gui_texture.pixelInset = rect;
		rect = gui_texture.pixelInset;
		rect.height = gui_texture.pixelInset.height * scale;
		gui_texture.pixelInset = rect;
		Rect outline_rect = gui_texture_outline.pixelInset;
		outline_rect.width = gui_texture_outline.pixelInset.width * scale;
		gui_texture_outline.pixelInset = outline_rect;
		outline_rect = gui_texture_outline.pixelInset;
		outline_rect.height = gui_texture_outline.pixelInset.height * scale;
		gui_texture_outline.pixelInset = outline_rect;

		CalcBoundaries();
	}

    //----------------------------------------------------------------------------
    public virtual void CalcBoundaries()
    {
        // The current inset becomes the rest rect that ResetInternal returns to.
        defaultRect = gui_texture.pixelInset;

		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		joy_radius = guiTouchOffset.x * 2;

		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		
		
		// Centres the outline ring on the knob's rest centre.
		Rect outline_rect = gui_texture_outline.pixelInset;
		outline_rect.x = guiCenter.x - gui_texture_outline.pixelInset.width * 0.5f;
		gui_texture_outline.pixelInset = outline_rect;
		outline_rect = gui_texture_outline.pixelInset;
		outline_rect.y = guiCenter.y - gui_texture_outline.pixelInset.height * 0.5f;
		gui_texture_outline.pixelInset = outline_rect;
    }

    //----------------------------------------------------------------------------
    public virtual void SetPositionFromTouch(Vector2 _touch_pos)
    {
		Rect rect = gui_texture.pixelInset;
		// Centres the knob on the touch, then makes that spot the new rest position.
		rect.x = _touch_pos.x - guiTouchOffset.x;
		gui_texture.pixelInset = rect;
		rect = gui_texture.pixelInset;
		rect.y = _touch_pos.y - guiTouchOffset.y;
		gui_texture.pixelInset = rect;

        CalcBoundaries();
        this.ResetInternal();
    }

	//----------------------------------------------------------------------------
	public virtual void ResetInternal()
	{
		gui_texture.pixelInset = defaultRect;
		lastFingerId = -1;
	}

	//----------------------------------------------------------------------------
	public virtual void UpdateInternal()
	{
		int fingerId = PlatformUtils.GetTouchFingerId();
        // -1 means no touch is active, so the knob snaps back.
        if (fingerId == -1)
		{
			this.ResetInternal();
		}
		else
		{
			Vector2 touchPos = PlatformUtils.GetMovingTouchPos();

			Vector2 tp = touchPos - guiTouchOffset;
			// On a touch's first frame the stick is recentred under the finger, so movement starts
			// at zero.
			if (lastFingerId == -1)
				SetPositionFromTouch(touchPos);
			if (gui_texture.HitTest(touchPos))
			{
				if (lastFingerId == -1 || lastFingerId != fingerId)
				{
					lastFingerId = fingerId;
				}
			}
			if (lastFingerId == fingerId)
			{
				// Equals the touch point minus the centre. Past the radius it is scaled down to
				// the radius so the knob stays on the ring.
				Vector2 offset = tp - guiCenter + guiTouchOffset;
				if (offset.sqrMagnitude > joy_radius * joy_radius)
				{
					offset /= offset.magnitude;
					tp = guiCenter - guiTouchOffset + offset * joy_radius;
				}

				Rect rect = gui_texture.pixelInset;
				rect.x = tp.x;
				gui_texture.pixelInset = rect;
				rect = gui_texture.pixelInset;
				rect.y = tp.y;
				gui_texture.pixelInset = rect;
			}
			else
				ResetInternal();
		}

		// Knob centre offset divided by radius. For example, a knob moved 48 px right with radius
		// 96 gives x = 0.5.
		position.x = (gui_texture.pixelInset.x + guiTouchOffset.x - guiCenter.x) / joy_radius;
		position.y = (gui_texture.pixelInset.y + guiTouchOffset.y - guiCenter.y) / joy_radius;
		
		
		//apply dead zone
		float absoluteX = Mathf.Abs(position.x);
		float absoluteY = Mathf.Abs(position.y);
		
		// With deadZone.x = 0.2 and normalize set, 0.6 becomes (0.6 - 0.2) / 0.8 = 0.5, and 0.1
		// becomes 0.
		if (absoluteX < deadZone.x)
			position.x = 0;
		else if (normalize)
			position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x);
		
		if (absoluteY < deadZone.y)
			position.y = 0;
		else if (normalize)
			position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
	}

    //----------------------------------------------------------------------------
    public virtual void Main ()
    {
        return;
    }
}
