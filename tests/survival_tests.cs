/*
 * Tests GameplaySurvival, which in survival mode picks attack templates (attack_spline objects
 * under its game object) and starts them one at a time as the camera moves. Survival builds a
 * minimal scene for this. Each attacker reports itself on the console with the time, "attacker
 * of", the template name and details, and Attackers pulls one capture out of each report. Frames
 * last a quarter second, so 12 frames make 3 s.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class survival_tests : scene_test
{
	// Survival mode: the camera at 10 a second and attack templates, one attacker each, at z 0, 20, 40...
	static attack_spline[] Survival( params string[] _names )
	{
		globals.s_game_mode = globals.GameMode.Survival;
		// Camera speed 10 turns z distance into time: 20 units apart means 2 s apart.
		Program.Make( "camera", 0, 0, 0, null ).AddComponent<camera_movement>().speed = 10;
		GameObject survival = Program.Make( "survival", 0, 0, 0, null );
		survival.AddComponent<GameplaySurvival>();
		// Templates are placed at z 0, 20, 40 in argument order, all as children of the survival
		// object.
		attack_spline[] attacks = _names.Select( ( name, i ) => Program.MakeAttack( name, 20 * i, survival ) ).ToArray();
		foreach ( attack_spline attack in attacks )
			attack.attacker_count = 1;
		return attacks;
	}

	//----------------------------------------------------------------------------
	// What each attacker reported when it appeared, in order.
	string[] Attackers( string _pattern )
	{
		// Returns group 1 of each match, so the pattern must hold exactly one capture group.
		return Regex.Matches( m_out.ToString(), "attacker of " + _pattern ).Select( match => match.Groups[ 1 ].Value ).ToArray();
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_program_s_survival_mode_sends_its_first_attack_3_seconds_in_at_the_camera()
	{
		globals.s_game_mode = globals.GameMode.Survival;
		Program.BuildScene();
		// Nothing appears during the first 12 frames (3 s). The 13th frame brings one attacker at
		// z 15 with a laser and one shot.
		Run( 12 );
		Assert.Empty( Attackers( "(.*)" ) );
		Run( 1 );
		Assert.Single( Attackers( @"\S+ (at z 15.0 with laser\(Clone\), shots 1)" ) );
		Assert.NotNull( GameplaySurvival.s_instance );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void survival_switches_itself_off_in_another_mode_or_without_templates()
	{
		Program.BuildScene();
		Run( 20 );
		Engine.NewScene();
		Survival();
		Run( 20 );
		// A normal-mode scene and a survival scene with no templates both leave no instance and no
		// attackers.
		Assert.Null( GameplaySurvival.s_instance );
		Assert.Empty( Attackers( "(.*)" ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void templates_sort_by_name_and_a_group_runs_from_its_first_member_then_chains_by_distance()
	{
		attack_spline[] attacks = Survival( "wing_#2", "wing_#1", "off" );
		attacks[ 0 ].transform.position = new Vector3( 0, 0, 20 );
		attacks[ 1 ].transform.position = new Vector3( 0, 0, 0 );
		attacks[ 1 ].survival_delay_cnt = 1;
		attacks[ 2 ].gameObject.active = false;
		Program.Make( "plain", 0, 0, 0, attacks[ 0 ].transform.parent.gameObject );
		foreach ( attack_spline attack in attacks )
			attack.shot_delay = 20;
		Run( 21 );
		// wing_#1 sorts first and starts the group at 3.3 s despite its delay count. wing_#2
		// follows 2 s later, its 20 units of z at camera speed 10. The inactive template and the
		// plain child are never used.
		Assert.Equal( new string[] { "3.3s  attacker of wing_#1", "5.3s  attacker of wing_#2" }, Regex.Matches( m_out.ToString(), @"\S+  attacker of \S+" ).Select( match => match.Value ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void a_group_does_not_chain_to_a_member_still_counted_as_used()
	{
		attack_spline[] attacks = Survival( "wing_#1", "wing_#2" );
		attacks[ 1 ].survival_delay_cnt = 1;
		foreach ( attack_spline attack in attacks )
			attack.shot_delay = 20;
		Run( 40 );
		// wing_#2's delay count marks it as used, so the group stops after wing_#1, and ten
		// seconds show only wing_#1.
		Assert.Equal( new string[] { "wing_#1" }, Attackers( @"(\S+)" ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void each_template_is_used_once_before_repeats_and_a_delay_count_holds_one_back()
	{
		attack_spline[] attacks = Survival( "a", "b", "c", "d" );
		// Delay count 2 keeps b out of the first six attacks. a, c and d each run once before any
		// repeat, and no template runs twice in a row.
		attacks[ 1 ].survival_delay_cnt = 2;
		Run( 80 );
		string[] order = Attackers( @"(\S+)" );
		Assert.True( order.Length > 6 );
		Assert.Equal( 3, order.Take( 3 ).Distinct().Count() );
		Assert.DoesNotContain( "b", order.Take( 6 ) );
		Assert.Contains( "b", order );
		Assert.All( order.Skip( 1 ).Zip( order ), pair => Assert.NotEqual( pair.First, pair.Second ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_difficulty_starts_the_waves_further_up_with_more_attackers_and_shots()
	{
		globals.s_difficulty = 5;
		foreach ( attack_spline attack in Survival( "a", "b", "c", "d", "e" ) )
			attack.attacker_count = 9;
		Run( 20 );
		// Difficulty 5 gives four attackers at z 30 with two shots each within five seconds.
		Assert.Equal( 4, Attackers( @"\S+ at z 30.0 with laser\(Clone\), shots (2)" ).Length );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void nothing_happens_while_paused()
	{
		Survival( "a" );
		player_controller.s_paused = true;
		Run( 20 );
		player_controller.s_paused = false;
		// Paused frames do not count toward the 3 s start: after unpausing, it still takes 13
		// frames.
		Run( 12 );
		Assert.Empty( Attackers( "(.*)" ) );
		Run( 1 );
		Assert.Single( Attackers( "(.*)" ) );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void only_the_current_attack_s_end_brings_the_next_one_on_the_next_frame()
	{
		attack_spline[] attacks = Survival( "a", "b" );
		foreach ( attack_spline attack in attacks )
			attack.shot_delay = 20;
		Run( 13 );
		attack_spline current = attacks.First( attack => attack.gameObject.name == Attackers( @"(\S+)" )[ 0 ] );
		// Ending an attack other than the running one brings nothing. Ending the running one
		// brings the next attacker within two frames.
		GameplaySurvival.s_instance.AllAttackersDestroyed( attacks.First( attack => attack != current ) );
		Run( 2 );
		Assert.Single( Attackers( @"(\S+)" ) );
		GameplaySurvival.s_instance.AllAttackersDestroyed( current );
		Run( 2 );
		Assert.Equal( 2, Attackers( @"(\S+)" ).Length );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void an_attack_spawns_one_attacker_a_spawn_delay_with_the_next_weapon_and_ends_when_they_leave()
	{
		attack_spline attack = Survival( "a" )[ 0 ];
		attack.spawn_delay = 2;
		attack.attacker_count = 5;
		Run( 48 );
		// Five attackers, one every 2 s, take their weapons in the order laser, laser, rockets,
		// rockets, laser.
		Assert.Equal( new string[] { "laser", "laser", "rockets", "rockets", "laser" }, Attackers( @"a at z \S+ with (\S+)\(Clone\)" ) );
		Assert.Contains( "5.3s  attacker of a at z 30.0 with laser", m_out.ToString() );
		Assert.Contains( "7.5s  attacker of a at z 72.5 with rockets", m_out.ToString() );
		Assert.Equal( 5, attack.GetTotalAttackTime() );
	}
}
