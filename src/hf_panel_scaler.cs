/*
 * Scales this object uniformly once at start from the screen's aspect ratio.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class hf_panel_scaler : MonoBehaviour
{
    public virtual void Start()
    {
        float scale = default(float);
        // Width over height times 0.54545 plus 0.031819: 16:9 gives about 1.0015, and 4:3 gives
        // about 0.759.
        scale = ((global::UnityEngine.Screen.width * 1f) / (global::UnityEngine.Screen.height * 1f) * 0.54545f) + 0.031819f;
        this.transform.localScale = new global::UnityEngine.Vector3(scale, scale, scale);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
