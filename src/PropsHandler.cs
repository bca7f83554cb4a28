using UnityEngine;

public class PropsHandler : MonoBehaviour {

    public GameObject npcplane;
    public static PropsHandler propshandler;
    public GameObject DummyPlanes;
    private PropsHandler ()
    {
        if(!propshandler)
        {
            propshandler = this;
        }
    }


    public void moveplane()
    {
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
