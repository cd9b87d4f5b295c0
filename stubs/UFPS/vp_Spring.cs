// Replaces the UFPS asset's vp_Spring (written from this repo's callers: called members only).
// A damped spring that pulls State toward RestState once per FixedUpdate and writes the result to a
// transform: as its localPosition, added to its localPosition, or added to its localEulerAngles.
using UnityEngine;

public class vp_Spring
{
	public enum TransformType
	{
		Position,
		PositionAdditive,
		RotationAdditive
	}

	public Vector3 State = Vector3.zero;
	public Vector3 RestState = Vector3.zero;
	// Per axis: the share of the distance to rest added to the velocity each step.
	public Vector3 Stiffness = new Vector3(0.5f, 0.5f, 0.5f);
	// Per axis: the share of the velocity kept each step.
	public Vector3 Damping = new Vector3(0.75f, 0.75f, 0.75f);
	// A velocity slower than this counts as standing still.
	public float MinVelocity = 0.0000001f;
	// The state never goes below this, per axis.
	public Vector3 MinState = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

	Vector3 m_Velocity = Vector3.zero;
	readonly Transform m_Transform;
	readonly TransformType m_Type;

	public vp_Spring(Transform transform, TransformType type)
	{
		m_Transform = transform;
		m_Type = type;
	}

	public void FixedUpdate()
	{
		m_Velocity += Vector3.Scale(RestState - State, Stiffness);
		m_Velocity = Vector3.Scale(m_Velocity, Damping);
		if (m_Velocity.magnitude < MinVelocity)
		{
			m_Velocity = Vector3.zero;
		}
		State = Vector3.Max(State + m_Velocity, MinState);

		switch (m_Type)
		{
			case TransformType.Position:
				m_Transform.localPosition = State;
				break;
			case TransformType.PositionAdditive:
				m_Transform.localPosition += State;
				break;
			case TransformType.RotationAdditive:
				m_Transform.localEulerAngles += State;
				break;
		}
	}

	public void AddForce(Vector3 force)
	{
		m_Velocity += force;
	}

	public void AddForce(float x, float y, float z)
	{
		AddForce(new Vector3(x, y, z));
	}

	public void Stop()
	{
		m_Velocity = Vector3.zero;
	}
}
