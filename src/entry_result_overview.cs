using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's line in the result screen's overview: place, name, kills, deaths and score.
/// </summary>
public class entry_result_overview : MonoBehaviour {
	public Text place_text;
	public Text name_text;
	public Text kills_text;
	public Text deaths_text;
	public Text score_text;

	// Place 0 with no player is the header row: it keeps the prefab's column titles.
	public void set_info(int p_place, FPSPlayerNodeFm p_entry) {
		if (p_entry == null) return;
		place_text.text = p_place.ToString();
		name_text.text = p_entry.playerName;
		kills_text.text = p_entry.kills.ToString();
		deaths_text.text = p_entry.deaths.ToString();
		score_text.text = p_entry.score.ToString();
	}
}
