using UnityEngine;

// Turns its camera toward the target every frame.
public class SimpleCameraLookAt : MonoBehaviour {
    public Transform target;

    void LateUpdate()
    {
        if (target)
        {
            transform.LookAt(target);
        }
    }
}
