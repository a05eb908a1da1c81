using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is global: one test at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Each test starts a fresh scene with the default settings, keeping what the program prints.
public class scene_test
{
	protected StringWriter m_out = new StringWriter();

	public scene_test()
	{
		Console.SetOut( m_out );
		globals.s_game_mode = globals.GameMode.Normal;
		globals.s_sony_xperia = globals.s_chinese_version = player_controller.s_paused = false;
		globals.s_difficulty = 0;
		Screen.width = 1024;
		Screen.height = 768;
		UnityEngine.Random.seed = 1;
		Engine.NewScene();
	}

	//----------------------------------------------------------------------------
	protected static void Frame( params string[] _input )
	{
		Engine.Step( 0.25f, _input );
	}

	//----------------------------------------------------------------------------
	protected static void Run( int _frames )
	{
		for ( int i = 0; i < _frames; ++i )
			Frame();
	}
}
