/*
 * Scrolls a texture across this renderer by advancing the horizontal main texture offset each
 * frame, scaled by LevelManager speed when one exists. The vertical offset read at Start is kept.
 */
using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// This script allows one to apply a parallax offset on a background object
	/// You'll have to specify a speed and the renderer will apply a texture offset in real time
	/// </summary>
	public class ParallaxOffset : MonoBehaviour 
	{	
		/// specifies how fast the texture needs to move over the object. Use this to create parallax
		public float Speed;
		/// <summary>
		/// Each instance overwrites this in Start, so with several layers it holds the one that
		/// started last.
		/// </summary>
		public static ParallaxOffset CurrentParallaxOffset;

		protected float _position;
		protected float yOffset;

		/// <summary>
		/// On Start we grab the y offset of our object
		/// </summary>
		protected virtual void Start()
		{
			CurrentParallaxOffset = this;
			//We store our y offset
			yOffset=GetComponent<Renderer>().material.mainTextureOffset.y;
		}

		/// <summary>
		/// On Update we move our parallax layer
		/// </summary>
		protected virtual void Update() 
		{	
			//If the game is playing, we apply the parallax
			if (LevelManager.Instance!=null)
			{
				// Example: Speed 3, level speed 10 and deltaTime 0.02 add 3/300*10*0.02 = 0.002
				// this frame.
				_position+=Speed/300*LevelManager.Instance.Speed*Time.deltaTime;	
			}
			else
			{
				_position+=Speed/300*Time.deltaTime;			
			}
			
			if (_position>1)
			{
				// On a repeating texture, offsets 1.2 and 0.2 look the same, so subtracting one
				// keeps the value small without a visible jump.
				_position--;
			}
			//We pass the offset to the texture
			GetComponent<Renderer>().material.mainTextureOffset=new Vector2(_position,yOffset);	

		}
	}
}
