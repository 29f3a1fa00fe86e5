/*
 * Each frame asks LevelManager whether the pooled object's bounds are at least
 * DestroyDistanceBehindBounds behind the recycle limit, and if so calls the object's Destroy.
 * LevelManager.Instance must be set, because it is used here without a check.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// This script automatically sends a pooled object to its pool when it goes out of bounds
	/// </summary>
	[RequireComponent(typeof(PoolableObject))]
	public class OutOfBoundsRecycle : MonoBehaviour 
	{		
		/// The minimum distance behind the bounds the object needs to be before being recycled (in world units)
		public float DestroyDistanceBehindBounds=5f;

		/// <summary>
		/// On Update we check if the object is out of bounds. If yes, we check if it's far enough behind for us to destroy it
		/// </summary>
		protected virtual void Update () 
		{
			if(LevelManager.Instance.CheckRecycleCondition(GetComponent<PoolableObject>().GetBounds(), DestroyDistanceBehindBounds))
			{
				GetComponent<PoolableObject>().Destroy();
			}
		}
	}	
}
