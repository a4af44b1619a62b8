/*
 * Gathers the Transforms of this object and its children into a static array that FlyCam follows,
 * and draws each one as a solid sphere and a wire sphere gizmo.
 */
using UnityEngine;

public class WaypointCam : MonoBehaviour
{
    public static Transform[] waypoints;
    public Color WaypointsColor = new Color(1f, 0f, 0f, 1f);
    public bool draw = true;

    void Awake()
    {
        // The array is static, so with several WaypointCam objects the last one to wake sets it.
        // The array includes this object's own Transform.
        waypoints = gameObject.GetComponentsInChildren<Transform>();
    }

    void OnDrawGizmos()
    {
        if (draw)
        {
            waypoints = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform waypoint in waypoints)
            {
                Gizmos.color = WaypointsColor;
                Gizmos.DrawSphere(waypoint.position, 1f);
                Gizmos.color = WaypointsColor;
                Gizmos.DrawWireSphere(waypoint.position, 6f);
            }
        }
    }
}
