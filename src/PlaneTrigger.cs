/*
 * Enables the Boat component on this object while a Player-tagged collider is inside its trigger,
 * and disables it when that collider leaves.
 */
using UnityEngine;

public class PlaneTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            this.gameObject.GetComponent<Boat>().enabled = true;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            this.gameObject.GetComponent<Boat>().enabled = false;
        }
    }
}
