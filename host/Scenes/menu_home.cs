// Scene menu_home: the home menu (hf_menu_controller actions, hf_menu_audio sounds, hf_home_controller animations)
// and a UIButtonNextScene button.
using UnityEngine;

public static partial class Scenes
{
    [Scene("menu_home")]
    static void MenuHome()
    {
        GameObject home = Anim("home_root"), back = Anim("back_root");
        GameObject backButton = Child("btn_back", back);

        // Filled in while inactive: hf_home_controller reads its animation objects in Awake.
        var controller = new GameObject("home_controller");
        controller.SetActive(false);
        controller.AddComponent<AudioSource>();
        // The home scene only plays the scene-change sound (hf_menu_controller's scene changes).
        controller.AddComponent<hf_menu_audio>().se_screen_change = new AudioClip { name = "se_screen_change" };
        controller.AddComponent<hf_menu_controller>();
        var homeController = controller.AddComponent<hf_home_controller>();
        homeController.root_anim_obj = home;
        homeController.root_anim_obj2 = Anim("qmatch_root");
        homeController.root_anim_obj3 = Anim("wipe");
        homeController.root_anim_obj4 = back;
        homeController.back_button_obj = backButton;
        controller.SetActive(true);

        var nextScene = Button("btn_next_scene", null, null, "NextScene").AddComponent<UIButtonNextScene>();
        nextScene.delayTime = 0.5f;
        nextScene.sceneName = "menu_stage_select";
    }

    static GameObject Anim(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Animation>();
        return go;
    }
}
