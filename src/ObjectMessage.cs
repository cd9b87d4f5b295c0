using UnityEngine;

/// <summary>
/// Typed messages to an object: SendMessage hands the message to the object's components that have
/// a receiver named after its type ("On" + type name, e.g. OnTargetMessage); objects without one
/// ignore it.
/// </summary>
public static class ObjectMessage<T>
{
	public static void SendMessage(GameObject target, T message)
	{
		target.SendMessage("On" + typeof(T).Name, message, SendMessageOptions.DontRequireReceiver);
	}
}
