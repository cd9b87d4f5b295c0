/*
 * Logs every animation state on start, enables each and plays "idle"; then each frame logs the
 * idle state's timing values and the child transforms.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour {
	public AnimTest(){}
	public void Start(){
		foreach (AnimationState state in animation) {
			print("a:"+state.name);
			state.enabled=true;
		}
		animation.Play("idle");
	
	}
	public void Update () {
		AnimationState state = animation["idle"];
		print("len:"+state.length+" en:"+state.enabled+" tm:"+state.time+" sp:"+state.speed+" w:"+state.weight+" cl:"+state.clip+" fr:"+state.clip.frameRate);
		foreach (Transform child in transform) {
		    print("child:"+child);
		}
	}
}
