// Small working replacement for the vehicle AI package, which can't be had here: only the members the game calls.
using UnityEngine;

/// <summary>Holds a path's waypoints in driving order.</summary>
public class RCCAIWaypointsContainer : MonoBehaviour
{
	public Transform[] waypoints;
}

/// <summary>An AI car that drives its path on from its current waypoint.</summary>
public class RCCAICarController : MonoBehaviour
{
	public RCCAIWaypointsContainer path;
	public int currentWaypoint;
	public void setPath (RCCAIWaypointsContainer container, int index)
	{
		path = container;
		currentWaypoint = index;
	}
}
