/*
 * Moves the player in x and y from its joystick on each unpaused frame, and publishes itself, its
 * height and its layer mask through statics that other scripts read.
 */
using UnityEngine;

[System.Serializable]
public class player_controller : MonoBehaviour
{
	public	 Joystick_2 joystick;
	public	 float move_speed = 5.0f;
	public	 float health = 100.0f;

	public static  bool s_paused;

	public static  float s_player_height;

	public static  player_controller s_player;

	//----------------------------------------------------------------------------
	public virtual void Awake()
	{
		// Set in Awake, so s_player exists before any Start reads it.
		s_player = this;
		bullet.s_player_layer_mask = 1 << gameObject.layer;
		s_player_height = transform.position.y;
	}

	//----------------------------------------------------------------------------
	public virtual void Start()
	{
		joystick.InitJoystick();
	}

	//----------------------------------------------------------------------------
	public virtual void Update()
	{
		if ( s_paused )
			return ;
		joystick.UpdateInternal();
		Vector3 position = transform.position;
		// With joystick x 1, move_speed 5 and a 0.1 s frame, x grows by 0.5.
		position.x += joystick.position.x * move_speed * Time.deltaTime;
		position.y += joystick.position.y * move_speed * Time.deltaTime;
		transform.position = position;
		s_player_height = position.y;
	}
}
