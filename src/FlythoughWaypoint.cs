/*
 * Exposes a waypoint object's world position as a read-only property.
 */
using UnityEngine;

public class FlythoughWaypoint : MonoBehaviour 
{
	//Return the position of the Waypoint GameObject
	public Vector3 CurrentPosition 
	{
		get 
		{
			return transform.position;
		}
	}
}
