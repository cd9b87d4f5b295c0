// Scene menu_home: the home menu (hf_menu_controller actions, hf_menu_audio sounds, hf_home_controller animations)
// and a UIButtonNextScene button.
using UnityEngine;

public static partial class Scenes
{
	[Scene("menu_home")]
	static void MenuHome()
	{
		GameObject home = Anim("home_root"), back = Anim("back_root");
		var backButton = new GameObject("btn_back");
		backButton.transform.parent = back.transform;

		// Filled in while inactive: hf_home_controller reads its animation objects in Awake.
		var controller = new GameObject("home_controller");
		controller.SetActive(false);
		controller.AddComponent<AudioSource>();
		var audio = controller.AddComponent<hf_menu_audio>();
		audio.se_alert = new AudioClip { name = "se_alert" };
		audio.se_menu = new AudioClip { name = "se_menu" };
		audio.se_screen_change = new AudioClip { name = "se_screen_change" };
		audio.se_purchase = new AudioClip { name = "se_purchase" };
		controller.AddComponent<hf_menu_controller>();
		var homeController = controller.AddComponent<hf_home_controller>();
		homeController.root_anim_obj = home;
		homeController.root_anim_obj2 = Anim("qmatch_root");
		homeController.root_anim_obj3 = Anim("wipe");
		homeController.root_anim_obj4 = back;
		homeController.back_button_obj = backButton;
		controller.SetActive(true);

		var next = new GameObject("btn_next_scene");
		var nextScene = next.AddComponent<UIButtonNextScene>();
		nextScene.delayTime = 0.5f;
		nextScene.sceneName = "menu_stage_select";
		next.AddComponent<UIButtonMessage>().functionName = "NextScene";
	}

	static GameObject Anim(string name)
	{
		var go = new GameObject(name);
		go.AddComponent<Animation>();
		return go;
	}
}
