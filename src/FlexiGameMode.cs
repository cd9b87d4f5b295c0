/// <summary>
/// The game mode of the stage being played and its zombie waves: wave n lets
/// n * ZOMBIES_PER_WAVE zombies spawn; the next one waits for its ready time.
/// </summary>
public class FlexiGameMode {

	const int ZOMBIES_PER_WAVE = 5;

	static int wave_num;
	static int spawned_zombie_num;

	public static void SetGemeMode(int p_mode, GameStage p_stage) {
		p_stage.game_mode = p_mode;
		FmStatSharp.current_game_stage = p_stage;
	}

	public static void init_wave() {
		wave_num = 1;
		spawned_zombie_num = 0;
	}

	public static void increase_spawn_zombie() {
		spawned_zombie_num++;
	}

	// True once the count passes the wave's size: the zombie just counted is not spawned.
	public static bool is_next_wave() {
		return spawned_zombie_num > wave_num * ZOMBIES_PER_WAVE;
	}

	public static void next_wave() {
		wave_num++;
		spawned_zombie_num = 0;
	}
}
