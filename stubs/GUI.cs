// Plain stand-in for Unity's immediate-mode GUI and Resources, not Unity itself: nothing is drawn.
// Each control is recorded for the frame in GUI.s_drawn, and a button is pressed when the frame's
// click lies in it. The game's skin art is missing: a style's background is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object {}

	public class Texture2D : Texture {}

	public class TextAsset : Object
	{
		public string text;
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent( string _text, Texture _image )
		{
			text = _text;
			image = _image;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public Vector2 contentOffset;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle( GUIStyle _other )
		{
			name = _other.name;
			contentOffset = _other.contentOffset;
			normal.background = _other.normal.background;
		}

		private GUIStyle() {}

		//----------------------------------------------------------------------------
		public static implicit operator GUIStyle( string _name )
		{
			// Makes a new style named after the string, whereas Unity looks the name up in the
			// current GUI skin.
			GUIStyle style = new GUIStyle { name = _name };
			style.normal.background = new Texture2D { name = _name };
			return style;
		}
	}

	/// <summary>One control drawn in a frame's OnGUI.</summary>
	public record GUIDrawn( string kind, Rect rect, string text, string image, string style, Vector2 offset );

	public static class GUI
	{
		public static bool enabled = true;
		public static List<GUIDrawn> s_drawn = new List<GUIDrawn>();

		//----------------------------------------------------------------------------
		public static bool Button( Rect _rect, string _text )
		{
			return Button( _rect, new GUIContent( _text, null ), "button" );
		}

		//----------------------------------------------------------------------------
		public static bool Button( Rect _rect, string _text, GUIStyle _style )
		{
			return Button( _rect, new GUIContent( _text, null ), _style );
		}

		//----------------------------------------------------------------------------
		public static bool Button( Rect _rect, GUIContent _content, GUIStyle _style )
		{
			Draw( "Button", _rect, _content, _style );
			// Returns true on any frame whose click lies in the rect, with no press and release as
			// Unity's Button needs.
			return enabled && Input.s_click.HasValue && _rect.Contains( Input.s_click.Value );
		}

		//----------------------------------------------------------------------------
		public static void Label( Rect _rect, string _text )
		{
			Draw( "Label", _rect, new GUIContent( _text, null ), "label" );
		}

		//----------------------------------------------------------------------------
		public static void Label( Rect _rect, string _text, GUIStyle _style )
		{
			Draw( "Label", _rect, new GUIContent( _text, null ), _style );
		}

		//----------------------------------------------------------------------------
		public static void Box( Rect _rect, string _text, GUIStyle _style )
		{
			Draw( "Box", _rect, new GUIContent( _text, null ), _style );
		}

		//----------------------------------------------------------------------------
		private static void Draw( string _kind, Rect _rect, GUIContent _content, GUIStyle _style )
		{
			s_drawn.Add( new GUIDrawn( _kind, _rect, _content.text, _content.image ? _content.image.name : null, _style.name, _style.contentOffset ) );
		}
	}

	public static class Resources
	{
		// The file at _path, any extension, under the Resources folder beside the running program.
		public static Object Load( string _path, Type _type )
		{
			string folder = Path.Combine( AppContext.BaseDirectory, "Resources", Path.GetDirectoryName( _path ) );
			string name = Path.GetFileName( _path );
			string[] files = Directory.Exists( folder ) ? Directory.GetFiles( folder, name + ".*" ) : new string[ 0 ];
			if ( files.Length == 0 )
				return null;
			if ( _type == typeof( TextAsset ) )
				return new TextAsset { name = name, text = File.ReadAllText( files[ 0 ] ) };
			// Any type other than TextAsset gives an empty Texture2D, whatever _type asks for,
			// while Unity returns only an object of the asked type.
			return new Texture2D { name = name };
		}
	}
}
