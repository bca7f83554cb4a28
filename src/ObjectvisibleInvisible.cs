/*
 * When Unity reports the renderer leaving view, the script disables itself and forces the
 * MeshRenderer off; returning to view reverses both.
 */
using UnityEngine;

//this script will enable or disable the script.
public class ObjectvisibleInvisible : MonoBehaviour {

    void OnBecameInvisible()
    {
        this.enabled = false;
        print("calllllll");
        gameObject.GetComponent<MeshRenderer>().forceRenderingOff = true;
    }
    void OnBecameVisible()
    {
        this.enabled = true;
        print("calllllll222");
        gameObject.GetComponent<MeshRenderer>().forceRenderingOff = false;
    }
}
