// Replaces the UFPS asset's vp_FPSWeapon (written from this repo's callers: called members only).
// The weapon model held before the first-person camera. Two springs carry it to its position and
// rotation offsets: the default ones while wielded, the exit ones (out of view) while being put away
// or brought out. Forces shake it, a fall impact makes it dip. It carries its wield and unwield
// sounds and named states (vp_Component).
using UnityEngine;

public class vp_FPSWeapon : vp_Component
{
	// The offsets the springs are pulling toward now (applied by Refresh).
	public Vector3 PositionOffset = Vector3.zero;
	public Vector3 RotationOffset = Vector3.zero;
	// The offsets while the weapon is wielded.
	public Vector3 DefaultPosition = Vector3.zero;
	public Vector3 DefaultRotation = Vector3.zero;
	// The offsets while it is put away or brought out: below the view, tipped forward.
	public Vector3 PositionExitOffset = new Vector3(0f, -1f, 0f);
	public Vector3 RotationExitOffset = new Vector3(40f, 0f, 0f);
	// How far down a fall impact of 1 pushes the weapon.
	public float PositionKneeling = 0.06f;

	public AudioClip SoundWield;
	public AudioClip SoundUnWield;

	vp_Spring m_PositionSpring;
	vp_Spring m_RotationSpring;

	protected override void Awake()
	{
		base.Awake();
		m_PositionSpring = new vp_Spring(transform, vp_Spring.TransformType.Position);
		m_RotationSpring = new vp_Spring(transform, vp_Spring.TransformType.RotationAdditive);
	}

	void FixedUpdate()
	{
		// The rotation spring adds its state to the rotation, so it starts from none each step.
		transform.localEulerAngles = Vector3.zero;
		m_PositionSpring.FixedUpdate();
		m_RotationSpring.FixedUpdate();
	}

	public override void Refresh()
	{
		m_PositionSpring.RestState = PositionOffset;
		m_RotationSpring.RestState = RotationOffset;
	}

	// Pushes the weapon: a positional and an angular (degrees) kick to its springs.
	public void AddForce(Vector3 position, Vector3 rotation)
	{
		m_PositionSpring.AddForce(position);
		m_RotationSpring.AddForce(rotation);
	}

	// impact is 0..1: the weapon dips by up to PositionKneeling and springs back.
	public void ApplyFallImpact(float impact)
	{
		m_PositionSpring.AddForce(new Vector3(0f, -impact * PositionKneeling, 0f));
	}

	// The springs jump to the current offsets and stop there.
	public void SnapSprings()
	{
		m_PositionSpring.RestState = PositionOffset;
		m_PositionSpring.State = PositionOffset;
		m_PositionSpring.Stop();
		m_RotationSpring.RestState = RotationOffset;
		m_RotationSpring.State = RotationOffset;
		m_RotationSpring.Stop();
	}

	// The model jumps to where its springs hold it, without waiting for the next step.
	public void SnapPivot()
	{
		transform.localPosition = m_PositionSpring.State;
		transform.localEulerAngles = m_RotationSpring.State;
	}

	// The weapon has no zoom of its own: the field of view belongs to vp_FPSCamera (Zoom, SnapZoom).
	public void SnapZoom()
	{
	}

	// The pivot marker is an editing aid; the player shows none.
	public void SetPivotVisible(bool visible)
	{
	}
}
