/*
 * Base class with small helpers for components that derive from it. UniformScale is the average of
 * the world scale's axes. The SendMessage overloads that take a value skip the call when it is
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class SGT_MonoBehaviour : MonoBehaviour
{
	public float UniformScale
	{
		get
		{
			Vector3 scale = transform.lossyScale;
			
			// For example, a lossy scale of (2, 2, 5) gives 3.
			return (scale.x + scale.y + scale.z) / 3.0f;
		}
	}
	
	public void SendMessage(string methodName, SendMessageOptions options)
	{
		base.SendMessage(methodName, options);
	}
	
	public void SendMessage(string methodName, object value, SendMessageOptions options)
	{
		if (value != null)
		{
			base.SendMessage(methodName, value, options);
		}
	}
	
	public void SendMessage(string methodName, object value)
	{
		if (value != null)
		{
			base.SendMessage(methodName, value);
		}
	}
	
	public virtual void BuildUndoTargets(List<Object> list)
	{
		// Subclasses can override this to add further objects to the list.
		list.Add(this);
	}
}
