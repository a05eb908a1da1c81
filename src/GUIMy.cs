/*
 * Wraps Unity immediate-mode GUI calls so that, when HasKeys is true, buttons can be moved between
 * and pressed with arrow keys and gamepad buttons, and text is localized and nudged when
 * globals.s_chinese_version is set. In each GUI pass, BeginKeys resets a button counter, each
 * instance Button call takes the next index, and EndKeys then moves the focus index with the arrow
 * keys and clamps it to the count just made. Any key these methods accept starts LockKeys, which
 * sets the static s_locked for two frames. Every instance ignores keys while that lock is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIMy : MonoBehaviour
{
	/// <summary>
	/// Index of the focused button among those counted in a pass. Only EndKeys, InitFocus and a
	/// pointer press on a counted button change it.
	/// </summary>
	private	 int m_focus_ix;

	/// <summary>
	/// Running count of keyed buttons drawn since BeginKeys. Each keyed Button call takes the
	/// current value as its own index before incrementing it.
	/// </summary>
	private	 int m_button_ix;

	/// <summary>
	/// Chooses Left/Right arrows instead of Up/Down for moving focus in EndKeys.
	/// </summary>
	private	 bool m_is_horizontal;

	/// <summary>
	/// Static, so it is shared by every GUIMy. Input.GetKeyDown stays true for the whole frame
	/// while OnGUI can run several times, so one key press could otherwise be handled more than
	/// once.
	/// </summary>
	private	 static  bool s_locked;

	public static  bool HasKeys()
	{
		// Every focus and key-navigation path in this class depends on this globals flag;
		// ButtonCancel reads the same flag directly.
		return globals.s_sony_xperia;
	}

	//----------------------------------------------------------------------------
	public virtual void Awake()
	{
		// If the object running LockKeys is destroyed or disabled mid-lock, the coroutine stops
		// and s_locked would stay true. Resetting it here clears it.
		s_locked = false;
	}

	//----------------------------------------------------------------------------
	public virtual bool Button( Rect _rect,  string _text )
	{
		return Button( _rect, _text, "button" );
	}

	//----------------------------------------------------------------------------
	public virtual bool Button( Rect _rect,  string _text,  string style_name )
	{
		bool pressed = false;
		// A focused, enabled button is drawn with the skin style of the same name plus "_focused",
		// so that style must exist in the skin.
		if ( HasKeys() && GUI.enabled && m_button_ix == m_focus_ix )
			style_name += "_focused";
		GUIStyle gui_style = new GUIStyle( style_name );
		if ( globals.s_chinese_version )
		{
			_text = TextsLibrary.LocalizeText( _text );
			// Odd-length localized text is shifted 16 px left. For example, a 3-character label
			// gets x = -16, and a 4-character one keeps the style's offset.
			if ( _text.Length % 2 != 0 )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = -16;
				gui_style.contentOffset = offset;
			}
			// Small styles in landscape are moved down 4 px.
			if ( PlatformUtils.IsLandscape() && gui_style.name.IndexOf( "_small" ) != -1 )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.y = 4;
				gui_style.contentOffset = offset;
			}
		}
		// A button takes an index only on this path. Buttons drawn while GUI.enabled is false take
		// none, so focus never lands on them.
		if ( HasKeys() && GUI.enabled )
		{
			bool focused = ( m_button_ix == m_focus_ix );
			pressed = GUI.Button( _rect, _text, gui_style );
			// A pointer press also moves the focus to this button. If it was not pressed but has
			// the focus, the accept key counts as a press.
			if ( pressed )
				m_focus_ix = m_button_ix;
			else if ( focused )
				pressed = GetAcceptKeyDown();
			++m_button_ix;
		}
		else
			pressed = GUI.Button( _rect, _text, gui_style );
		// Returns the offsets to zero after drawing.
		if ( globals.s_chinese_version )
		{
			Vector2 offset = gui_style.contentOffset;
			offset.x = 0;
			gui_style.contentOffset = offset;
			offset.y = 0;
			gui_style.contentOffset = offset;
		}
		return pressed;
	}

	//----------------------------------------------------------------------------
	public static  bool Button( Rect _rect,  string _text,  string style_name,  bool _focused )
	{
		bool pressed = false;
		if ( GUI.enabled )
		{
			if ( _focused )
				style_name += "_focused";
		}
		GUIStyle gui_style = new GUIStyle( style_name );
		if ( globals.s_chinese_version )
		{
			_text = TextsLibrary.LocalizeText( _text );
			if ( _text.Length % 2 != 0 )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = -16;
				gui_style.contentOffset = offset;
			}
			if ( PlatformUtils.IsLandscape() && gui_style.name.IndexOf( "_small" ) != -1 )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.y = 4;
				gui_style.contentOffset = offset;
			}
		}
		pressed = GUI.Button( _rect, _text, gui_style );
		if ( globals.s_chinese_version )
		{
			Vector2 offset = gui_style.contentOffset;
			offset.x = 0;
			gui_style.contentOffset = offset;
			offset.y = 0;
			gui_style.contentOffset = offset;
		}
		return pressed;
	}

	//----------------------------------------------------------------------------
	public virtual bool ButtonAccept( Rect _rect,  string _text )
	{
		return ButtonAccept( _rect, _text, "button" );
	}

	//----------------------------------------------------------------------------
	public virtual bool ButtonAccept( Rect _rect,  string _text,  string style_name )
	{
		bool pressed;
		if ( globals.s_chinese_version )
			_text = TextsLibrary.LocalizeText( _text );
		if ( HasKeys() )
		{
			// Draws with an icon taken from a named style's normal background. In the localized
			// case, text of up to 3 characters uses one icon style with x = -16, and longer text
			// uses another with x = -32.
			GUIStyle texture_source = new GUIStyle(
				!globals.s_chinese_version ? "icon_zeus_accept" :
				_text.Length <= 3 ? "icon_zeus_accept_offset" : "icon_zeus_accept_offset2" );
			GUIStyle gui_style = new GUIStyle( style_name );
			if ( globals.s_chinese_version )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = _text.Length <= 3 ? -16 : -32;
				gui_style.contentOffset = offset;
				if ( PlatformUtils.IsLandscape() && gui_style.name.IndexOf( "_small" ) != -1 )
				{
					Vector2 offset2 = gui_style.contentOffset;
					offset2.y = 4;
					gui_style.contentOffset = offset2;
				}
			}
			pressed = GUI.Button( _rect, new GUIContent( _text, texture_source.normal.background ), gui_style );
			if ( globals.s_chinese_version )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = 0;
				gui_style.contentOffset = offset;
				offset.y = 0;
				gui_style.contentOffset = offset;
			}
			// Accept works even when this button is not focused: any unlocked accept-key press
			// counts.
			if ( !pressed && GUI.enabled )
				pressed = GetAcceptKeyDown();
		}
		else
			pressed = GUI.Button( _rect, _text );
		return pressed;
	}

	//----------------------------------------------------------------------------
	public virtual bool ButtonCancel( Rect _rect,  string _text )
	{
		return ButtonCancel( _rect, _text, "button" );
	}

	//----------------------------------------------------------------------------
	public virtual bool ButtonCancel( Rect _rect,  string _text,  string style_name )
	{
		if ( globals.s_chinese_version )
			_text = TextsLibrary.LocalizeText( _text );
		bool pressed = false;
		// Same flag as HasKeys. On this path the cancel icon is drawn next to the text.
		if ( globals.s_sony_xperia )
		{
			GUIStyle gui_style = new GUIStyle( style_name );
			if ( globals.s_chinese_version )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = -14;
				gui_style.contentOffset = offset;
				if ( PlatformUtils.IsLandscape() && gui_style.name.IndexOf( "_small" ) != -1 )
				{
					Vector2 offset2 = gui_style.contentOffset;
					offset2.y = 4;
					gui_style.contentOffset = offset2;
				}
			}
			GUIStyle texture_source = new GUIStyle(
				!globals.s_chinese_version ? "icon_zeus_cancel" : "icon_zeus_cancel_offset" );
			pressed = GUI.Button( _rect, new GUIContent( _text, texture_source.normal.background ), gui_style );
			if ( globals.s_chinese_version )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = 0;
				gui_style.contentOffset = offset;
				offset.y = 0;
				gui_style.contentOffset = offset;
			}
		}
		else
			pressed = GUI.Button( _rect, _text, new GUIStyle( style_name ) );
		// Unlike accept, cancel keys are checked whether or not HasKeys is true. They are joystick
		// button 3 or Escape.
		if ( !pressed && GUI.enabled )
			pressed = GetCancelKeyDown();
		return pressed;
	}

	//----------------------------------------------------------------------------
	public virtual bool GetAcceptKeyDown()
	{
		// A successful read starts the lock, so later reads in this and the next frame return
		// false. StartCoroutine needs this component to be active.
		if ( !s_locked && Input.GetKeyDown( "joystick button 0" ) )
		{
			StartCoroutine(LockKeys());
			return true;
		}
		return false;
	}

	//----------------------------------------------------------------------------
	public virtual bool GetCancelKeyDown()
	{
		if ( !s_locked && (
			Input.GetKeyDown( "joystick button 3" ) || Input.GetKeyDown( KeyCode.Escape ) ) )
		{
			StartCoroutine(LockKeys());
			return true;
		}
		return false;
	}

	//----------------------------------------------------------------------------
	public virtual bool GetKeyDown( KeyCode _key_code )
	{
		// General form of the two readers above for any key code, with the same lock.
		if ( !s_locked && Input.GetKeyDown( _key_code ) )
		{
			StartCoroutine(LockKeys());
			return true;
		}
		return false;
	}

	//----------------------------------------------------------------------------
	public virtual void BeginKeys()
	{
		// Must run before the pass's buttons so indices start at 0 each pass.
		m_button_ix = 0;
	}

	//----------------------------------------------------------------------------
	public virtual void EndKeys()
	{
		// Must run after the pass's buttons, since the clamp bound comes from the count they made.
		if ( s_locked || !HasKeys() )
			return ;
		if ( Input.GetKeyDown( !m_is_horizontal ? KeyCode.UpArrow : KeyCode.LeftArrow ) )
		{
			--m_focus_ix;
			StartCoroutine(LockKeys());
		}
		else if ( Input.GetKeyDown( !m_is_horizontal ? KeyCode.DownArrow : KeyCode.RightArrow ) )
		{
			++m_focus_ix;
			StartCoroutine(LockKeys());
		}
		// With 3 buttons counted, the range is 0..2. Pressing Down while focus is 2 gives 3, which
		// is clamped back to 2.
		m_focus_ix = Mathf.Clamp( m_focus_ix, 0, m_button_ix - 1 );
	}

	//----------------------------------------------------------------------------
	public virtual void InitFocus( int _focus_ix )
	{
		m_focus_ix = _focus_ix;
	}

	//----------------------------------------------------------------------------
	 IEnumerator LockKeys()
	{
		// Two yield null steps keep the lock for two frames before releasing it.
		s_locked = true;
		yield return null;
		yield return null;
		s_locked = false;
	}

	//----------------------------------------------------------------------------
	public static  bool GetKeysLocked()
	{
		return s_locked;
	}

	//----------------------------------------------------------------------------
	public virtual void SetHorizontal( bool _horizontal )
	{
		m_is_horizontal = _horizontal;
	}

	//----------------------------------------------------------------------------
	public static  void Label( Rect _rect,  string _text )
	{
		if ( globals.s_chinese_version )
		{
			// Line breaks become spaces before localizing, so the lookup uses the single-line
			// text.
			_text = _text.Replace( "\n", " " );
			_text = TextsLibrary.LocalizeText( _text );
		}
		GUI.Label( _rect, _text );
	}

	//----------------------------------------------------------------------------
	public static  void Label( Rect _rect,  string _text,  GUIStyle _gui_style )
	{
		if ( globals.s_chinese_version )
		{
			_text = _text.Replace( "\n", " " );
			_text = TextsLibrary.LocalizeText( _text );
		}
		GUI.Label( _rect, _text, _gui_style );
	}

	//----------------------------------------------------------------------------
	public static  void Box( Rect _rect,  string _text,  GUIStyle _gui_style )
	{
		if ( globals.s_chinese_version )
			_text = TextsLibrary.LocalizeText( _text );
		GUI.Box( _rect, _text, _gui_style );
	}

	//----------------------------------------------------------------------------
	public static  bool ButtonStatic( Rect _rect,  string _text,  string style_name )
	{
		// Static button with the same localization offsets as Button, but no focus or key
		// handling.
		GUIStyle gui_style = new GUIStyle( style_name );
		bool pressed;
		if ( globals.s_chinese_version )
		{
			_text = _text.Replace( "\n", " " );
			_text = TextsLibrary.LocalizeText( _text );
			if ( _text.Length % 2 != 0 )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.x = -16;
				gui_style.contentOffset = offset;
			}
			if ( PlatformUtils.IsLandscape() && gui_style.name.IndexOf( "_small" ) != -1 )
			{
				Vector2 offset = gui_style.contentOffset;
				offset.y = 4;
				gui_style.contentOffset = offset;
			}
		}
		pressed = GUI.Button( _rect, _text, gui_style );
		// Only the y offset is reset here.
		if ( globals.s_chinese_version )
		{
			Vector2 offset = gui_style.contentOffset;
			offset.y = 0;
			gui_style.contentOffset = offset;
		}
		return pressed;
	}

	//----------------------------------------------------------------------------
	public static  Texture LoadGUITexture( string _texture_name )
	{
		// In landscape, tries the language-specific wide folder first, then the shared "_GuiWide"
		// one. For example, "menu" without the Chinese flag tries "_GuiWideENG/menu_wide", then
		// "_GuiWide/menu_wide". Portrait loads "_Gui/menu".
		return PlatformUtils.IsLandscape()?
			(Texture)Resources.Load( (!globals.s_chinese_version ? "_GuiWideENG/" : "_GuiWideCHN/") + _texture_name + "_wide", typeof( Texture2D ) ) ??
			(Texture)Resources.Load( "_GuiWide/" + _texture_name + "_wide", typeof( Texture2D ) ) :
			(Texture)Resources.Load( "_Gui/" + _texture_name, typeof( Texture2D ) );
	}

	//----------------------------------------------------------------------------
    public virtual void Main ()
    {
        return;
    }
}
