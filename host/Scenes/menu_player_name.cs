// Scene menu_player_name: hf_player_name_controller and the NGUI name input it finds.
using UnityEngine;

public static partial class Scenes
{
    [Scene("menu_player_name")]
    static void MenuPlayerName()
    {
        new GameObject("user_name_input").AddComponent<UIInput>();
        new GameObject("name_controller").AddComponent<hf_player_name_controller>();
    }
}
