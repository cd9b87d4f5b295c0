/*
 * Drives a physics bullet. Start spawns a muzzle effect and applies one forward impulse. The first
 * collision spawns an explosion, sends damage to what was hit and destroys the bullet. Damage is
 * set beforehand through set_damage_from_shooter or set_damage_by_power.
 */
using UnityEngine;
[System.Serializable]
public class flexi_bullet_controller : MonoBehaviour
{
    public float impulseForce;
    public GameObject muzzleFire;
    public GameObject explosion;
    public float Damage;
    public GameObject[] detachOnDeath;
    public NetworkPlayer owner;

    public flexi_bullet_controller()
    {
        this.impulseForce = 10f;
    }

    public virtual void Start()
    {
        if (this.muzzleFire)
            Object.Instantiate(this.muzzleFire, this.transform.position, this.transform.rotation);
        // Needs a Rigidbody; this single impulse is the only push, so the launch speed is
        // impulseForce divided by the body's mass.
        this.rigidbody.AddForce(this.transform.forward * this.impulseForce, ForceMode.Impulse);
    }

    public virtual void Update()
    {
    }

    public virtual void OnCollisionEnter(Collision hit)
    {
        // On clients, hits on Box colliders are ignored entirely: no explosion, no damage, and the
        // bullet is not destroyed.
        if (Network.isClient && hit.collider.tag == "Box")
            return;
        Object.Instantiate(this.explosion, this.transform.position, this.transform.rotation);
        float[] playerParams = new float[4];
        BulletMes bulletMes = null;
        // Hits on these tags still explode and destroy the bullet but send no damage.
        if (hit.collider.tag == "other_player" || hit.collider.tag == "titan")
        {
        }
        else if (hit.collider.tag == "Player")
        {
            playerParams[0] = this.Damage;
            // Player hits carry the bullet's own position, while other hits use the first contact
            // point.
            playerParams[1] = this.transform.position.x;
            playerParams[2] = this.transform.position.y;
            playerParams[3] = this.transform.position.z;
            bulletMes = new BulletMes();
            bulletMes.owner = this.owner;
            bulletMes.bullet_params = playerParams;
            hit.collider.SendMessage("mes_Damage", bulletMes, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            float[] contactParams = new float[4];
            contactParams[0] = this.Damage;
            contactParams[1] = hit.contacts[0].point.x;
            contactParams[2] = hit.contacts[0].point.y;
            contactParams[3] = hit.contacts[0].point.z;
            hit.gameObject.SendMessage("Damage", contactParams, SendMessageOptions.DontRequireReceiver);
        }
        Object.Destroy(this.gameObject);
    }

    [RPC]
    public virtual void rpc_destroy()
    {
        Object.Instantiate(this.explosion, this.transform.position, this.transform.rotation);
        // Every peer running this shows the explosion, but only the server removes the networked
        // object.
        if (!Network.isServer)
            return;
        Network.Destroy(this.gameObject);
    }

    public virtual void set_damage_by_power(float p_power)
    {
        // Scales rather than sets: Damage 10 becomes 15 with power 1 and 5 with power 0, so
        // set_damage_from_shooter has to be called first.
        this.Damage *= p_power + 0.5f;
    }

    public virtual void set_damage_from_shooter(float p_damage)
    {
        this.Damage = p_damage;
    }

    public virtual void Main()
    {
    }
}
