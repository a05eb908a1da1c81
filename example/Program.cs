// The start: a short host program that plays Unity's part on the engine stand-in (stubs/). It builds
// the scene in code, runs one frame a line of standard input and prints what happens.
using System;
using System.Globalization;
using UnityEngine;

// The menu: three buttons, accept, cancel and a label, drawn through GUIMy.
[System.Serializable]
public class menu : GUIMy
{
	/// <summary>
	/// Row i sits at y 20 + 60i, so the three 50-high buttons fill y 20 to 190 with 10-pixel gaps,
	/// above the OK and Back row at y 200.
	/// </summary>
	private	 static  string[] s_labels = { "Play", "High Scores", "Options" };

	//----------------------------------------------------------------------------
	public virtual void OnGUI()
	{
		BeginKeys();
		for ( int i = 0; i < s_labels.Length; ++i )
			if ( Button( new Rect( 20, 20 + 60 * i, 200, 50 ), s_labels[ i ] ) )
				Program.Say( "pressed " + s_labels[ i ] );
		if ( ButtonAccept( new Rect( 20, 200, 95, 50 ), "OK" ) )
			Program.Say( "pressed OK" );
		if ( ButtonCancel( new Rect( 125, 200, 95, 50 ), "Back" ) )
			Program.Say( "pressed Back" );
		Label( new Rect( 20, 260, 200, 30 ), "Choose a mode" );
		EndKeys();
	}
}

// On an attacker template: each attacker says where it appears.
[System.Serializable]
public class attacker_report : MonoBehaviour
{
	/// <summary>
	/// MakeAttack sets this to the attack_spline that owns the template, and copies of the template
	/// keep pointing at that same component.
	/// </summary>
	public	 attack_spline attack;

	//----------------------------------------------------------------------------
	public virtual void Start()
	{
		// Only active objects start, so the inactive template never reports, only the clones that
		// SpawnAll activates; each has just its weapon clone as a child and prints one line.
		foreach ( Transform weapon in transform )
			Program.Say( "attacker of " + attack.gameObject.name + " at z " + transform.position.z.ToString( "0.0", CultureInfo.InvariantCulture ) +
				" with " + weapon.gameObject.name + ", shots " + attack.shoots_cnt );
	}
}

public class Program
{
	/// <summary>
	/// The invariant culture keeps the decimal point as '.', and one decimal hides the drift of
	/// summing 0.1: 0.30000001 prints as 0.3.
	/// </summary>
	public static  void Say( string _text )
	{
		Console.WriteLine( Time.time.ToString( "0.0", CultureInfo.InvariantCulture ) + "s  " + _text );
	}

	//----------------------------------------------------------------------------
	public static  GameObject Make( string _name, float _x, float _y, float _z, GameObject _parent )
	{
		GameObject made = new GameObject( _name );
		// Positions are world positions and setting a parent keeps them, so each child carries its
		// own absolute coordinates.
		made.transform.position = new Vector3( _x, _y, _z );
		if ( _parent != null )
			made.transform.parent = _parent.transform;
		return made;
	}

	//----------------------------------------------------------------------------
	// An attack template under _survival, with an inactive attacker template and two weapon templates.
	public static  attack_spline MakeAttack( string _name, float _z, GameObject _survival )
	{
		GameObject template = Make( _name, 0, 0, _z, _survival );
		attack_spline attack = template.AddComponent<attack_spline>();
		attack.attacker_template = Make( "attacker", 0, 0, 0, template );
		attack.attacker_template.AddComponent<attacker_report>().attack = attack;
		attack.survival_weapons = new GameObject[] { Make( "laser", 0, 0, 0, template ), Make( "rockets", 0, 0, 0, template ) };
		// All three templates stay inactive, so they never wake or run; only their activated
		// clones do.
		attack.attacker_template.active = attack.survival_weapons[ 0 ].active = attack.survival_weapons[ 1 ].active = false;
		return attack;
	}

