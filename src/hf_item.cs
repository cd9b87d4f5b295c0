/*
 * A pickup whose effect depends on item_type. Unless it is persistent, it is lifted to height 1.5
 * and lasts ten seconds. Touching it consumes it, and a server or an offline game removes it when
 * its time runs out.
 */
using UnityEngine;

[System.Serializable]
public class hf_item : MonoBehaviour
{
    public int item_type;
    public bool is_persistent;
    private float destroy_time;
    
    public hf_item ()
    {
        destroy_time = 10f;
    }

	public virtual void Start ()
	{
		if (is_persistent) {
			return;
		}
		Vector3 temp_v3 = transform.position;
		temp_v3.y = 1.5f;
		transform.position = temp_v3;
		destroy_time = 10f;
	}

	public virtual void Update ()
	{
		if (is_persistent) {
			return;
		}
		destroy_time -= Time.deltaTime;
		// Clients count down but leave removal to the host.
		if ((!Network.isClient)) {
			if ((!(destroy_time > 0))) {
				destroy_item ();
			}
		}
	}

	public virtual void OnTriggerEnter (Collider other)
	{
		if (item_type == 1) {
			// The boost goes to the local player, and only when it entered the trigger.
			if (other.gameObject == flexi_mine_controller.player_obj) {
				flexi_mine_controller.player_obj.SendMessage ("boost_speed", SendMessageOptions.DontRequireReceiver);
			}
		} else if ((item_type == 2)) {
			Debug.Log ("SHIELD!!!!");
		} else if ((item_type == 3)) {
			Debug.Log ("Random item!!!!");
			other.gameObject.SendMessage ("play_item_sound", SendMessageOptions.DontRequireReceiver);
			// Floor of a float in [0, 4.99) gives a sprite index from 0 to 4.
			int randomValue = (int)(Mathf.Floor (Random.Range (0, (4.99f - 0))));
			// Only the local player's item button changes; any collider still hears the sound.
			if (other.gameObject == flexi_mine_controller.player_obj) {
				hf_racing_item_button.SP.set_item_sprite (randomValue);
			}
		}
		if ((!is_persistent)) {
			destroy_item ();
		}
	}

	public virtual void destroy_item ()
	{
		// Offline objects use a plain Destroy; in a networked game, Network.Destroy removes the
		// object on every peer.
		if (Network.peerType == NetworkPeerType.Disconnected) {
			Destroy (gameObject);
		} else {
			Network.Destroy (gameObject);
		}
	}
}
