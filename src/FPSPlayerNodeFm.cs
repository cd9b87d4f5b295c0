using UnityEngine;

/// <summary>
/// One player of the match as the scoreboard and the result screen count it.
/// </summary>
public class FPSPlayerNodeFm {
	public string playerName;
	public NetworkPlayer networkPlayer;
	public int kills;
	public int deaths;
	public int score;
	public int gate_score;
	public float finish_time;
	public GameObject player_score_line_obj;
}
