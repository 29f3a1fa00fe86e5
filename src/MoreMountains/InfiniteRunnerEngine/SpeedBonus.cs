/*
 * When picked up, asks LevelManager to multiply world speed by SpeedFactor for EffectDuration
 * seconds; with the defaults, speed doubles for five seconds. It does nothing when no LevelManager
 * exists.
 */
using UnityEngine;
using MoreMountains.InfiniteRunnerEngine;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// A class to inherit from when I want to make new SpeedBonus 
	/// </summary>
	public class SpeedBonus : PickableObject 
	{	
		/// the speed multiplier to apply to the world speed
		public float SpeedFactor=2f;

		/// the duration to keep that speed up for
		public float EffectDuration=5f;

		/// <summary>
		/// On ObjectPicked, we call the TemporarilyMultiplySpeed method in our LevelManager
		/// </summary>
		protected override void ObjectPicked()
		{
			if (LevelManager.Instance==null)
			{
				return;
			}
			LevelManager.Instance.TemporarilyMultiplySpeed(SpeedFactor,EffectDuration);
		}
	}
}
