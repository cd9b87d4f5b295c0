/// <summary>
/// One stage: its game mode (1 survive the round, 3 and 5 team modes, 4 multiplayer, 8 boss),
/// wave mode, reward for the first clear and the enemy presets that the match draws from.
/// </summary>
public class GameStage
{
	public string name;
	public int game_mode;
	public int wave_mode;
	public int boss_level;
	public int reward;
	public int[][] zombie_preset;
	// Seconds between two spawns.
	public float z_interval;
	// Game levels spent on each preset before the next one is used.
	public float z_preset_interval;
}
