/*
 * Abstract base whose lifecycle its caller drives: each public Init, Destroy, Update, FixedUpdate
 * and LateUpdate forwards to a protected virtual hook, which is empty unless a subclass overrides
 * it.
 */
using UnityEngine;

public abstract class ObjectBase
{
	public void Init()
	{
		OnInit();
	}

	public void Destroy()
	{
		OnDestroy();
	}

	public void Update(float deltaTime)
	{
		OnUpdate(deltaTime);
	}

	public void FixedUpdate(float deltaTime)
	{
		OnFixedUpdate(deltaTime);
	}

	public void LateUpdate(float deltaTime)
	{
		OnLateUpdate(deltaTime);
	}

	#region Virtual Function

	protected virtual void OnInit()
	{

	}

	protected virtual void OnDestroy()
	{

	}

	protected virtual void OnUpdate(float deltaTime)
	{

	}

	protected virtual void OnFixedUpdate(float deltaTime)
	{

	}

	protected virtual void OnLateUpdate(float deltaTime)
	{

	}

	#endregion
}
