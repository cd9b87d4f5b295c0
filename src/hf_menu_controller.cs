/*
 * Scene-navigation handlers for the menus, mostly coroutines that play a scene-change sound
 * through SendMessage, wait a fraction of a second, then load a scene by name. Being iterators,
 * they do nothing unless started with StartCoroutine. Static fields on FmStatSharp carry state
 * across scene loads. pre_scene_name records where settings, store, stats and stamina purchase
 * were opened from, so the back handlers can return there. after_player_name_scene tells the
 * name-entry screen where to continue. The lobby and multiplayer routes detour through that screen
 * when the name cached in Start is missing or still the default.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class hf_menu_controller : MonoBehaviour
{
    /// <summary>
    /// Read once in Start and used only by goto_menu_lobby and goto_multiplayer_menu. A name saved
    /// while this scene stays loaded is not seen until Start runs again.
    /// </summary>
    private string playerName;

    public void Awake()
    {
    }

    public virtual void Start()
    {
        this.playerName = global::DataController.road_string("PlayerName");
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator goto_menu_home()
    {
        // While the UniFileBrowser instance exists and is enabled, the coroutine ends at once,
        // with no sound, disconnect or scene change.
        if (((global::UniFileBrowser.use != null) && global::UniFileBrowser.use.enabled))
        {
            yield break;
        }
        else
        {
            // DontRequireReceiver means no error is raised if no component on this object handles
            // the message.
            this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
            // Any network session is torn down before leaving: a server first unregisters its
            // host, then disconnects, and a client only disconnects.
            if (global::UnityEngine.Network.peerType != NetworkPeerType.Disconnected)
            {
                if (global::UnityEngine.Network.isServer)
                {
                    global::MultiplayerFunctions.SP.UnregisterHost();
                }
                global::UnityEngine.Network.Disconnect();
            }
            yield return new global::UnityEngine.WaitForSeconds(0.1f);
            // A dedicated-server build returns to its own menu instead of the normal home scene.
            if (global::FmStatSharp.is_dedicated)
            {
                global::UnityEngine.Application.LoadLevel("menu_dedicated_server");
            }
            else
            {
                global::UnityEngine.Application.LoadLevel("menu_home");
            }
        }
    }

    public virtual System.Collections.IEnumerator goto_menu_lobby()
    {
        this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
        // Unlike the other routes, this one also fires play_home_all_out before the 0.2 s wait.
        this.gameObject.SendMessage("play_home_all_out", (object)SendMessageOptions.DontRequireReceiver);
        yield return new global::UnityEngine.WaitForSeconds(0.2f);
        global::UnityEngine.GameObject persistent = default(global::UnityEngine.GameObject);
        persistent = global::UnityEngine.GameObject.Find("Multiplayer_persistent");
        // Each object is looked up and destroyed separately, so it does not matter if either one
        // is absent.
        if (persistent != null)
        {
            global::UnityEngine.Object.Destroy(persistent);
        }
        persistent = global::UnityEngine.GameObject.Find("Persistent");
        if (persistent != null)
        {
            global::UnityEngine.Object.Destroy(persistent);
        }
        // An empty or default name routes through menu_player_name, and "menu_lobby" is stored so
        // set_name_and_go_next continues there. A null name matches neither test, so the lobby
        // loads directly.
        if (((this.playerName == String.Empty) || (this.playerName == "Player")))
        {
            global::FmStatSharp.after_player_name_scene = "menu_lobby";
            global::UnityEngine.Application.LoadLevel("menu_player_name");
        }
        else
        {
            global::UnityEngine.Application.LoadLevel("menu_lobby");
        }
    }

    public virtual System.Collections.IEnumerator goto_menu_stage_select()
    {
        this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
        yield return new global::UnityEngine.WaitForSeconds(0.2f);
        global::UnityEngine.Application.LoadLevel("menu_map");
    }

    public virtual System.Collections.IEnumerator goto_menu_dead_survival_mode()
    {
        this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
        yield return new global::UnityEngine.WaitForSeconds(0.2f);
        global::UnityEngine.Application.LoadLevel("menu_stage_select");
    }

    public virtual System.Collections.IEnumerator goto_menu_adventure()
    {
        this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
        yield return new global::UnityEngine.WaitForSeconds(0.2f);
        global::UnityEngine.Application.LoadLevel("ugui_adventure");
    }

    public virtual System.Collections.IEnumerator goto_menu_mapedit()
    {
        this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
        yield return new global::UnityEngine.WaitForSeconds(0.2f);
        global::UnityEngine.Application.LoadLevel("fm_file_menu");
    }

    public virtual System.Collections.IEnumerator goto_multiplayer_menu()
    {
        this.gameObject.SendMessage("play_se_scene_change", (object)SendMessageOptions.DontRequireReceiver);
        yield return new global::UnityEngine.WaitForSeconds(0.2f);
        // This is the same cleanup as goto_menu_lobby, but without play_home_all_out.
        global::UnityEngine.GameObject persistent = default(global::UnityEngine.GameObject);
        persistent = global::UnityEngine.GameObject.Find("Multiplayer_persistent");
        if (persistent != null)
        {
            global::UnityEngine.Object.Destroy(persistent);
        }
        persistent = global::UnityEngine.GameObject.Find("Persistent");
        if (persistent != null)
        {
            global::UnityEngine.Object.Destroy(persistent);
        }
        if (((this.playerName == String.Empty) || (this.playerName == "Player")))
        {
            // The name screen is told to continue to multiplayer_menu once the name is saved.
            global::FmStatSharp.after_player_name_scene = "multiplayer_menu";
            global::UnityEngine.Application.LoadLevel("menu_player_name");
        }
        else
        {
            global::UnityEngine.Application.LoadLevel("multiplayer_menu");
        }
    }

    public virtual System.Collections.IEnumerator push_retry_button()
    {
        // A local game plays the out animation and returns to menu_map. Otherwise goto_menu_lobby
        // runs as a new coroutine, which does its own sound, cleanup and name check.
        if (global::FmStatSharp.is_local_game)
        {
            this.gameObject.SendMessage("play_home_all_out", (object)SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(0.2f);
            Application.LoadLevel("menu_map");
        }
        else
        {
            this.StartCoroutine_Auto(this.goto_menu_lobby());
        }
    }

    public virtual void goto_setting()
    {
        // The return scene is not overwritten when settings are opened from flexi_cinput. Example:
        // menu_home, then settings (pre = menu_home), then flexi_cinput, then settings again: pre
        // stays menu_home, so back_from_setting returns home rather than to the input screen.
        if ((UnityEngine.Application.loadedLevelName != "flexi_cinput"))
            global::FmStatSharp.pre_scene_name = UnityEngine.Application.loadedLevelName;
        global::UnityEngine.Application.LoadLevel("menu_setting");
    }

    public virtual void goto_cinput()
    {
        global::UnityEngine.Application.LoadLevel("flexi_cinput");
    }

    public virtual System.Collections.IEnumerator back_from_setting()
    {
        yield return new global::UnityEngine.WaitForSeconds(0.1f);
        // If no return scene was recorded (empty string), menu_home is loaded.
        if ((global::FmStatSharp.pre_scene_name != string.Empty))
        {
            global::UnityEngine.Application.LoadLevel(global::FmStatSharp.pre_scene_name);
        }
        else
        {
            global::UnityEngine.Application.LoadLevel("menu_home");
        }
    }

    public virtual void goto_store()
    {
        // Store, stats, settings and stamina purchase share the single pre_scene_name slot, so
        // whichever was opened most recently decides where a back handler returns.
        global::FmStatSharp.pre_scene_name = global::UnityEngine.Application.loadedLevelName;
        global::UnityEngine.Application.LoadLevel("menu_store");
    }

    public virtual void goto_stats()
    {
        global::FmStatSharp.pre_scene_name = global::UnityEngine.Application.loadedLevelName;
        global::UnityEngine.Application.LoadLevel("ugui_stats");
    }

    /// <summary>
    /// This returns immediately, while back_from_setting and back_from_store first wait 0.1 s.
    /// </summary>
    public virtual void back_from_stats()
    {
        if ((global::FmStatSharp.pre_scene_name != string.Empty))
        {
            global::UnityEngine.Application.LoadLevel(global::FmStatSharp.pre_scene_name);
        }
        else
        {
            global::UnityEngine.Application.LoadLevel("menu_home");
        }
    }

    public virtual System.Collections.IEnumerator back_from_store()
    {
        yield return new global::UnityEngine.WaitForSeconds(0.1f);
        if ((global::FmStatSharp.pre_scene_name != string.Empty))
        {
            global::UnityEngine.Application.LoadLevel(global::FmStatSharp.pre_scene_name);
        }
        else
        {
            global::UnityEngine.Application.LoadLevel("menu_home");
        }
    }

    /// <summary>
    /// Returns true only when data_stamina is at least 1. Below that it logs a message and returns
    /// false whatever the platform.
    /// </summary>
    public virtual bool check_stamina()
    {
        if ((global::DataController.data_stamina < 1))
        {
            global::UnityEngine.Debug.Log("You don't have enough stamina");
            if (((global::UnityEngine.Application.platform == RuntimePlatform.Android) || (global::UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)))
            {
                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public virtual System.Collections.IEnumerator goto_buy_stamina()
    {
        // The current scene is recorded before the 0.4 s wait, so a back handler that reads
        // pre_scene_name can return here.
        global::FmStatSharp.pre_scene_name = global::UnityEngine.Application.loadedLevelName;
        yield return new global::UnityEngine.WaitForSeconds(0.4f);
        global::UnityEngine.Application.LoadLevel("menu_buy_stamina");
    }

    public virtual void OpenCyravia()
    {
        // Android opens its own page, and every other platform opens the general one.
        if ((global::UnityEngine.Application.platform == RuntimePlatform.Android))
        {
            UnityEngine.Application.OpenURL("http://apps.studio.example/android");
        }
        else
        {
            UnityEngine.Application.OpenURL("http://apps.studio.example");
        }
    }

    public virtual void OpenCalnenia()
    {
        // Opens a fixed external web page.
        UnityEngine.Application.OpenURL("https://www.facebook.com/pages/partner-page/100000000000001");
    }

    public virtual void OpenFacebookPage()
    {
        // Opens a fixed external web page.
        UnityEngine.Application.OpenURL("https://www.facebook.com/pages/game-page/100000000000002");
    }

    public virtual void Main()
    {
    }
}
