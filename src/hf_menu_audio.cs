/*
 * Plays menu sound effects through the object's AudioSource, one clip at a time.
 */
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class hf_menu_audio : MonoBehaviour
{
    public AudioClip se_alert;
    public AudioClip se_menu;
    public AudioClip se_screen_change;
    public AudioClip se_purchase;
    
    public virtual void Start ()
	{
    }
    
    public virtual void Update ()
	{
    }
    
    public virtual void play_se_alert ()
    {
        // Each play method returns quietly when its clip is unassigned.
        if ((se_alert == null))
        {
            return;
        }
        
        // Setting a new clip replaces whatever the source was playing, so a new effect cuts off
        // the previous one.
        audio.clip = se_alert;
        audio.Play();
    }
    
    public virtual void play_se_menu ()
    {
        if ((se_menu == null))
        {
            return;
        }
        
        audio.clip = se_menu;
        audio.Play();
    }
    
    public virtual void play_se_purchase ()
    {
        if ((se_purchase == null))
        {
            return;
        }
        
        audio.clip = se_purchase;
        audio.Play();
    }
    
    public virtual void play_se_scene_change ()
    {
        if ((se_screen_change == null))
        {
            return;
        }
        
        audio.clip = se_screen_change;
        audio.Play();
    }
}
