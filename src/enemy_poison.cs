/*
 * Acts as a timed enemy projectile trigger. Update counts elapsed time and destroys the object
 * once timeOut has passed. OnTriggerEnter deals damage when the object named FPSPlayer on layer 8
 * enters it. On such a hit it asks a static controller to show the damage direction, attaches a
 * burning effect to the player and removes itself.
 */
using UnityEngine;
[System.Serializable]
public class enemy_poison : MonoBehaviour
{
    public float timeOut;
    public float damage;
    private float passed_time;
    public GameObject prefab_fire_burning;
    private float[] param;
    public float impulseForce;

    public enemy_poison()
    {
        this.timeOut = 5f;
        this.damage = 2f;
        this.impulseForce = 100f;
    }

    public virtual void Start()
    {
        this.passed_time = 0.0f;
    }

    public virtual void Update()
    {
        this.passed_time += Time.deltaTime;
        // Uses <= so the object survives a frame landing exactly on timeOut; with the default of 5
        // it is destroyed on the first frame after 5 seconds.
        if (this.passed_time <= this.timeOut)
            return;
        this.destroy_enemy_fire();
    }

    public virtual void OnTriggerEnter(Collider collision)
    {
        bool hit_player = false;
        if (collision.gameObject.layer == 8 && collision.gameObject.name == "FPSPlayer")
        {
            hit_player = true;
            collision.gameObject.SendMessage("Damage", this.damage, SendMessageOptions.DontRequireReceiver);
            flexi_mine_controller.static_go.SendMessage("disp_damage_signal_by_pos", this.transform.position - collision.gameObject.transform.position, SendMessageOptions.DontRequireReceiver);
        }
        // Without a burning prefab the projectile is not removed here and lives on until timeOut.
        if (!hit_player || !(this.prefab_fire_burning != null))
            return;
        GameObject burning_obj = (GameObject) Object.Instantiate(this.prefab_fire_burning, collision.gameObject.transform.position, Quaternion.identity);
        burning_obj.transform.parent = collision.gameObject.transform;
        burning_obj.transform.localPosition = new Vector3(0.0f, 1.2f, 0.2f);
        burning_obj.SendMessage("set_weapon_id", 255, SendMessageOptions.DontRequireReceiver);
        if (Network.peerType != NetworkPeerType.Disconnected)
            collision.gameObject.SendMessage("just_poison", SendMessageOptions.DontRequireReceiver);
        this.destroy_enemy_fire();
    }

    public virtual void destroy_enemy_fire()
    {
        Object.Destroy(this.gameObject);
    }

    public virtual void Main()
    {
    }
}
