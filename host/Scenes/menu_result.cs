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
        var scoreLine = line.AddComponent<score_line>();
        scoreLine.name_obj = Label("name", line);
        scoreLine.kills_obj = Label("kills", line);
        scoreLine.deaths_obj = Label("deaths", line);
        scoreLine.score_obj = Label("score", line);
        scoreLine.rank_label_obj = Label("rank", line);
        scoreLine.ran_mark_obj = Child("ran_mark", line);

        // Place 0 is the header row: it keeps these column titles.
        var overview = new GameObject("entry_overview");
        overview.SetActive(false);
        var overviewEntry = overview.AddComponent<entry_result_overview>();
        overviewEntry.place_text = ResultText("place", overview, "#");
        overviewEntry.name_text = ResultText("name", overview, "NAME");
        overviewEntry.kills_text = ResultText("kills", overview, "KILLS");
        overviewEntry.deaths_text = ResultText("deaths", overview, "DEATHS");
        overviewEntry.score_text = ResultText("score", overview, "SCORE");

        var weapon = new GameObject("entry_weapon");
        weapon.SetActive(false);
        var weaponEntry = weapon.AddComponent<entry_weapons>();
        weaponEntry.icon_image = Child("icon", weapon).AddComponent<Image>();
        weaponEntry.name_text = ResultText("name", weapon, "");
        weaponEntry.kills_text = ResultText("kills", weapon, "");

        var achievement = new GameObject("entry_achievement");
        achievement.SetActive(false);
        var achievementEntry = achievement.AddComponent<entry_achievement>();
        achievementEntry.name_text = ResultText("name", achievement, "");
        achievementEntry.description_text = ResultText("description", achievement, "");
        achievementEntry.reward_text = ResultText("reward", achievement, "");

        // ---- the screen ----
        var canvas = new GameObject("Canvas");
        var result = new GameObject("result_controller").AddComponent<hf_result_controller>();
        result.label_mission_obj = ResultText("label_mission", canvas, "").gameObject;
        result.got_gems_label = ResultText("got_gems_label", canvas, "").gameObject;
        result.total_gems_label = ResultText("total_gems_label", canvas, "").gameObject;
        result.retry_button_obj = Child("retry_button", canvas);
        result.next_game_label = Child("next_game_label", canvas);
        result.next_count_label = Child("next_count_label", canvas);
        result.contents_overview = Child("contents_overview", canvas);
        result.contents_weapons = Child("contents_weapons", canvas);
        result.contents_achivements = Child("contents_achivements", canvas);
        result.score_line_prefab = line;
        result.entry_overview_prefab = overview;
        result.entry_weapon_prefab = weapon;
        result.entry_achivement_prefab = achievement;
    }

    // A child with a uGUI Text showing text.
    static Text ResultText(string name, GameObject parent, string text)
    {
        Text t = Child(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }
}
