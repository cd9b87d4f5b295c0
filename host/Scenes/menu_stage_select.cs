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
        item.AddComponent<stage_item>().name_obj = Label("name", item);

        // Made before the grid, so its Start fills the grid before the grid lays it out.
        var controller = new GameObject("stage_select");
        var select = controller.AddComponent<StageSelectController>();

        var root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        // Scrolled by moving it: the entry that comes to world x 0 is the one the start button starts.
        GameObject panel = Child("stage_panel", root);
        GameObject grid = Child("stage_grid", panel);
        grid.AddComponent<UIGrid>().cellWidth = 400f;
        select.item_grid_obj = grid;
        select.item_prefab = item;

        Button("btn_start", null, controller, "push_start_button");
    }

    [Scene("menu_map")]
    static void MenuMap() { MenuStageSelect(); }
}
