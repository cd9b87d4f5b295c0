using UnityEngine;

/// <summary>
/// Sent with "killed_by"/"titan_killed_by" when the local player (or the titan it rides) dies to
/// another player's shot: the killer and the weapon.
/// </summary>
public class KillMes
{
	public NetworkPlayer killer;
	public int weapon_id;

	public KillMes(NetworkPlayer p_killer, int p_weapon_id)
	{
		killer = p_killer;
		weapon_id = p_weapon_id;
	}
}
