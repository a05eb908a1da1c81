using UnityEngine;

[System.Serializable]
public class bullet : MonoBehaviour
{
	// The mask of the player's layer, set by player_controller.
	public static  int s_player_layer_mask;
}
