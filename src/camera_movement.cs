using UnityEngine;

// The camera moving forward along z.
[System.Serializable]
public class camera_movement : MonoBehaviour
{
	public	 float speed = 10.0f;

	public static  float s_speed;

	public static  Vector3 s_camera_pos;

	//----------------------------------------------------------------------------
	// Awake runs before any Start, so s_speed is set before GameplaySurvival reads it.
	public virtual void Awake()
	{
		s_speed = speed;
		s_camera_pos = transform.position;
	}

	//----------------------------------------------------------------------------
	public virtual void Update()
	{
		if ( player_controller.s_paused )
			return ;
		Vector3 position = transform.position;
		position.z += s_speed * Time.deltaTime;
		transform.position = position;
		s_camera_pos = position;
	}
}
