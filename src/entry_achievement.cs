using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One achievement reached in the match, as the result screen lists it.
/// </summary>
public class entry_achievement : MonoBehaviour {
	public Text name_text;
	public Text description_text;
	public Text reward_text;

	public void set_info(flexi_achievement p_achieve) {
		name_text.text = p_achieve.show_name;
		description_text.text = p_achieve.description;
		reward_text.text = p_achieve.reward_gem.ToString();
	}
}
