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
        if ((bool) this.muzzleFire)
            Object.Instantiate((Object) this.muzzleFire, this.transform.position, this.transform.rotation);
        this.rigidbody.AddForce(this.transform.forward * this.impulseForce, ForceMode.Impulse);
    }

    public virtual void Update()
    {
    }

    public virtual void OnCollisionEnter(Collision hit)
    {
        // Clients ignore hits on "Box" objects entirely: no explosion, no damage, and the
        // projectile keeps flying.
        if (Network.isClient && hit.collider.tag == "Box")
            return;
        Object.Instantiate((Object) this.explosion, this.transform.position, this.transform.rotation);
        float[] numArray = new float[4];
        BulletMes bulletMes = null;
        // Hits on other_player or titan still explode and destroy the projectile but send no
        // damage from here.
        if (hit.collider.tag == "other_player" || hit.collider.tag == "titan")
        {
        }
        else if (hit.collider.tag == "Player")
        {
            // Layout is damage then x, y, z; the player gets the projectile's own position wrapped
            // with the owner, others get the first contact point.
            numArray[0] = this.Damage;
            numArray[1] = this.transform.position.x;
            numArray[2] = this.transform.position.y;
            numArray[3] = this.transform.position.z;
            bulletMes = new BulletMes();
            bulletMes.owner = this.owner;
            bulletMes.bullet_params = numArray;
            hit.collider.SendMessage("mes_Damage", (object) bulletMes, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            float[] objArray = new float[4];
            objArray[0] = this.Damage;
            objArray[1] = hit.contacts[0].point.x;
            objArray[2] = hit.contacts[0].point.y;
            objArray[3] = hit.contacts[0].point.z;
            hit.gameObject.SendMessage("Damage", (object) objArray, SendMessageOptions.DontRequireReceiver);
        }
        Object.Destroy((Object) this.gameObject);
    }

    [RPC]
    public virtual void rpc_destroy()
    {
        Object.Instantiate((Object) this.explosion, this.transform.position, this.transform.rotation);
        if (!Network.isServer)
            return;
        Network.Destroy(this.gameObject);
    }

    /// <summary>
    /// Multiplies the current damage, so calling it twice compounds; a power of 0.5 doubles it, 0
    /// halves it.
    /// </summary>
    public virtual void set_damage_by_power(float p_power)
    {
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
