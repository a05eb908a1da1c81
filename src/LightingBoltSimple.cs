/*
 * Renders a bolt as one particle stretched from this object to target. Each LateUpdate rebuilds it
 * from the current positions and sets the renderer's length scale to the distance. When
 * destroyable_ptr is set, a raycast toward the target runs whenever a timer reaches zero, and a
 * hit on the player layer sends OnPlayerTriggerEnter to it. PrepareBoltMovement and
 * StartBoltMovement slide the bolt's origin from target forward over movement_time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LightingBoltSimple : MonoBehaviour
{
	public	 Transform target;
	public	 destroyable destroyable_ptr;
	public	 float damage_delay = 1.0f;
	public	 bool target_player_height;
	public	 float movement_time;
	public	 float movement_dist;
	private	 ParticleRenderer m_particle_renderer;
	private	 Particle[] m_particles;
	private	 Transform m_transform;
	private	 ParticleEmitter m_particle_emitter;
	private	 float m_inv_particle_size = 1.0f;
	private	 float m_damage_timer;

	private	 static Ray s_bullet_ray;
	private	 static RaycastHit s_raycast_hit;

	//-------------------------------------------------------------------
	public virtual void Awake()
	{
		m_transform = transform;
		m_particle_emitter = particleEmitter;
		m_particle_renderer = gameObject.GetComponent("ParticleRenderer") as ParticleRenderer;
		// Zero maxSize falls back to 1, avoiding a divide by zero. With maxSize 2, a 10-unit
		// distance gives lengthScale 5.
		m_inv_particle_size = m_particle_emitter.maxSize==0 ? 1 : (1.0f / m_particle_emitter.maxSize);
    }

	//-------------------------------------------------------------------
	public virtual void Start()
	{
		// LateUpdate does nothing until this particle array is cached.
		m_particle_emitter.Emit (1);
		m_particles = m_particle_emitter.particles;
		m_damage_timer = damage_delay;
    }

	//-------------------------------------------------------------------
	public virtual void OnEnable()
	{
		if ( m_transform )
		{
			// On re-enable, restarts the damage delay and places the particles at once instead of
			// waiting for the next LateUpdate.
			m_damage_timer = damage_delay;
			LateUpdate();
		}
    }
	
	//-------------------------------------------------------------------
	public virtual void LateUpdate()
	{
		if ( !target || m_particles == null )
			return ;
		Vector3 position = m_transform.position;
		if ( target_player_height )
		{
			// Moves the target's transform itself to the player's height.
			float height = player_controller.s_player_height;
			Vector3 target_position = target.position;
			target_position.y = height;
			target.position = target_position;
		}
		Vector3 dir = ( position - target.position ).normalized;
		for ( int i = 0; i < (m_particles).Length; ++i)
		{
			m_particles[ i ].position = position;
			// The tiny velocity gives the particle a direction to stretch along, pointing away
			// from the target.
			m_particles[ i ].velocity = dir * 0.01f;
			// Energy cycles 0..1 twice per second.
			m_particles[ i ].energy = Mathf.Repeat( 2.0f * Time.time, 1.0f );
		}
		m_particle_emitter.particles = m_particles;
		float target_distance = (position - target.position).magnitude;
		m_particle_renderer.lengthScale = target_distance * m_inv_particle_size;
		
		if ( destroyable_ptr )
		{
			// The timer holds at 0 and the ray is cast every frame until it hits, then the delay
			// restarts.
			m_damage_timer = Mathf.Max( 0, m_damage_timer - Time.deltaTime );
			if ( m_damage_timer == 0 )
			{
				s_bullet_ray.origin = position;
				// Points from the bolt toward the target, limited to the distance between them.
				s_bullet_ray.direction = -dir;
				bool result = Physics.Raycast( s_bullet_ray, out s_raycast_hit, target_distance, bullet.s_player_layer_mask );
				if ( result )
				{
					m_damage_timer = damage_delay;
					destroyable_ptr.SendMessage( "OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	//-------------------------------------------------------------------
	public virtual void PrepareBoltMovement()
	{
		if ( !target || movement_time == 0 )
			return ;
		// Places the bolt at the target, the start of the movement.
		m_transform.position = target.position;
	}

	//-------------------------------------------------------------------
	public virtual IEnumerator StartBoltMovement()
	{
		// Zero movement_time does nothing, which also avoids dividing by it.
		if ( !target || movement_time == 0 )
			yield break;
		float movement_timer_w = movement_time;
		float inv_movement_time = 1.0f / movement_time;
		while ( movement_timer_w > 0 )
		{
			movement_timer_w -= Time.deltaTime;
			// Progress is 1 minus remaining over total. With movement_time 2, after 0.5 s the bolt
			// is a quarter of movement_dist along target.forward.
			m_transform.position = target.position + target.forward*movement_dist*(1.0f - movement_timer_w * inv_movement_time );
			yield return null;
		}
	}

	//-------------------------------------------------------------------
    public virtual void Main ()
    {
        return;
    }
}
