/*
 * The first instance becomes the static propshandler, which ParkingHandler calls to start the NPC
 * plane's spline path; later instances leave it unchanged. The DummyPlanes group is shown only
 * while a Player-tagged collider is inside this object's trigger.
 */
using UnityEngine;
using SWS;

public class PropsHandler : MonoBehaviour {

    public GameObject npcplane;
    public static PropsHandler propshandler;
    public GameObject DummyPlanes;
    private void Awake()
    {
        if(!propshandler)
        {
            propshandler = this;
        }
    }


    public void moveplane()
    {
        npcplane.GetComponent<splineMove>().enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            DummyPlanes.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            DummyPlanes.SetActive(false);
        }
    }

}
