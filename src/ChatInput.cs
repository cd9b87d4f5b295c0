using UnityEngine;

/// <summary>
/// The chat input of a network match. The game scene only looks it up; nothing of it is called.
/// </summary>
[System.Serializable]
public class ChatInput : MonoBehaviour {
}
