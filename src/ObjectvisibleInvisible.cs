using UnityEngine;

//this script will enable or disable the script.
public class ObjectvisibleInvisible : MonoBehaviour {

    void OnBecameInvisible()
    {
        this.enabled = false;
        print("calllllll");
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }
    void OnBecameVisible()
    {
        this.enabled = true;
        print("calllllll222");
        gameObject.GetComponent<MeshRenderer>().enabled = true;
    }
}
