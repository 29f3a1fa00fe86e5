/*
 * Casts a ray straight up from the object when it is enabled, testing only the four named layers,
 * and moves the object onto whatever it hits plus PositionOffset. Both casts start from the same
 * position before anything moves, so they hit or miss together, and the second Reposition call
 * writes the final position.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// This class will reposition the gameObject based on the first raycast found above 
	/// </summary>
	public class RepositionOnStart2D : MonoBehaviour 
	{
		/// The vertical offset to apply to the repositioned object
		public Vector3 PositionOffset;

		/// The length of the raycast to emit
		protected float RaycastLength=20f;


		/// <summary>
		/// When this object is enabled we cast a ray above it to find a platform and reposition the object
		/// </summary>
		protected virtual void OnEnable()
		{
			RaycastHit2D hit=MMDebug.RayCast(transform.position ,Vector2.up,RaycastLength,(1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("BlockLayer") |
			 1 << LayerMask.NameToLayer("TamaYukaLayer") | 1 << LayerMask.NameToLayer("BariaLayer")),true, Color.gray,false);
			RaycastHit2D hit2=MMDebug.RayCast(transform.position,Vector2.up,RaycastLength,(1 << LayerMask.NameToLayer("Ground") | 1 << LayerMask.NameToLayer("BlockLayer") |
			 1 << LayerMask.NameToLayer("TamaYukaLayer") | 1 << LayerMask.NameToLayer("BariaLayer")),true, Color.gray,false);

			if (hit)
			{
				// The target is the hit collider's transform position (the platform's pivot), not
				// the contact point, so where the object lands depends on how the platform's pivot
				// is placed.
				Reposition(hit.collider.transform.position);
			}
			if (hit2)
			{
				Reposition(hit2.collider.transform.position);
			}
		}

		/// <summary>
		/// Repositions the object based on the raycast and its offset
		/// </summary>
		/// <param name="repositionOrigin">Reposition origin.</param>
		protected virtual void Reposition(Vector3 repositionOrigin)
		{
			// Example: a platform pivot at (10, 2, 0) with PositionOffset (0, 1, 0) puts the
			// object at (10, 3, 0).
			Vector3 newPosition;
			newPosition.x = repositionOrigin.x + PositionOffset.x;
			newPosition.y = repositionOrigin.y + PositionOffset.y;
			newPosition.z = repositionOrigin.z + PositionOffset.z;
			transform.position = newPosition;
		}
	}
}
