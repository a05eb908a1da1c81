using UnityEngine;

// Settings of the game as a whole, set at start.
[System.Serializable]
public class globals
{
	public enum GameMode { Normal, Survival }

	public static  GameMode s_game_mode = GameMode.Normal;

	// A device with keys: the menus are driven by arrows and the accept key.
	public static  bool s_sony_xperia;

	public static  bool s_chinese_version;

	public static  int s_difficulty;
}
