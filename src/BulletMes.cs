using UnityEngine;

/// <summary>
/// A hit sent with the "Damage"/"mes_Damage" messages: who fired (owner), with which weapon, and
/// bullet_params = { damage, x, y, z } of where the shot came from.
/// </summary>
public class BulletMes
{
	public NetworkPlayer owner;
	public int weapon_id;
	public float[] bullet_params;

	public BulletMes()
	{
	}

	// An enemy's shot: no owning player.
	public BulletMes(int p_weapon_id, float p_damage, Vector3 p_pos)
	{
		weapon_id = p_weapon_id;
		bullet_params = gene_param(p_damage, p_pos);
	}

	public BulletMes(NetworkPlayer p_owner, int p_weapon_id, float p_damage, Vector3 p_pos) : this(p_weapon_id, p_damage, p_pos)
	{
		owner = p_owner;
	}

	public static float[] gene_param(float p_damage, Vector3 p_pos)
	{
		return new float[] { p_damage, p_pos.x, p_pos.y, p_pos.z };
	}
}
