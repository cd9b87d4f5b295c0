/*
 * Scrolls the renderer's main texture horizontally at ScrollSpeed UV units per second.
 */
using UnityEngine;

public class calneniaBeltScroll : MonoBehaviour {

    float offset = 0f;
    public float ScrollSpeed = -0.7f;

void FixedUpdate () {
   // Computed from elapsed time, not accumulated, so the offset never drifts.
   offset = Time.time*ScrollSpeed;
   renderer.material.mainTextureOffset = new Vector2(offset, 0);
       }
}
