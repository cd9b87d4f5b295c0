/*
 * Shows a player's name on a UILabel and health on a UISprite fill gauge, both taken from assigned
 * GameObjects. Awake resets them to "-", a full gauge and white.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class hf_player_health : MonoBehaviour
{
    public global::UnityEngine.GameObject player_name;

    public global::UnityEngine.GameObject health_gauge;

    /// <summary>
    /// Cached in Awake but fetched again by every setter, so the setters do not depend on Awake
    /// having run first.
    /// </summary>
    private global::UILabel player_name_comp;
    private global::UISprite health_gauge_comp;

    public void Awake()
    {
        this.player_name_comp = (global::UILabel)this.player_name.GetComponent(typeof(global::UILabel));
        this.health_gauge_comp = (global::UISprite)this.health_gauge.GetComponent(typeof(global::UISprite));
        this.clear_all();
    }

    public virtual void Update()
    {
    }

    public virtual void set_player_name(string p_name)
    {
        this.player_name_comp = (global::UILabel)this.player_name.GetComponent(typeof(global::UILabel));
        this.player_name_comp.text = p_name;
    }

    public virtual void set_gauge(float p_gauge)
    {
        this.health_gauge_comp = (global::UISprite)this.health_gauge.GetComponent(typeof(global::UISprite));
        // The value is passed straight to fillAmount without clamping, and clear_all uses 1 for a
        // full gauge.
        this.health_gauge_comp.fillAmount = p_gauge;
    }

    public virtual void set_player_color(global::UnityEngine.Color p_color)
    {
        this.player_name_comp = (global::UILabel)this.player_name.GetComponent(typeof(global::UILabel));
        this.health_gauge_comp = (global::UISprite)this.health_gauge.GetComponent(typeof(global::UISprite));
        this.player_name_comp.color = p_color;
        // One colour tints both the name and the gauge, so they always match.
        this.health_gauge_comp.color = p_color;
    }

    public virtual void clear_all()
    {
        this.set_player_name("-");
        this.set_gauge(1f);
        this.set_player_color(global::UnityEngine.Color.white);
    }

    public virtual void Main()
    {
    }
}
