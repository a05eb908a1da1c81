/*
 * Tests the menu base class GUIMy through probe, a small menu whose button count and accept text
 * each test sets, and through the program's own menu. GUI.s_drawn records what was drawn, and
 * Drawn joins one field of each record into a single "|"-separated string. globals.s_sony_xperia
 * turns on key and joystick navigation with a focused button. globals.s_chinese_version turns on
 * translated text, offsets and offset icons. Input is given per frame as key names, joystick
 * buttons or "click:x,y".
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// A menu like the program's, with a number of buttons and an accept text that a test sets.
public class probe : GUIMy
{
	/// <summary>
	/// Buttons are taken from the three labels in OnGUI, so this count stays between zero and
	/// three.
	/// </summary>
	public	 int buttons = 3;
	public	 string accept = "OK";
	public	 string pressed = "";

	//----------------------------------------------------------------------------
	public virtual void OnGUI()
	{
		string[] labels = { "Play", "High Scores", "Options" };
		BeginKeys();
		for ( int i = 0; i < buttons; ++i )
			if ( Button( new Rect( 0, 60 * i, 100, 50 ), labels[ i ] ) )
				pressed += labels[ i ] + ";";
		// Accept and cancel are drawn after the plain buttons and fire on their own keys, not
		// through focus.
		if ( ButtonAccept( new Rect( 200, 0, 100, 50 ), accept ) )
			pressed += "accept;";
		if ( ButtonCancel( new Rect( 200, 60, 100, 50 ), "Back" ) )
			pressed += "cancel;";
		EndKeys();
	}
}

public class menu_tests : scene_test
{
	probe Menu( bool _keys )
	{
		// Sets the key flag before the component is added, then returns the new probe.
		globals.s_sony_xperia = _keys;
		return new GameObject( "menu" ).AddComponent<probe>();
	}

	//----------------------------------------------------------------------------
	static string Drawn( Func<GUIDrawn, object> _field )
	{
		// ConvertAll keeps the draw order, so each position in the joined string matches the order
		// of the drawing calls.
		return string.Join( "|", GUI.s_drawn.ConvertAll( drawn => _field( drawn ) ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_program_s_menu_moves_focus_one_step_a_press_and_accepts_the_focused_button()
	{
		globals.s_sony_xperia = true;
		new GameObject( "menu" ).AddComponent<menu>();
		// Holding DownArrow over two frames counts as one press. After the release frame the
		// second button is focused, and the sixth entry is the menu's label.
		Frame( "DownArrow" );
		Frame( "DownArrow" );
		Frame();
		Assert.Equal( "button|button_focused|button|button|button|label", Drawn( d => d.style ) );
		Frame( "DownArrow" );
		Frame();
		// joystick button 0 presses the focused button, Options, and not the OK accept button.
		Frame( "joystick button 0" );
		Assert.Contains( "pressed Options", m_out.ToString() );
		Assert.DoesNotContain( "pressed OK", m_out.ToString() );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void a_click_presses_a_button_and_moves_focus_there_and_focus_is_clamped_to_the_buttons()
	{
		probe menu = Menu( true );
		// The click at y 130 lands in the third button, which spans y 120 to 170, and the next
		// frame draws the focus there.
		Frame( "click:10,130" );
		Frame();
		Assert.Equal( "Options;", menu.pressed );
		Assert.Equal( "button|button|button_focused|button|button", Drawn( d => d.style ) );
		// Focus 7 with only two buttons is clamped to the last plain button, index 1, not to
		// accept or cancel.
		menu.InitFocus( 7 );
		menu.buttons = 2;
		Run( 2 );
		Assert.Equal( "button|button_focused|button|button", Drawn( d => d.style ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void a_horizontal_menu_moves_with_left_and_right_only()
	{
		probe menu = Menu( true );
		menu.SetHorizontal( true );
		// In a horizontal menu DownArrow does nothing, and RightArrow moves focus to the second
		// button.
		Frame( "DownArrow" );
		Frame( "RightArrow" );
		Frame();
		Assert.Equal( "button|button_focused|button|button|button", Drawn( d => d.style ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void without_keys_there_is_no_focus_and_only_clicks_and_cancel_press()
	{
		probe menu = Menu( false );
		// Keys and joystick buttons neither move focus nor press anything. Only the click on Play
		// and Escape register, and no icons are drawn.
		Frame( "DownArrow" );
		Run( 2 );
		Frame( "joystick button 0" );
		Frame( "click:10,10" );
		Frame( "Escape" );
		Assert.Equal( "button|button|button|button|button", Drawn( d => d.style ) );
		Assert.Equal( "||||", Drawn( d => d.image ) );
		Assert.Equal( "Play;cancel;", menu.pressed );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void accept_and_cancel_show_their_icons_and_fire_on_their_keys_one_lock_apart()
	{
		probe menu = Menu( true );
		// With no buttons, only accept and cancel are drawn.
		menu.buttons = 0;
		Frame( "joystick button 0" );
		Assert.Equal( "icon_zeus_accept|icon_zeus_cancel", Drawn( d => d.image ) );
		// Holding joystick button 3 over two frames cancels once. After a release frame, Escape
		// cancels again.
		Frame( "joystick button 3" );
		Frame( "joystick button 3" );
		Frame();
		Frame( "Escape" );
		Assert.Equal( "accept;cancel;cancel;", menu.pressed );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_chinese_menu_is_localized_and_shifted_by_text_length()
	{
		globals.s_chinese_version = true;
		probe menu = Menu( true );
		Frame();
		// Labels are translated and shifted left by an amount that depends on the text. Accept and
		// cancel switch to the offset icons.
		Assert.Equal( "开始游戏 0|排行榜 -16|设置 0|确定 -16 icon_zeus_accept_offset|返回 -14 icon_zeus_cancel_offset",
			Drawn( d => ( d.text + " " + d.offset.x + " " + d.image ).Trim() ) );
		// An untranslated, longer accept text shifts by -32 and takes the second offset icon.
		menu.accept = "Start";
		Frame();
		Assert.Equal( "Start -32 icon_zeus_accept_offset2", Drawn( d => d.text + " " + d.offset.x + " " + d.image ).Split( '|' )[ 3 ] );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_chinese_static_helpers_localize_and_move_small_styles_down_in_landscape_only()
	{
		globals.s_chinese_version = true;
		Rect rect = new Rect( 0, 0, 10, 10 );
		// Each static helper draws at once, and a focused Button uses the focused style.
		GUIMy.Button( rect, "High Scores", "button_small", true );
		GUIMy.ButtonStatic( rect, "Choose\na mode", "button_small" );
		GUIMy.Label( rect, "Choose\na mode" );
		// Text with no translation, such as Zeus, is drawn as given.
		GUIMy.Label( rect, "Zeus", "title" );
		GUIMy.Box( rect, "OK", "box" );
		// Width 600 against height 768 is portrait, where button_small loses the 4-pixel downward
		// move it gets in landscape.
		Screen.width = 600;
		GUIMy.ButtonStatic( rect, "Options", "button_small" );
		Assert.Equal( "排行榜 button_small_focused -16,4|选择模式 button_small 0,4|选择模式 label 0,0|Zeus title 0,0|确定 box 0,0|设置 button_small 0,0",
			Drawn( d => d.text + " " + d.style + " " + d.offset.x + "," + d.offset.y ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void gui_textures_are_wide_per_language_then_shared_in_landscape_and_plain_in_portrait()
	{
		// Creates empty png files under Resources so the loader finds them on disk.
		foreach ( string path in new string[] { "_GuiWideENG/eng_wide", "_GuiWide/shared_wide", "_Gui/plain" } )
		{
			string file = Path.Combine( AppContext.BaseDirectory, "Resources", path + ".png" );
			Directory.CreateDirectory( Path.GetDirectoryName( file ) );
			File.WriteAllBytes( file, new byte[ 0 ] );
		}
		// In landscape English, textures are found in the language's wide folder and in the shared
		// wide folder, but not in _Gui.
		Assert.NotNull( GUIMy.LoadGUITexture( "eng" ) );
		Assert.NotNull( GUIMy.LoadGUITexture( "shared" ) );
		Assert.Null( GUIMy.LoadGUITexture( "plain" ) );
		globals.s_chinese_version = true;
		// The Chinese version no longer finds the English-only wide texture.
		Assert.Null( GUIMy.LoadGUITexture( "eng" ) );
		Screen.width = 600;
		// In portrait only _Gui is searched.
		Assert.NotNull( GUIMy.LoadGUITexture( "plain" ) );
		Assert.Null( GUIMy.LoadGUITexture( "shared" ) );
	}
}
