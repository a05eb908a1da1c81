/*
 * Runs one wave as a coroutine. SetAttackerCount and SetNextSurvivalWeapon pick the wave's size
 * and weapon, then SpawnAll clones attacker_template that many times, spawn_delay apart, each with
 * an activated clone of the chosen weapon. Once every clone is gone it calls
 * GameplaySurvival.s_instance.AllAttackersDestroyed. SetNextSurvivalWeapon must run before the
 * first SpawnAll, because the index starts at -1.
 */
using UnityEngine;
using System.Collections;

// One survival attack template: its attackers appear at its position, one every spawn_delay, each
// with a clone of the current weapon, and leave after shoots_cnt shots of shot_delay.
[System.Serializable]
public class attack_spline : MonoBehaviour
{
	public	 GameObject attacker_template;
	public	 GameObject[] survival_weapons;
	public	 int attacker_count = 5;
	public	 int shoots_cnt = 1;
	public	 int survival_delay_cnt;
	public	 float spawn_delay = 0.5f;
	public	 float shot_delay = 1.0f;

	private	 int m_attacker_count;

	private	 int m_weapon_ix = -1;

	//----------------------------------------------------------------------------
	public virtual void SetAttackerCount( float _count )
	{
		// Truncates toward zero, so 4.9 gives 4.
		m_attacker_count = (int)_count;
	}

	//----------------------------------------------------------------------------
	public virtual void SetNextSurvivalWeapon()
	{
		// With two weapons the index goes -1, 0, 1, 0; an empty array throws
		// DivideByZeroException.
		m_weapon_ix = ( m_weapon_ix + 1 ) % survival_weapons.Length;
	}

	//----------------------------------------------------------------------------
	public virtual float GetTotalAttackTime()
	{
		// With 3 clones, spawn_delay 0.5 and one shot of 1.0, this gives 3 * 0.5 + 1 * 1.0 = 2.5
		// seconds.
		return m_attacker_count * spawn_delay + shoots_cnt * shot_delay;
	}

	//----------------------------------------------------------------------------
	public virtual IEnumerator SpawnAll()
	{
		GameObject[] attackers = new GameObject[ m_attacker_count ];
		for ( int i = 0; i < attackers.Length; ++i )
		{
			attackers[ i ] = (GameObject)Instantiate( attacker_template );
			attackers[ i ].transform.position = transform.position;
			GameObject weapon = (GameObject)Instantiate( survival_weapons[ m_weapon_ix ] );
			weapon.transform.parent = attackers[ i ].transform;
			weapon.active = true;
			attackers[ i ].active = true;
			Destroy( attackers[ i ], shoots_cnt * shot_delay );
			yield return new WaitForSeconds( spawn_delay );
		}
		// Waits one frame at a time while a clone is alive; a count of zero reports at once.
		foreach ( GameObject attacker in attackers )
			while ( attacker )
				yield return null;
		GameplaySurvival.s_instance.AllAttackersDestroyed( this );
	}
}
