/*
 * Drives the scene built by Program through quarter-second frames of scripted input and checks the
 * joystick, the player's movement and the lightning bolt. A touch is given as "touch:x,y" in
 * screen pixels: the first touch sets the joystick's centre, later touches are read against it,
 * and a frame without a touch releases the stick. The expected values are exact, so a change to
 * knob scaling, dead-zone maths or the bolt's step size shows up here.
 */
using UnityEngine;
using Xunit;

public class controls_tests : scene_test
{
	//----------------------------------------------------------------------------
	[Fact]
	public void the_program_s_joystick_recentres_on_the_first_touch_and_moves_the_player()
	{
		Program.BuildScene();
		Frame();
		player_controller player = player_controller.s_player;
		// The first touch becomes the centre, so the stick reads zero.
		Frame( "touch:500,400" );
		Assert.Equal( 0, player.joystick.position.x );
		// At a screen height of 768, 48 pixels to the right gives x 0.5, and in that one frame the
		// player moves 0.625.
		Frame( "touch:548,400" );
		Assert.Equal( 0.5f, player.joystick.position.x );
		Assert.Equal( 0.625f, player.transform.position.x );
		// With no touch the stick returns to zero and the player stays where it was.
		Frame();
		Assert.Equal( 0, player.joystick.position.x );
		Assert.Equal( 0.625f, player.transform.position.x );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_knob_scales_to_the_screen_and_is_clamped_then_dead_zoned_and_normalized()
	{
		Screen.height = 512;
		Program.BuildScene();
		Frame( "touch:500,400" );
		Joystick_2 joystick = player_controller.s_player.joystick;
		void At( float _x, float _y ) { Assert.Equal( _x, joystick.position.x, 0.001f ); Assert.Equal( _y, joystick.position.y, 0.001f ); }
		// At height 512 the reach shrinks in step: 32 pixels now gives the same 0.5 that 48 gave
		// at 768.
		Frame( "touch:532,400" );
		Assert.Equal( 0.5f, joystick.position.x );
		Frame( "touch:800,800" );
		// An offset of 300,400 is past the reach, so it is clamped to unit length, giving 0.6,0.8.
		At( 0.6f, 0.8f );
		joystick.deadZone = new Vector2( 0.7f, 0.5f );
		Frame( "touch:800,800" );
		// x 0.6 lies inside the 0.7 dead zone and becomes 0; y 0.8 is past 0.5 and is rescaled to
		// (0.8 - 0.5) / (1 - 0.5) = 0.6.
		At( 0, 0.6f );
		joystick.normalize = false;
		Frame( "touch:800,800" );
		// Without normalizing, a value past the dead zone is kept as it is, so y stays 0.8.
		At( 0, 0.8f );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_program_s_bolt_stretches_to_its_target_and_sweeps_along_the_target_s_forward()
	{
		LightingBoltSimple bolt = Program.BuildScene();
		Frame();
		ParticleRenderer renderer = (ParticleRenderer)bolt.GetComponent( typeof( ParticleRenderer ) );
		Assert.Equal( 6, renderer.lengthScale );
		// After preparation the bolt sits at x -6.
		bolt.PrepareBoltMovement();
		Assert.Equal( -6, bolt.transform.position.x );
		bolt.StartCoroutine( bolt.StartBoltMovement() );
		// The coroutine's first step runs at once and moves the bolt 1.5 units, to -4.5. Seven
		// more frames of 1.5 take it to 6.
		Assert.Equal( -4.5f, bolt.transform.position.x );
		Run( 7 );
		Assert.Equal( 6, bolt.transform.position.x );
		Assert.Equal( 6, renderer.lengthScale );
	}

	//----------------------------------------------------------------------------
	[Fact]
	public void the_bolt_hurts_the_player_each_damage_delay_only_when_its_ray_reaches_the_player_s_layer()
	{
		LightingBoltSimple bolt = Program.BuildScene();
		// Three frames, 0.75 s, pass without damage. The fourth frame brings the first 10-point
		// hit.
		Run( 3 );
		player_controller player = player_controller.s_player;
		Assert.Equal( 100, player.health );
		Frame();
		Assert.Equal( 90, player.health );
		Run( 3 );
		// On layer 9 the bolt's ray no longer reaches the player, so four frames pass with no
		// damage.
		player.gameObject.layer = 9;
		Run( 4 );
		Assert.Equal( 90, player.health );
		player.gameObject.layer = 8;
		// Back on layer 8, the next frame hurts the player again.
		Frame();
		Assert.Equal( 80, player.health );
		// The bolt's target follows the player's position.
		player.transform.position = new Vector3( 0, 0.5f, 10 );
		Frame();
		Assert.Equal( 0.5f, bolt.target.position.y );
	}
}
