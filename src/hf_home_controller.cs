/*
 * Runs the home menu screen. On load it caps the frame rate at 60, loads saved data and caches
 * Animation components for the play methods. On Start it hides the back button and destroys
 * leftover persistent objects from earlier scenes. The play methods start the menu transition
 * clips.
 */
using UnityEngine;

[System.Serializable]
public class hf_home_controller : MonoBehaviour
{
    public GameObject root_anim_obj;
    private Animation root_anim_comp;
    public GameObject root_anim_obj2;
    private Animation root_anim_comp2;
    public GameObject root_anim_obj3;
    private Animation root_anim_comp3;
    public GameObject root_anim_obj4;
    private Animation root_anim_comp4;
    public GameObject root_anim_obj5;
    private Animation root_anim_comp5;
    public GameObject back_button_obj;
    
    public virtual void Awake()
    {
        Application.targetFrameRate = 60;
        // Data is loaded in Awake, before any Start method in the scene runs.
        DataController.load_all_data();
        root_anim_comp = (Animation)root_anim_obj.GetComponent(typeof(Animation));
        root_anim_comp3 = (Animation)root_anim_obj3.GetComponent(typeof(Animation));
        root_anim_comp2 = (Animation)root_anim_obj2.GetComponent(typeof(Animation));
        root_anim_comp4 = (Animation)root_anim_obj4.GetComponent(typeof(Animation));
    }
    
    public virtual void Start()
    {
        Screen.lockCursor = false;
        // The back button starts hidden until show_back_button is called.
        hide_back_button();
        GameObject m_obj = GameObject.Find("Multiplayer_persistent");
        
        // GameObject.Find returns null when no such object exists, so the check skips the Destroy.
        if (m_obj)
        {
            Destroy(m_obj);
        }
        

        m_obj = GameObject.Find("Persistent");
        
        if (m_obj)
        {
            Destroy(m_obj);
        }
    }

	public virtual void Update ()
	{
	}

	/// <summary>
	/// Each Animation component is enabled before Play, so it runs even if it was disabled earlier.
	/// </summary>
	public virtual void play_home_all_in ()
	{
		root_anim_comp.enabled = true;
		root_anim_comp.Play ("home_all_in");
		root_anim_comp2.enabled = true;
		root_anim_comp2.Play ("Qmatch_all_out");
	}

	public virtual void hide_back_button ()
	{
		// Does nothing when no button is assigned.
		if (back_button_obj) {
			back_button_obj.SetActive (false);
		}
	}

	public virtual void show_back_button ()
	{
		if (back_button_obj) {
			back_button_obj.SetActive (true);
		}
	}

	public virtual void play_home_all_out ()
	{
		root_anim_comp2.enabled = true;
		root_anim_comp2.Play ("Qmatch_all_out");
		root_anim_comp3.enabled = true;
		root_anim_comp3.Play ("wipe_in");
		root_anim_comp4.enabled = true;
		root_anim_comp4.Play ("com_btn_back_C");
	}
}
