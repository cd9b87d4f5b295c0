// Replaces the UFPS asset's vp_Component (written from this repo's callers: called members only).
// Base of the first-person camera, controller, weapon and shooter: the frame's delta scaled to 60 fps
// and named states that can be switched on and off (a state here is only its name).
using System.Collections.Generic;
using UnityEngine;

public class vp_Component : MonoBehaviour
{
	// 1 at 60 fps, 2 at 30 fps: movement written per 60 fps frame is multiplied by it.
	protected float m_Delta = 1f;

	vp_StateManager m_StateManager = new vp_StateManager();

	public vp_StateManager StateManager { get { return m_StateManager; } }

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		m_Delta = Time.deltaTime * 60f;
	}

	// Re-applies the component's settings after they changed.
	public virtual void Refresh()
	{
	}

	public void SetState(string state, bool isEnabled)
	{
		m_StateManager.SetState(state, isEnabled);
	}

	public bool StateEnabled(string state)
	{
		return m_StateManager.StateEnabled(state);
	}

	public void ResetState()
	{
		m_StateManager.Reset();
	}

	// Allows or blocks a state on this component and on every vp_Component below it.
	public void AllowStateRecursively(string state, bool isAllowed)
	{
		foreach (vp_Component c in GetComponentsInChildren<vp_Component>())
		{
			c.m_StateManager.AllowState(state, isAllowed);
		}
	}
}

// The states of one vp_Component: the enabled names and the blocked names.
public class vp_StateManager
{
	readonly HashSet<string> m_Enabled = new HashSet<string>();
	readonly HashSet<string> m_Blocked = new HashSet<string>();

	public void SetState(string state, bool isEnabled)
	{
		if (isEnabled && !m_Blocked.Contains(state))
			m_Enabled.Add(state);
		else
			m_Enabled.Remove(state);
	}

	public bool StateEnabled(string state)
	{
		return m_Enabled.Contains(state);
	}

	public void AllowState(string state, bool isAllowed)
	{
		if (isAllowed)
		{
			m_Blocked.Remove(state);
		}
		else
		{
			m_Blocked.Add(state);
			m_Enabled.Remove(state);
		}
	}

	// Back to the default state: every state off.
	public void Reset()
	{
		m_Enabled.Clear();
	}
}
