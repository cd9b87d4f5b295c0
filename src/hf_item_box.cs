/*
 * A breakable box with 20 hit points. A server or an offline game removes it after 30 seconds, or
 * when Damage brings hp to zero. On a hit that breaks it, the box first drops a shield or a speed
 * item at its position.
 */
using UnityEngine;

[System.Serializable]
public class hf_item_box : MonoBehaviour
{
    private float destroy_time;
    private float hp;
    
    public hf_item_box ()
    {
        destroy_time = 10f;
        hp = 20;
    }

	public virtual void Start ()
	{
		hp = 20;
		// These values replace the constructor's, so the lifetime is 30 seconds.
		destroy_time = 30f;
	}

	public virtual void Update ()
	{
		destroy_time -= Time.deltaTime;
		if ((!Network.isClient)) {
			if ((!(destroy_time > 0))) {
				destroy_item ();
			}
		}
	}
	
	public virtual void destroy_item ()
	{
		if (Network.peerType == NetworkPeerType.Disconnected) {
			Destroy (gameObject);
		} else {
			Network.Destroy (gameObject);
		}
	}

	public virtual void Damage (float[] _params)
	{
		if ((!Network.isClient)) {
			// The damage amount is _params[0]; two hits of 10 take 20 hp to 0 and break the box.
			hp -= _params [0];
			if ((!(hp > 0))) {
				put_item ();
				destroy_item ();
			}
		}
	}

	public virtual void put_item ()
	{
		GameObject item;
		// A roll of 0.5 or less drops a shield; anything higher drops a speed item.
		if ((!((Random.Range (0f, 1f) > 0.5f)))) {
			item = (GameObject)(
				Instantiate(flexi_mine_controller.SP.i_prefabItemShield,
					transform.position,
					Quaternion.identity));
		} else {
			item = (GameObject)(
				Instantiate(flexi_mine_controller.SP.i_prefabItemSpeed,
					transform.position,
					Quaternion.identity));
		}
		if ((Network.isServer)) {
			// The server gives the item a new view ID and sends its type, position and ID so other
			// peers can create it.
			NetworkViewID newItemViewID = Network.AllocateViewID ();
			item.networkView.viewID = newItemViewID;
			hf_item hf_item_item = (hf_item)item.GetComponent ("hf_item");
			flexi_mine_controller.SP.send_put_item (hf_item_item.item_type, item.transform.position, newItemViewID);
		}
	}
}
