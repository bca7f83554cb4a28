using UnityEngine;

// Sits on the vehicle's front and back trigger objects; isTrigger tells whether that end is inside a parking spot.
public class CheckingTrigger : MonoBehaviour {
    public bool isTrigger;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ParkingSpot")
        {
            isTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "ParkingSpot")
        {
            isTrigger = false;
        }
    }
}