	//----------------------------------------------------------------------------
	// The scene that Unity would load; returns the enemy's bolt.
	public static  LightingBoltSimple BuildScene()
	{
		Make( "camera", 0, 0, 0, null ).AddComponent<camera_movement>().speed = 5;
		GameObject knob = Make( "joystick", 0, 0, 0, null );
		Joystick_2 joystick = knob.AddComponent<Joystick_2>();
		joystick.gui_texture = knob.AddComponent<GUITexture>();
		joystick.gui_texture.pixelInset = new Rect( 64, 64, 128, 128 );
		joystick.gui_texture_outline = Make( "joystick_outline", 0, 0, 0, null ).AddComponent<GUITexture>();
		joystick.gui_texture_outline.pixelInset = new Rect( 0, 0, 256, 256 );
		GameObject player = Make( "player", 0, 0, 10, null );
		// player_controller.Awake turns layer 8 into bullet.s_player_layer_mask 1 << 8 = 256, and
		// a ray cast with that mask finds this radius-1 sphere.
		player.layer = 8;
		player.AddComponent<SphereCollider>().radius = 1;
		player.AddComponent<player_controller>().joystick = joystick;

		GameObject survival = Make( "survival", 0, 0, 0, null );
		survival.AddComponent<GameplaySurvival>();
		string[] names = { "attack_swarm", "attack_wall", "wing_#1", "wing_#2" };
		for ( int i = 0; i < names.Length; ++i )
		{
			// Only wing_#2 (i 3) stands at z 20; attacker_count runs 3, 4, 5, 6, and only
			// attack_wall gets survival_delay_cnt 1.
			attack_spline attack = MakeAttack( names[ i ], i == 3 ? 20 : 0, survival );
			attack.attacker_count = 3 + i;
			attack.survival_delay_cnt = i == 1 ? 1 : 0;
		}

		GameObject enemy = Make( "enemy", 6, 0, 10, null );
		// The target lies 12 units along x from the bolt, equal to movement_dist, at the player's
		// z of 10.
		GameObject target = Make( "bolt_target", -6, 0, 10, enemy );
		target.transform.forward = new Vector3( 1, 0, 0 );
		GameObject bolt_object = Make( "bolt", 6, 0, 10, enemy );
		bolt_object.AddComponent<ParticleEmitter>().maxSize = 2;
		bolt_object.AddComponent<ParticleRenderer>();
		LightingBoltSimple bolt = bolt_object.AddComponent<LightingBoltSimple>();
		bolt.target = target.transform;
		bolt.target_player_height = true;
		// Each OnPlayerTriggerEnter on this component takes its damage of 10 off the player's
		// health, which is the change Main reports.
		bolt.destroyable_ptr = enemy.AddComponent<destroyable>();
		bolt.movement_time = 2;
		bolt.movement_dist = 12;

		Make( "menu", 0, 0, 0, null ).AddComponent<menu>();
		return bolt;
	}

	//----------------------------------------------------------------------------
	public static  void Main( string[] _args )
	{
		int frames = 100;
		// Value options consume the next argument: a missing value throws
		// IndexOutOfRangeException, a non-number throws FormatException and an unknown option
		// throws ArgumentException; --width 600 --height 800 makes IsLandscape false.
		for ( int i = 0; i < _args.Length; ++i )
			switch ( _args[ i ] )
			{
				case "--xperia": globals.s_sony_xperia = true; break;
				case "--chinese": globals.s_chinese_version = true; break;
				case "--survival": globals.s_game_mode = globals.GameMode.Survival; break;
				case "--difficulty": globals.s_difficulty = int.Parse( _args[ ++i ] ); break;
				case "--width": Screen.width = int.Parse( _args[ ++i ] ); break;
				case "--height": Screen.height = int.Parse( _args[ ++i ] ); break;
				case "--frames": frames = int.Parse( _args[ ++i ] ); break;
				default: throw new ArgumentException( "unknown option " + _args[ i ] );
			}
		// Objects made after NewScene and before the first Step wake together when the scene
		// loads.
		Engine.NewScene();
		LightingBoltSimple bolt = BuildScene();
		ParticleRenderer bolt_renderer = (ParticleRenderer)bolt.GetComponent( typeof( ParticleRenderer ) );
		player_controller player = null;
		GUIDrawn[] drawn = new GUIDrawn[ 0 ];
		Vector2 joystick_position = Vector2.zero;
		float height = 0, length_scale = 0, health = 0;
		for ( int frame = 0; frame < frames; ++frame )
		{
			// At the end of input ReadLine gives null and the frame runs with no input;
			// joystick_button_0 becomes the key "joystick button 0".
			string[] input = ( Console.ReadLine() ?? "" ).Split( ' ', StringSplitOptions.RemoveEmptyEntries );
			for ( int i = 0; i < input.Length; ++i )
				input[ i ] = input[ i ].Replace( '_', ' ' );
			// The clock moves 0.1 before anything runs, so frame 0 prints at 0.1s.
			Engine.Step( 0.1f, input );
			if ( frame == 0 )
			{
				// s_player comes from player_controller.Awake, which first runs in this Step;
				// health is read now so that the starting value is not reported.
				player = player_controller.s_player;
				health = player.health;
				bolt.PrepareBoltMovement();
				bolt.StartCoroutine( bolt.StartBoltMovement() );
			}
			for ( int i = 0; i < GUI.s_drawn.Count; ++i )
				if ( i >= drawn.Length || GUI.s_drawn[ i ] != drawn[ i ] )
				{
					GUIDrawn item = GUI.s_drawn[ i ];
					Say( "menu " + item.kind + " \"" + item.text + "\" style " + item.style + " offset " + item.offset.x + "," + item.offset.y +
						( item.image != null ? " image " + item.image : "" ) );
				}
			drawn = GUI.s_drawn.ToArray();
			// The assignment inside the message stores the new position, so each change prints
			// once.
			if ( player.joystick.position.x != joystick_position.x || player.joystick.position.y != joystick_position.y )
				Say( "joystick " + ( joystick_position = player.joystick.position ).x.ToString( "0.00", CultureInfo.InvariantCulture ) + "," + joystick_position.y.ToString( "0.00", CultureInfo.InvariantCulture ) );
			if ( player_controller.s_player_height != height )
				Say( "player height " + ( height = player_controller.s_player_height ).ToString( "0.00", CultureInfo.InvariantCulture ) );
			if ( bolt_renderer.lengthScale != length_scale )
				Say( "bolt length scale " + ( length_scale = bolt_renderer.lengthScale ).ToString( "0.00", CultureInfo.InvariantCulture ) );
			if ( player.health != health )
				Say( "bolt hits the player, health " + ( health = player.health ) );
		}
	}
}
