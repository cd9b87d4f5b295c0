/*
 * Damages its parent object at intervals for three seconds and then destroys itself; with
 * is_just_burn set it only displays and times out. Start builds one BulletMes from weapon_id and
 * damage. To change what is dealt, set_weapon_id or set_damage must be sent before Start runs, as
 * happens when they are sent right after instantiation.
 */
using UnityEngine;
[System.Serializable]
public class fire_burning : MonoBehaviour
{
    private float last_damage_time;
    private float damage_interval;
    private float cur_time;
    private float[] param;
    private BulletMes b_mes;
    private int weapon_id;
    private float damage;
    public bool is_just_burn;

    public fire_burning()
    {
        this.weapon_id = 51;
        this.damage = 3f;
    }

    public virtual void Start()
    {
        this.cur_time = 0.0f;
        this.last_damage_time = 0.0f;
        this.damage_interval = 0.5f;
        if (this.is_just_burn)
            return;
        this.b_mes = new BulletMes(Network.player, this.weapon_id, this.damage, this.transform.position);
    }

    public virtual void Update()
    {
        this.cur_time += Time.deltaTime;
        // A tick fires once more than 0.5 s has passed since the last one. A three-second life
        // therefore gives about six hits, including one in the frame that also destroys the
        // object.
        if (!this.is_just_burn && (double) this.cur_time - (double) this.last_damage_time > (double) this.damage_interval)
        {
            this.last_damage_time = this.cur_time;
            if (this.transform.parent.tag == "Player" || this.transform.parent.name == "FPSPlayer")
                this.transform.parent.SendMessage("mes_Damage", this.b_mes, SendMessageOptions.DontRequireReceiver);
            else
                this.transform.parent.SendMessage("Damage", this.b_mes, SendMessageOptions.DontRequireReceiver);
        }
        if (this.cur_time < 3f)
            return;
        Object.Destroy(this.gameObject);
    }

    public virtual void set_weapon_id(int p_weapon_id)
    {
        this.weapon_id = p_weapon_id;
    }

    public virtual void set_damage(float p_damage)
    {
        this.damage = p_damage;
    }

    public virtual void Main()
    {
    }
}
