using UnityEngine;

// An enemy; its lightning bolt sends it OnPlayerTriggerEnter when the bolt hits the player.
[System.Serializable]
public class destroyable : MonoBehaviour
{
	public	 float damage = 10.0f;

	//----------------------------------------------------------------------------
	public virtual void OnPlayerTriggerEnter()
	{
		player_controller.s_player.health -= damage;
	}
}
