/*
 * Runs the name-entry screen, using whichever of two input fields exists, located by GameObject
 * name: an NGUI UIInput or a uGUI InputField. Start pre-fills the field(s) with the stored name.
 * set_name_and_go_next waits 0.4 s, saves the typed name, then loads the scene that the menu
 * controller stored in after_player_name_scene, or menu_home.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class hf_player_name_controller : MonoBehaviour
{
    public global::UnityEngine.GameObject user_name_input;

    public global::UIInput name_input_c;

    public global::UnityEngine.GameObject ugui_user_name_input;

    public global::UnityEngine.UI.InputField ugui_name_input_c;

    public virtual void Start()
    {
        string player_name = default(string);
        // "Player" is the default when no name is stored, and a stored empty string is also
        // replaced by it.
        player_name = global::DataController.road_string("PlayerName", "Player");
        if ((player_name == string.Empty))
            player_name = "Player";
        this.user_name_input = global::UnityEngine.GameObject.Find("user_name_input");
        if (this.user_name_input != null)
        {
            // Components are looked up by type-name string, and a missing object simply skips its
            // field.
            this.name_input_c = (global::UIInput)this.user_name_input.GetComponent("UIInput");
            this.name_input_c.text = player_name;
        }
        this.ugui_user_name_input = global::UnityEngine.GameObject.Find("ugui_user_name_input");
        if (this.ugui_user_name_input != null)
        {
            this.ugui_name_input_c = (global::UnityEngine.UI.InputField)this.ugui_user_name_input.GetComponent("InputField");
            this.ugui_name_input_c.text = player_name;
        }
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator set_name_and_go_next()
    {
        yield return new global::UnityEngine.WaitForSeconds(0.4f);
        this.rename_player_name();
        // after_player_name_scene is not cleared here, so it stays set until something overwrites
        // it.
        if ((global::FmStatSharp.after_player_name_scene != string.Empty))
        {
            global::UnityEngine.Application.LoadLevel(global::FmStatSharp.after_player_name_scene);
        }
        else
        {
            global::UnityEngine.Application.LoadLevel("menu_home");
        }
    }

    public virtual void rename_player_name()
    {
        // The uGUI field wins when both exist. If neither was found in Start, nothing is written.
        if (this.ugui_user_name_input != null)
        {
            MonoSingleton<ZDatabase>.instance.WriteEnc("PlayerName", this.ugui_name_input_c.text);
        }
        else
        {
            if (this.user_name_input != null)
            {
                MonoSingleton<ZDatabase>.instance.WriteEnc("PlayerName", this.name_input_c.text);
            }
        }
    }

    public virtual void Main()
    {
    }
}
