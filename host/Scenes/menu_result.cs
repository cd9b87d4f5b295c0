// The result scene "menu_result": hf_result_controller with its labels, buttons and content panels, the NGUI
// score_line template and the uGUI entry templates (overview, weapon, achievement) with their Text/Image children.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	[Scene("menu_result")]
	static void MenuResult()
	{
		// ---- templates (inactive before their scripts are added, so no Awake runs on them) ----
		var line = new GameObject("score_line");
		line.SetActive(false);
		var score_line = line.AddComponent<score_line>();
		score_line.name_obj = ResultLabel(line, "name");
		score_line.kills_obj = ResultLabel(line, "kills");
		score_line.deaths_obj = ResultLabel(line, "deaths");
		score_line.score_obj = ResultLabel(line, "score");
		score_line.rank_label_obj = ResultLabel(line, "rank");
		score_line.ran_mark_obj = ResultChild(line, "ran_mark");

		// Place 0 is the header row: it keeps these column titles.
		var overview = new GameObject("entry_overview");
		overview.SetActive(false);
		var entry_overview = overview.AddComponent<entry_result_overview>();
		entry_overview.place_text = ResultText(overview, "place", "#");
		entry_overview.name_text = ResultText(overview, "name", "NAME");
		entry_overview.kills_text = ResultText(overview, "kills", "KILLS");
		entry_overview.deaths_text = ResultText(overview, "deaths", "DEATHS");
		entry_overview.score_text = ResultText(overview, "score", "SCORE");

		var weapon = new GameObject("entry_weapon");
		weapon.SetActive(false);
		var entry_weapon = weapon.AddComponent<entry_weapons>();
		entry_weapon.icon_image = ResultChild(weapon, "icon").AddComponent<Image>();
		entry_weapon.name_text = ResultText(weapon, "name", "");
		entry_weapon.kills_text = ResultText(weapon, "kills", "");

		var achievement = new GameObject("entry_achievement");
		achievement.SetActive(false);
		var entry_achieve = achievement.AddComponent<entry_achievement>();
		entry_achieve.name_text = ResultText(achievement, "name", "");
		entry_achieve.description_text = ResultText(achievement, "description", "");
		entry_achieve.reward_text = ResultText(achievement, "reward", "");

		// ---- the screen ----
		var canvas = new GameObject("Canvas");
		var result = new GameObject("result_controller").AddComponent<hf_result_controller>();
		result.label_mission_obj = ResultText(canvas, "label_mission", "").gameObject;
		result.gold_icon_obj = ResultChild(canvas, "gold_icon");
		result.got_gems_label = ResultText(canvas, "got_gems_label", "").gameObject;
		result.total_gems_label = ResultText(canvas, "total_gems_label", "").gameObject;
		result.score_grid_obj = ResultChild(canvas, "score_grid");
		result.retry_button_obj = ResultChild(canvas, "retry_button");
		result.next_game_label = ResultChild(canvas, "next_game_label");
		result.next_count_label = ResultChild(canvas, "next_count_label");
		result.contents_overview = ResultChild(canvas, "contents_overview");
		result.contents_weapons = ResultChild(canvas, "contents_weapons");
		result.contents_achivements = ResultChild(canvas, "contents_achivements");
		result.score_line_prefab = line;
		result.entry_overview_prefab = overview;
		result.entry_weapon_prefab = weapon;
		result.entry_achivement_prefab = achievement;
	}

	static GameObject ResultChild(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static GameObject ResultLabel(GameObject parent, string name)
	{
		GameObject child = ResultChild(parent, name);
		child.AddComponent<UILabel>();
		return child;
	}

	static Text ResultText(GameObject parent, string name, string text)
	{
		Text t = ResultChild(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}
}
