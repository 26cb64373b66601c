/*
 * Drags a physics object through a spring joint on a hidden kinematic helper body. On drag start
 * it notifies the target root's IDragHandlers, creates the helper once and places it at the hit
 * point. It then connects the target's Rigidbody. A coroutine raises the target's drag while
 * dragging and moves the helper each frame. In parallel mode the helper stays on the camera ray at
 * the grab distance; in onGround mode it sits heightToGround above the ground hit.
 */
using System.Collections;
using UnityEngine;
using Torvalio;

/// <summary>
/// управление метательным оружием
/// </summary>
public class DragWeapon: RayCastDrag
{
	#region Events
	public enum TypeAxisDrag
	{
		parallel,
		onGround
	}
	#endregion

	#region Fields
	/// <summary>
	/// Spring strength, damping and maximum stretch copied onto the joint at each drag start.
	/// </summary>
	[SerializeField] private float k_Spring = 500f;
	[SerializeField] private float k_Damper = 5f;
	/// <summary>
	/// Temporary drag values applied to the held body; its own values are restored afterwards.
	/// </summary>
	[SerializeField] private float k_Drag   = 10f;
    [SerializeField] private float k_AngularDrag = 5f;
    [SerializeField] private float k_Distance = 0.2f;

	[SerializeField] private float heightToGround = 0.5f;

	[SerializeField] private LayerMask maskGround;

	private SpringJoint m_SpringJoint;

	[SerializeField] private TypeAxisDrag typeAxisDrag;

	private IDragHandlers iDragHandlers;
	#endregion

	#region Properties
	public override GameObject TargetDrag 
	{
		get
		{
			return base.TargetDrag;
		}
		set{
			base.TargetDrag = value;
			if (value == null) return;

			// Drag callbacks are looked up on the root object, so they may live on a parent of the
			// hit collider.
			iDragHandlers = value.transform.root.gameObject.GetInterface<IDragHandlers>();

			if (m_SpringJoint != null)
			{
				// Retargets an existing joint immediately; before the first drag, OnStartDrag
				// creates the joint and connects it.
				m_SpringJoint.connectedBody =  value.GetComponent<Rigidbody>();
			}
		}
	}

	private bool Dragable
	{
		get {
			return iDragHandlers != null && iDragHandlers.Dragable;
		}
	}
	#endregion

	#region Methods

	protected override void OnStartDrag()
	{
		base.OnStartDrag();
		if (iDragHandlers != null)
			iDragHandlers.OnBeginDrag(this);

		// The helper is created lazily and reused for every later drag.
		if (!m_SpringJoint)
		{
			var go = new GameObject("Rigidbody dragger");
			var body = go.AddComponent<Rigidbody>() ;
			m_SpringJoint = go.AddComponent<SpringJoint>();
			// Kinematic, so the helper follows the set positions and only the connected body is
			// pulled by the spring.
			body.isKinematic = true;
		}

		m_SpringJoint.transform.position = lastHit.point;
		m_SpringJoint.anchor = Vector3.zero;
		m_SpringJoint.spring = k_Spring;
		m_SpringJoint.damper = k_Damper;
        m_SpringJoint.maxDistance = k_Distance;
		m_SpringJoint.connectedBody = TargetDrag.GetComponent<Rigidbody>();

        // Passes the hit distance, so in parallel mode the object stays at the depth it was
        // grabbed from.
        StartCoroutine("DragObject", lastHit.distance);
	}

	void OnDrawGizmosSelected()
	{
		if (!cam) cam = Camera.main;

		// Editor preview: casts onto the ground mask and, when a joint exists, moves it to the
		// onGround target point.
		if (Physics.Raycast(lastRay, out hits[hits.Length - 1], Mathf.Infinity, maskGround))
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(lastRay.origin, lastHit.point);

			Gizmos.color = Color.red;
			Gizmos.DrawRay(lastHit.point, lastHit.normal);

			if (m_SpringJoint != null)
			{
				Gizmos.color = Color.yellow;
				Vector3 newPostion;

				{
					var targetPosition = lastHit.point + lastHit.normal * heightToGround;
					m_SpringJoint.transform.position = targetPosition;
					newPostion = targetPosition;
				}

				Gizmos.DrawSphere(newPostion, 0.2f);
			}

		}
	}


	private IEnumerator DragObject(float distance)
	{
		// Saved so the body's own drag settings return once dragging stops.
		var oldDrag = m_SpringJoint.connectedBody.drag;
		var oldAngularDrag = m_SpringJoint.connectedBody.angularDrag;
		m_SpringJoint.connectedBody.drag = k_Drag;
		m_SpringJoint.connectedBody.angularDrag = k_AngularDrag;

		while (isDragNow)
		{
			if (typeAxisDrag == TypeAxisDrag.parallel)
			{
				m_SpringJoint.transform.position = lastRay.GetPoint(distance);
			}
			else
			{
				RaycastHit groundHit;
				// If the ground ray misses, the helper keeps its last position for that frame.
				if (Physics.Raycast(lastRay, out groundHit, Mathf.Infinity, maskGround))
				{
					var targetPosition = groundHit.point + groundHit.normal * heightToGround;
					m_SpringJoint.transform.position = targetPosition;
				}
			}

			yield return null;
		}

		// The body may have been destroyed during the drag, so restoration happens only if it
		// still exists.
		if (m_SpringJoint.connectedBody)
		{
			m_SpringJoint.connectedBody.drag = oldDrag;
			m_SpringJoint.connectedBody.angularDrag = oldAngularDrag;
			m_SpringJoint.connectedBody = null;
		}
	}
	#endregion
}
