// Plain stand-in for the UnityScript runtime (namespace UnityScript.Lang), not Unity's: only what the
// game's scripts, converted from UnityScript, call.
using System;
using System.Collections;

namespace UnityScript.Lang
{
	public class Array
	{
		private ArrayList m_list;

		public Array( ArrayList _list )
		{
			m_list = _list;
		}

		public System.Array ToBuiltin( Type _type )
		{
			return m_list.ToArray( _type );
		}
	}

	public static class UnityBuiltins
	{
		public static int parseInt( string _value )
		{
			return int.Parse( _value );
		}
	}
}
