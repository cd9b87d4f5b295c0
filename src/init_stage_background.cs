using UnityEngine;

/// <summary>
/// The stage background of the game scene. The controller only looks it up; nothing of it is
/// called.
/// </summary>
[System.Serializable]
public class init_stage_background : MonoBehaviour {
}
