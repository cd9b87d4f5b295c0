// Replaces the UFPS asset's vp_FPSShooter (written from this repo's callers: called members only), with
// the game's own fields (is_second_fire, is_sniper, weapon_ammos, the accuracy fields, muzzle zoom).
// Fires ProjectilePrefab from its object while allowed and loaded, one round from the magazine each
// shot; reloads the magazine from the stock; shows the muzzle flash for a moment per shot.
using UnityEngine;

public class vp_FPSShooter : vp_Component
{
	public GameObject ProjectilePrefab;
	// Seconds between shots.
	public float ProjectileFiringRate = 0.3f;
	// Half-angle in degrees of the cone the shots scatter in.
	public float ProjectileSpread = 0f;

	// Rounds in the magazine, the magazine's size (999999 marks unlimited ammo) and rounds in stock.
	public int m_AmmoCount = 0;
	public int AmmoMaxCount = 0;
	public int stock_ammo_count = 0;
	public float AmmoReloadTime = 1f;

	public float m_NextAllowedFireTime = 0f;
	public float NextAllowedReloadTime = 0f;

	public GameObject MuzzleFlash;
	const float MuzzleFlashTime = 0.05f;

	// A punch weapon: the touch stick fires it on release.
	public bool is_second_fire;
	public bool is_sniper;
	// For a block weapon: the count of the slot it takes its blocks from (set by the game controller).
	public int weapon_ammos;

	// Spread growth per unit of movement, per shot, its decay per second, and its divisor while zoomed.
	public float move_inc_acc = 1f;
	public float shoot_inc_acc = 1f;
	public float time_dec_acc = 1f;
	public float zoom_dec_acc = 2f;

	Vector3 m_MuzzleFlashPosition;
	bool m_MuzzleZoomed;
	vp_Timer m_MuzzleFlashTimer;

	public int AmmoCount { get { return m_AmmoCount; } }

	public float NextAllowedFireTime
	{
		get { return m_NextAllowedFireTime; }
		set { m_NextAllowedFireTime = value; }
	}

	public void Fire()
	{
		if (Time.time < m_NextAllowedFireTime || m_AmmoCount < 1)
		{
			return;
		}
		m_NextAllowedFireTime = Time.time + ProjectileFiringRate;
		m_AmmoCount--;

		Quaternion scatter = Quaternion.Euler(Random.Range(-ProjectileSpread, ProjectileSpread), Random.Range(-ProjectileSpread, ProjectileSpread), 0f);
		Instantiate(ProjectilePrefab, transform.position, transform.rotation * scatter);

		if (MuzzleFlash != null && MuzzleFlash.renderer != null)
		{
			MuzzleFlash.renderer.enabled = true;
			if (m_MuzzleFlashTimer != null)
			{
				m_MuzzleFlashTimer.Cancel();
			}
			m_MuzzleFlashTimer = vp_Timer.In(MuzzleFlashTime, muzzle_off);
		}

		// Each shot widens the player's spread (vp_FPSPlayer.increase_accuracy).
		SendUpwards("increase_accuracy");
	}

	// Fills the magazine up to amount from the stock; the reload takes AmmoReloadTime, after which
	// the player hears that it is done (vp_FPSPlayer.reload_anim_done).
	public void Reload(int amount)
	{
		int rounds = Mathf.Min(amount - m_AmmoCount, stock_ammo_count);
		if (Time.time < NextAllowedReloadTime || rounds < 1)
		{
			return;
		}
		m_AmmoCount += rounds;
		stock_ammo_count -= rounds;
		NextAllowedReloadTime = Time.time + AmmoReloadTime;
		m_NextAllowedFireTime = Time.time + AmmoReloadTime;
		vp_Timer.In(AmmoReloadTime, delegate () {
			SendUpwards("reload_anim_done");
		});
	}

	public void PreventFiring(float seconds)
	{
		m_NextAllowedFireTime = Time.time + seconds;
	}

	public void muzzle_off()
	{
		if (MuzzleFlash != null && MuzzleFlash.renderer != null)
		{
			MuzzleFlash.renderer.enabled = false;
		}
	}

	public void muzzle_zoom()
	{
		if (MuzzleFlash != null && !m_MuzzleZoomed)
		{
			m_MuzzleFlashPosition = MuzzleFlash.transform.localPosition;
			// Where the flash sits while the view is zoomed (the weapon is held at the centre then).
			MuzzleFlash.transform.localPosition = Vector3.zero;
			m_MuzzleZoomed = true;
		}
	}

	public void muzzle_zoom_back()
	{
		if (MuzzleFlash != null && m_MuzzleZoomed)
		{
			MuzzleFlash.transform.localPosition = m_MuzzleFlashPosition;
			m_MuzzleZoomed = false;
		}
	}

	// The message goes to this object and each object above it (the player carries the weapons).
	void SendUpwards(string message)
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			t.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
