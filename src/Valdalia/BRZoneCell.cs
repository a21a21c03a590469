/*
 * Makes a circular trigger area that raises one event when a player body's collider enters it and
 * another when it leaves. Awake turns the required components into a kinematic trigger and moves
 * the object onto its own layer, and UpdateZoneCell then moves and resizes the circle. A body
 * attached while already outside crosses no edge and so gets no trigger call, so
 * CheckPlayerBodyInZone raises the exit event for it from a distance test instead.
 */
using System;
using UnityEngine;

namespace Valdalia
{
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(CircleCollider2D))]
	public class BRZoneCell : MonoBehaviour
	{
		public event Action<IPlayerBody> OnBodyEnterSafeZone;
		public event Action<IPlayerBody> OnBodyExitSafeZone;

		public CircleCollider2D Collider { get; private set; }
		public Transform CachedTransform { get; private set; }

		public Vector2 Center { get; private set; }
		public float Radius { get; private set; }

		private void Awake()
		{
			GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			Collider = GetComponent<CircleCollider2D>();
			Collider.isTrigger = true;
			CachedTransform = transform;
			gameObject.layer = LayersConstants.BRZoneCell;
		}

		private void OnTriggerEnter2D(Collider2D collision)
		{
			// GetComponentInParent also searches ancestors, so a collider on a child of the body
			// still resolves to that body.
			var playerBody = collision.GetComponentInParent<IPlayerBody>();

			if (!playerBody.IsNull())
			{
				OnBodyEnterSafeZone?.Invoke(playerBody);
			}
		}

		private void OnTriggerExit2D(Collider2D collision)
		{
			var playerBody = collision.GetComponentInParent<IPlayerBody>();

			if (!playerBody.IsNull())
			{
				OnBodyExitSafeZone?.Invoke(playerBody);
			}
		}

		public void CheckPlayerBodyInZone(BodyAttachedSignal signal)
		{
			IPlayerBody body = signal.PlayerBody;

			if (body.IsNull())
			{
				return;
			}
			
			if (!IsPlayerInZone(body))
			{
				OnBodyExitSafeZone?.Invoke(body);
			}
		}

		public void EnableCollider(bool isEnabled)
		{
			Collider.enabled = isEnabled;
		}

		public void UpdateZoneCell(Vector2 center, float radius)
		{
			Center = center;
			Radius = radius;
			UpdateCellParams();
		}
		
		private void UpdateCellParams()
		{
			CachedTransform.position = Center;
			Collider.radius = Radius;
		}
		
		private bool IsPlayerInZone(IPlayerBody playerBody)
		{
			// Squared distances avoid a square root; e.g. centre (0,0), radius 3, body at (2,2): 8
			// < 9, so inside, while a body exactly on the edge counts as outside.
			float distance = (CachedTransform.position.ToVector2() - playerBody.Position).SqrMagnitude();
			float collisionDistance = Collider.radius * Collider.radius;
			return distance < collisionDistance;
		}
	}
}
