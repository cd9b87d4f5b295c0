using UnityEngine;

/// <summary>
/// A placed sentry gun: every FIRE_INTERVAL seconds it hits the nearest zombie within RANGE with
/// its attack power, a round from its stock each time, and goes when the stock is spent.
/// </summary>
[System.Serializable]
public class sentry_gun : MonoBehaviour {

	const float FIRE_INTERVAL = 0.2f;
	const float RANGE = 20f;
	// The sentry's shop icon id, under which its kills are counted.
	const int WEAPON_ID = 110;

	public NetworkPlayer owner;
	public int stock_ammo;
	public float attack_power;

	float fire_wait;

	public void Update() {
		fire_wait -= Time.deltaTime;
		if (fire_wait > 0) return;
		GameObject target = null;
		float target_dist = RANGE;
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy")) {
			float dist = Vector3.Distance(enemy.transform.position, transform.position);
			if (dist <= target_dist) {
				target = enemy;
				target_dist = dist;
			}
		}
		if (target == null) return;
		fire_wait = FIRE_INTERVAL;
		target.SendMessage("Damage", new BulletMes(owner, WEAPON_ID, attack_power, transform.position), SendMessageOptions.DontRequireReceiver);
		stock_ammo--;
		if (stock_ammo <= 0) Destroy(gameObject);
	}
}
