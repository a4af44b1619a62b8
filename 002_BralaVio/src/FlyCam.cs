/*
 * Flies this object through WaypointCam's static waypoints. Each frame it turns toward the current
 * waypoint, moves along its own forward axis at moveSpeed, and advances to the next waypoint,
 * wrapping back to 0, once the target's local-space distance drops below magnitudeMax.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
    private int currentWaypoint;
    public float rotateSpeed = 1f;
    public float moveSpeed = 10f;
    public float magnitudeMax = 10f;

    void Update()
    {
        // A WaypointCam must fill the array first; while waypoints is null, this check throws.
        if (WaypointCam.waypoints.Length > 0)
        {
            Vector3 target = WaypointCam.waypoints[currentWaypoint].position;
            Vector3 relative = transform.InverseTransformPoint(target);

            Quaternion lookRotation = Quaternion.LookRotation(target - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotateSpeed);

            Vector3 forward = transform.TransformDirection(Vector3.forward);
            transform.position += forward * moveSpeed * Time.deltaTime;

            if (relative.magnitude < magnitudeMax)
            {
                currentWaypoint++;
                if (currentWaypoint >= WaypointCam.waypoints.Length)
                {
                    currentWaypoint = 0;
                }
            }
        }
    }
}
