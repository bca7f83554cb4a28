/*
 * Holds the parking UI references and publishes the first instance as puh in Start, where
 * ParkingHandler reads them. Vehicle_Controls shows or hides the control panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingUIHandler : MonoBehaviour {
    public Text objectiveText;
    public Text notificationText;
    public Image parkingfillerImage;
    public GameObject vehicleControls;
    public static ParkingUIHandler puh;

    private void Start()
    {
        if (!puh)
        {
            puh = this;
        }
    }
    public void Vehicle_Controls(bool flag)
    {
        if (gameObject)
        {
            vehicleControls.SetActive(flag);
        }
    }
}
