/*
 * Scrolls a horizontal background endlessly by moving this object and a copy of it leftwards each
 * frame. The copy sits one collider width to the right. Once this object has moved a full width
 * past its start, both are shifted right by one width. Start measures the width and the start
 * position, then ResetData builds the copy. ResetData can be called again to snap back and
 * rebuild. Nothing moves while RunGameManagerScript reports that the background should not move.
 */
using UnityEngine;
using MoreMountains.Tools;


/// <summary>
/// 背景スクロール
/// </summary>
namespace MoreMountains.InfiniteRunnerEngine
{	
	/// <summary>
	/// This is the most basic parallax control script.
	/// It recycles an object and clones it at a certain position to give the illusion of an infinite background
	/// This only work of horizontal endlessly scrolling levels
	/// It needs a Collider2D to work, for there to be a space between the object and its clone
	/// </summary>
	public class Parallax : ObjectBounds 
	{
		/// The speed at which the parallax should run (the higher the faster)
		public float ParallaxSpeed;

		protected GameObject _clone;
		protected Vector3 _movement;
		protected Vector3 _initialPosition;
		protected float _width;

		/// <summary>
		/// Initialization
		/// </summary>
		protected virtual void Start()
		{
			
			//Gets the collider's width
			_width = GetBounds().size.x;

			// Must be stored before ResetData, which moves the object back to this position.
			_initialPosition = this.transform.position;
			ResetData();

		}

		/// <summary>
		/// Destroys any earlier copy and snaps back to the start position. It then clones the
		/// object at x + width so the two edges meet; for example, a width of 20 at x 0 puts the
		/// copy at x 20.
		/// </summary>
		public void ResetData()
		{
			//If we've already cloned the object, we destroy it
			if (_clone!=null)
			{
				GameObject.Destroy(_clone);
			}

			transform.position = _initialPosition;
			//We duplicate the object so it can create the illusion of instinity
			_clone=GameObject.Instantiate(gameObject,new Vector3(transform.position.x+_width,transform.position.y,transform.position.z),transform.rotation);
		
			//Since we don't need the clone to also have a parallax script on it, we destroy that component
			Parallax tmpParallaxScript=_clone.GetComponent<Parallax>();
			// Without this the copy would run its own Parallax too, cloning itself and moving a
			// second time each frame.
			GameObject.Destroy(tmpParallaxScript);
		}

		/// <summary>
		/// Every frame, the script moves the object and its clone and checks if it needs to recycle the object
		/// </summary>
		protected virtual void Update() 
		{
			if (!RunGameManagerScript.Instance.CheckHaikeiMove())
			{
				return;
			}
			//We only move the object if the game is in progress
			if (LevelManager.Instance!=null)
			{
				// Example: ParallaxSpeed 5, level speed 10 and deltaTime 0.02 give 5/10*10*0.02 =
				// 0.1 units to the left this frame.
				_movement=Vector3.left*(ParallaxSpeed/10)*LevelManager.Instance.Speed*Time.deltaTime;	
			}
			else
			{
				_movement=Vector3.left*(ParallaxSpeed/10)*Time.deltaTime;	
			}
			
			//We apply the movement to the object and its clone
			_clone.transform.Translate(_movement);
			// Both get the same vector, so the gap between them stays exactly one width.
			transform.Translate(_movement);

			//If the object is out of its initial bounds
			if (this.transform.position.x+_width<_initialPosition.x)
			{
				//We move it and its clone, effectively recycling them
				transform.Translate(Vector3.right*_width);
				// Example: with width 20 and start x 0, at x -20.1 both jump right by 20, this
				// object to -0.1 and the copy to 19.9. The view looks the same as before, so the
				// loop does not show.
				_clone.transform.Translate(Vector3.right*_width);
			}

		}
	}
}
