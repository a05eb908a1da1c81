/*
 * Translates English text through a table that the first LocalizeText call fills and every later
 * call reuses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TextsLibrary
{
	// English text to Chinese text, read once from Resources/texts_chinese: one "English<TAB>Chinese"
	// pair a line.
	private	 static  Hashtable s_texts;

	//----------------------------------------------------------------------------
	public static  string LocalizeText( string _text )
	{
		if ( s_texts == null )
		{
			s_texts = new Hashtable();
			TextAsset asset = (TextAsset)Resources.Load( "texts_chinese", typeof( TextAsset ) );
			// Without the asset the empty table is kept, so loading is not retried and every text
			// comes back unchanged.
			if ( asset )
				foreach ( string line in asset.text.Split( '\n' ) )
				{
					string[] pair = line.TrimEnd( '\r' ).Split( '\t' );
					if ( pair.Length == 2 )
						s_texts[ pair[ 0 ] ] = pair[ 1 ];
				}
		}
		string text = s_texts[ _text ] as string;
		return text != null ? text : _text;
	}
}
