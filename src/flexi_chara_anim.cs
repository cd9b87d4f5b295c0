/*
 * Caches the object's Animator in Awake; Update returns early when none was found and otherwise
 * does nothing.
 */
using UnityEngine;
[System.Serializable]
public class flexi_chara_anim : MonoBehaviour
{
    public Animator animator;

    public virtual void Awake()
    {
        this.animator = (Animator) this.GetComponent("Animator");
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (!this.animator)
            return;
    }

    public virtual void Main()
    {
    }
}
