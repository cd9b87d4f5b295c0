// Scenes menu_stage_select and menu_map (the same stage list): StageSelectController fills a grid in a
// scrolling panel under the UI root with stage_item entries; the start button starts the centred one.
using UnityEngine;

public static partial class Scenes
{
	[Scene("menu_stage_select")]
	static void MenuStageSelect()
	{
		var item = new GameObject("stage_item");
		item.SetActive(false);
		var label = new GameObject("name");
		label.AddComponent<UILabel>();
		label.transform.parent = item.transform;
		item.AddComponent<stage_item>().name_obj = label;

		// Made before the grid, so its Start fills the grid before the grid lays it out.
		var controller = new GameObject("stage_select");
		var select = controller.AddComponent<StageSelectController>();

		var root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		var panel = new GameObject("stage_panel");
		panel.AddComponent<UIPanel>().clipRange = new Vector4(0f, 0f, 1280f, 400f);
		panel.transform.parent = root.transform;
		var grid = new GameObject("stage_grid");
		grid.AddComponent<UIGrid>().cellWidth = 400f;
		grid.transform.parent = panel.transform;
		select.item_grid_obj = grid;
		select.item_prefab = item;

		var start = new GameObject("btn_start");
		var button = start.AddComponent<UIButtonMessage>();
		button.target = controller;
		button.functionName = "push_start_button";
	}

	[Scene("menu_map")]
	static void MenuMap() { MenuStageSelect(); }
}
