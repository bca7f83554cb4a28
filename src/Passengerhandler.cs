/*
 * Runs the passenger stop when ParkingHandler raises walkpassenger: it enables a passenger camera,
 * opens the bus door, disables vehicle controls and sends each passenger along a spline path.
 * Start points every passenger's splineMove at the first path under the WaypointManager object. A
 * coroutine then closes the door, destroys the passengers and turns the camera off. The level
 * config then decides whether the level ends or the bus is handed back to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class Passengerhandler : MonoBehaviour {

    public GameObject Camera;
    public GameObject Passengers;
    public Gameplay_Script_Handler Gsh;
    public GameObject PassengerWaypoints;
    private ParkingUIHandler puh;
    private void OnEnable()
    {
       
        // All three handlers share the one static event, so a single full parking fill starts
        // walking, door opening and control hiding together.
        ParkingHandler.walkpassenger += MakePassengersWalk;
        ParkingHandler.walkpassenger += OpenDoors;
        ParkingHandler.walkpassenger += Disablevehicle;
    }
    // Use this for initialization
    void Start () {
        // The passenger camera is child 0 of the player bus, so the bus hierarchy order matters.
        Camera = Gameplay_Script_Handler.gsh.playerbus.transform.GetChild(0).gameObject;
        PassengerWaypoints = FindObjectOfType<WaypointManager>().gameObject;
        Passengers = GameObject.FindGameObjectWithTag("Passenger");
        // Each child of the Passenger-tagged object must carry a splineMove component.
        for (int i=0; i<Passengers.transform.childCount;i++)
        {
            Passengers.transform.GetChild(i).GetComponent<splineMove>().pathContainer =
                PassengerWaypoints.transform.GetChild(0).GetComponent<PathManager>();
        }
	}

    public void MakePassengersWalk()
    {
        Camera.SetActive(true);
        
        for (int i = 0; i< Passengers.transform.childCount;i++)
        {
            Passengers.transform.GetChild(i).GetComponent<Animator>().SetBool("isWalking", true);
           Passengers.transform.GetChild(i).GetComponent<splineMove>().enabled = true;
        }
        StartCoroutine(Turnoff_Passengers());
    }


    IEnumerator Turnoff_Passengers()
    {
        // Passengers have six seconds to walk before they are removed.
        yield return new WaitForSeconds(6);
        CloseDoor();


        for (int i = 0; i < Passengers.transform.childCount; i++)
        {
         // Destroy is delayed by 0.1 seconds, so childCount stays the same while this loop runs.
         Destroy(Passengers.transform.GetChild(i).gameObject, 0.1f);
        }


        // The camera stays on for another 0.4 seconds after the passengers are destroyed.
        yield return new WaitForSeconds(0.4f);
        Camera.SetActive(false);

        // Only pick-only and drop-only levels end here. Pick-and-drop levels give control back to
        // the bus, and any other mix of flags does nothing further.
        if(Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].pick == true && 
            Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].pickAndDrop == false &&
            Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].drop == false)
        {
            Gsh.level_complete_dailoug();
        }
        else if (Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].pick == false &&
            Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].pickAndDrop == false &&
            Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].drop == true)
        {
            Gsh.level_complete_dailoug();
        }
        else if (Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].pick == false &&
            Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].pickAndDrop == true &&
            Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].drop == false)
        {
            EnablePasengerInVehicle();

        }




    }

    public void EnablePasengerInVehicle()
    {
        // Undoes the freeze set by ParkingHandler so the bus can drive to the next spot.
        Gameplay_Script_Handler.gsh.playerbus.GetComponent<Rigidbody>().isKinematic = false;
        Gameplay_Script_Handler.gsh.show_all_game_play_buttons();
        puh = FindObjectOfType<ParkingUIHandler>();
        puh.Vehicle_Controls(true);
    }


    public void OpenDoors()
    {
        if (!Gameplay_Script_Handler.gsh.playerbus.GetComponent<Animator>().GetBool("IsOpenDoor"))
        {
            Gameplay_Script_Handler.gsh.playerbus.GetComponent<Animator>().SetBool("IsOpenDoor", true);
        }
    }
    public void CloseDoor()
    {
        Gameplay_Script_Handler.gsh.playerbus.GetComponent<Animator>().SetBool("IsOpenDoor", false);
        Gameplay_Script_Handler.gsh.playerbus.transform.GetChild(1).gameObject.SetActive(true);
    }
    void Disablevehicle()
    {
        puh = FindObjectOfType<ParkingUIHandler>();
        puh.Vehicle_Controls(false);
    }
	private void OnDisable()
	{
        ParkingHandler.walkpassenger -= MakePassengersWalk;
        ParkingHandler.walkpassenger -= OpenDoors;
        ParkingHandler.walkpassenger -= Disablevehicle;
    }
}
