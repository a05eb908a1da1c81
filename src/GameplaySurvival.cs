/*
 * Runs Survival mode by cycling through attack templates kept as child attack_spline objects.
 * Start gathers active children, sorts them by name and links templates whose names end in "_#n"
 * into groups that play in sequence. Update counts down a timer, picks a template that is not on
 * cooldown and is not the previous one, then spawns it at the camera's z. Shots, attacker count
 * and the gap between attacks all scale with a growing wave count. AllAttackersDestroyed ends the
 * wait early when the current attack is wiped out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SurvivalAttackInfo
{
	public  attack_spline attack_template;

	/// <summary>
	/// Cooldown counter. It starts at the template's survival_delay_cnt and goes up by one on each
	/// spawn. A random pick accepts the template only at 0, and all counters drop by one when none
	/// is at 0.
	/// </summary>
	public  int used_cnt;

	/// <summary>
	/// When set, the next template in sorted order is spawned after next_attack_delay seconds as
	/// part of the same group.
	/// </summary>
	public  bool use_next_attack;

	public  float next_attack_delay;

	/// <summary>
	/// Index of the group's first template for the second and later members; -1 otherwise.
	/// </summary>
	public  int group_attack_start_ix;

	public SurvivalAttackInfo()
	{
		group_attack_start_ix=-1;
	}
}

[System.Serializable]
public class SurvivalAttackNameComparer : IComparer
{
	public virtual int Compare( object infoA, object infoB )
	{
		// Sorting by GameObject name puts "_#1", "_#2", ... of a group at consecutive indices,
		// which the linking loop in Start depends on.
		return (infoA as SurvivalAttackInfo).attack_template.gameObject.name.CompareTo( (infoB as SurvivalAttackInfo).attack_template.gameObject.name );
	}
}

[System.Serializable]
public class GameplaySurvival : MonoBehaviour
{
	private	 int m_waves_cnt;

	public static  GameplaySurvival s_instance;

	private	 SurvivalAttackInfo[] m_attack_templates;

	private	 float m_next_attack_time=3;

	private	 attack_spline m_attack;

	private	 SurvivalAttackInfo m_attack_info;

	private	 int m_last_attack_ix=-1;

	public virtual void OnLevelWasLoaded( int level )
	{
		s_instance = null;
	}

	//-------------------------------------------------------------------
	public virtual void Start()
	{
		// Outside Survival mode the object is disabled so Update never runs.
		if ( globals.s_game_mode != globals.GameMode.Survival )
		{
			s_instance = null;
			gameObject.active=(false);
		}
		else
		{
			s_instance = this;
			SurvivalAttackInfo attack_info = null;
			ArrayList attacks_container = new ArrayList();
			foreach (Transform tr in this.transform )
				if ( tr.gameObject.active &&
					tr.GetComponent( typeof( attack_spline ) ) != null )
				{
					attack_info = new SurvivalAttackInfo();
					attack_info.attack_template = (attack_spline)(tr.GetComponent( typeof( attack_spline ) ));
					attacks_container.Add( attack_info );
				}
			if ( attacks_container.Count != 0 )
			{
				attacks_container.Sort( new SurvivalAttackNameComparer() );
				m_attack_templates = (SurvivalAttackInfo[])(new UnityScript.Lang.Array( attacks_container ).ToBuiltin( typeof( SurvivalAttackInfo ) ));
			}
			else
			{
				// With no templates the object is disabled, so Update never indexes an empty
				// array.
				attacks_container = null;
				s_instance = null;
				gameObject.active=(false);
				return ;
			}
			attack_spline attack = null;
			for ( int i = 0; i < (m_attack_templates).Length; ++i )
			{
				attack = m_attack_templates[ i ].attack_template;
				m_attack_templates[ i ].used_cnt = attack.survival_delay_cnt;
				int text_value_ix = ( attack ).gameObject.name.IndexOf( "_#" );
				// Index 0 is skipped because it has no earlier template to link from.
				if ( text_value_ix != -1 && i != 0 )
				{
					int group_ix = UnityScript.Lang.UnityBuiltins.parseInt( attack.gameObject.name.Substring( text_value_ix + 2 ) );
					if ( group_ix>1 )
					{
						m_attack_templates[ i-1 ].use_next_attack = true;
						// Delay is the z gap divided by camera speed, at least 0. For example, z
						// 100 and 160 at speed 20 gives 3 s.
						m_attack_templates[ i-1 ].next_attack_delay = Mathf.Max(0, (
							attack.transform.position.z - m_attack_templates[ i-1 ].attack_template.transform.position.z ) / camera_movement.s_speed);
						// Members at indices 4, 5, 6 named "_#1".."_#3" get start index 4: for i =
						// 6 with group 3, 6 - 3 + 1 = 4.
						m_attack_templates[ i ].group_attack_start_ix = i - group_ix+1;
					}
				}
			}
			// Wave count starts from difficulty. For example, difficulty 1.5 with 10 templates
			// gives (int)6.0 = 6.
			m_waves_cnt = (int)(globals.s_difficulty * 0.4f * (m_attack_templates).Length);
		}
	}

	//-------------------------------------------------------------------
	public virtual void Update()
	{
		if ( player_controller.s_paused )
			return ;
		m_next_attack_time -= Time.deltaTime;
		if ( m_next_attack_time <= 0 )
		{
			if ( m_attack_info == null )
			{
				// One re-roll is allowed if the pick is cooling down, repeats the last attack, or
				// is the start of the last attack's group.
				int rnd_ix = Random.Range( 0, (m_attack_templates).Length );
				if(( m_attack_templates[ rnd_ix ].used_cnt != 0 ||
					rnd_ix == m_last_attack_ix  ||
					( m_last_attack_ix != -1 &&
					m_attack_templates[ m_last_attack_ix ].group_attack_start_ix == rnd_ix ) ))
					rnd_ix = Random.Range( 0, (m_attack_templates).Length );
				if ( m_attack_templates[ rnd_ix ].used_cnt != 0 ||
					rnd_ix == m_last_attack_ix ||
					( m_last_attack_ix != -1 &&
					m_attack_templates[ m_last_attack_ix ].group_attack_start_ix == rnd_ix ) )
				{
					// If still rejected, takes the first idle template by index.
					int i = 0;
					for (; i < (m_attack_templates).Length; ++i )
						if ( m_attack_templates[ i ].used_cnt == 0 )
						{
							rnd_ix = i;
							break;
						}
					if ( i == (m_attack_templates).Length )
					{
						// If none is idle, every cooldown drops by one, and the first index that
						// is neither the last attack nor its group start is chosen. If none
						// qualifies, the rejected roll stands.
						for ( i = 0; i < (m_attack_templates).Length; ++i )
							m_attack_templates[ i ].used_cnt = Mathf.Max( 0, m_attack_templates[ i ].used_cnt - 1 );
						for ( i = 0; i < (m_attack_templates).Length; ++i )
							if ( i != m_last_attack_ix )
							if ( m_last_attack_ix == -1 ||
								m_attack_templates[ m_last_attack_ix ].group_attack_start_ix != i )
							{
								rnd_ix = i;
								break;
							}
					}
				}
				// Picking a later group member redirects to the group's start, so groups always
				// play from their first member.
				if ( m_attack_templates[ rnd_ix ].group_attack_start_ix != -1 )
					rnd_ix = m_attack_templates[ rnd_ix ].group_attack_start_ix;
				m_attack_info = m_attack_templates[ rnd_ix ];
				m_last_attack_ix = rnd_ix;
			}
			m_attack_info.used_cnt++;
			m_attack = m_attack_info.attack_template;
			Vector3 attack_position = m_attack.transform.position;
			// Only z is moved, to the camera's z, keeping the template's x and y.
			attack_position.z = camera_movement.s_camera_pos.z;
			m_attack.transform.position = attack_position;
			// Shots are truncated. For example, 15 waves give 1 + 1.5 = 2.5, so 2 shots. The
			// attacker count is capped by the template's own count, and 8 waves allow 4.
			m_attack.shoots_cnt = (int)(1.0f + m_waves_cnt * 0.1f);
			m_attack.SetNextSurvivalWeapon ();
			m_attack.SetAttackerCount (Mathf.Min (m_attack.attacker_count,  2.0f + m_waves_cnt * 0.25f));
			m_attack.StartCoroutine_Auto( m_attack.SpawnAll() );
			++m_waves_cnt;
			// Chains to the next member only if it is idle. Keeping m_attack_info set makes the
			// next timeout spawn that member without a random pick.
			if ( m_attack_info.use_next_attack && m_attack_templates[ m_last_attack_ix + 1 ].used_cnt == 0 )
			{
				m_next_attack_time = m_attack_info.next_attack_delay;
				++m_last_attack_ix;
				m_attack_info = m_attack_templates[ m_last_attack_ix ];
			}
			else
			{
				// For example, a total attack time of 10 s at 12 waves gives 10 - 3 = 7 s. The gap
				// never drops below 2 s.
				m_next_attack_time = Mathf.Max( 2.0f, m_attack.GetTotalAttackTime() - Mathf.Min( 6.0f, m_waves_cnt * 0.25f ) );
				m_attack_info = null;
			}
		}
	}

	//-------------------------------------------------------------------
	public virtual void AllAttackersDestroyed( attack_spline _attack )
	{
		if ( m_attack == _attack )
		{
			// A zero timer makes the next Update spawn immediately.
			m_next_attack_time = 0;
			m_attack = null;
		}
	}

	//-------------------------------------------------------------------
    public virtual void Main ()
    {
        return;
    }
}
