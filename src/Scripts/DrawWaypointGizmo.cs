/*
 * Draws a radius-1 sphere in the scene view at this object and at every child transform.
 */
using UnityEngine;

public class DrawWaypointGizmo : MonoBehaviour
{
	public void OnDrawGizmos () {
		Component[] allWaypoints = gameObject.GetComponentsInChildren (typeof(Transform));
		foreach (Component waypoint in allWaypoints) {
			Gizmos.DrawSphere (waypoint.transform.position, 1);
		}
	}
}
