// Stand-ins for the outside assets: the waypoint mover (SWS), the car camera (RCC_Camera), the minimap
// (bl_MiniMapItem) and the water physics (Boat); only what the scripts call.
using UnityEngine;

namespace SWS
{
    // While enabled, moves its transform along the waypoints of its path, one after the other.
    public class splineMove : MonoBehaviour
    {
        public PathManager pathContainer;
        public float speed = 5;
        int point;

        void Update()
        {
            if (pathContainer == null || point >= pathContainer.transform.childCount) return;
            var target = pathContainer.transform.GetChild(point).position;
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            if ((transform.position - target).sqrMagnitude < 1e-6f) point++;
        }
    }

    // Its child transforms are the waypoints.
    public class PathManager : MonoBehaviour { }

    public class WaypointManager : MonoBehaviour { }
}

public class RCC_Camera : MonoBehaviour { }

public class Boat : MonoBehaviour { }

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool inmediate)
    {
        Debug.Log("Minimap: item of " + gameObject.name + " removed");
        Destroy(this);
    }
}
