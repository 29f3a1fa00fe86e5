/*
 * Holds an entry point, an exit point and a flag telling whether they have been computed, for
 * other code to set and read. Start and Update are empty here.
 */
using UnityEngine;

/// <summary>
/// This class handles the notion of gap between spawned objects
/// </summary>
public class LinkedSpawnedObject : MonoBehaviour 
{
	/// The entry point of the object
	public Vector3 In;
	/// The exit point of the object
	public Vector3 Out;

	/// Whether or not its In/Out has been calculated
	public bool InOutSetup {get;set;}

	protected virtual void Start()
	{
		
	}
	
	protected virtual void Update() 
	{

	}

}
