/*
 * Sits on a parking spot and records which vehicle sensor entered it first. The once latch keeps
 * the first of FrontTrigger or BackTrigger and ignores the other until the front sensor leaves,
 * which clears both. ParkingHandler reads these flags for reverse parking.
 */
using UnityEngine;

public class ParkingTrigger : MonoBehaviour {
    public bool BackTrigger;
    public bool FrontTrigger;
    public bool once;
    public Gameplay_Script_Handler Gsh;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "FrontTrigger")
        {
            if (!once)
            {
                once = true;
                FrontTrigger = true;
            }
        }
        else if (other.gameObject.tag == "BackTrigger")
        {
            if (!once)
            {
                once = true;
                BackTrigger = true;
            }

        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "FrontTrigger")
        {
            once = false;
            FrontTrigger = false;
            BackTrigger = false;
        }
    }

    private void OnDisable()
    {
        GetComponent<bl_MiniMapItem>().DestroyItem(true);
    }
}
