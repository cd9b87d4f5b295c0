/*
 * Loops a UISprite through spriteName, holding each name for the spriteTime entry at the same
 * index. spriteTime must be at least as long as spriteName.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpritePatternAnimation : MonoBehaviour {
	private UISprite mSprite;
	public string[] spriteName;
	public float[] spriteTime;
	private float nextTime;
	private int countNow;

	void Start(){
		if(mSprite == null){
			mSprite = GetComponent<UISprite>();
		}
		nextTime = spriteTime[0];
	}
	void Update () {
		nextTime -= Time.deltaTime;
		// Leftover negative time is discarded, so each frame shows for at least its full time.
		if(nextTime < 0){
			countNow++;
			if(countNow >= spriteName.Length) countNow = 0;
			nextTime = spriteTime[countNow];
			mSprite.spriteName = spriteName[countNow];
		}
        }
}
