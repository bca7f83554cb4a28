/*
 * Drives a parking objective for the vehicle this component sits on. While the vehicle stays in a
 * ParkingSpot trigger with the required sensors touching, a shared fill image grows, and a full
 * fill either finishes the level or starts a passenger stop. Start pulls UI references from
 * ParkingUIHandler.puh, finds the camera, the gameplay handler and the passenger handler, and
 * spawns the first parking spot. The static walkpassenger event links the parts: raising it spawns
 * the next spot through ParkingEnabler and lets Passengerhandler run the passenger stop. Reverse
 * parking checks which sensor entered the spot first, as recorded by ParkingTrigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParkingHandler : MonoBehaviour
{
   
    public delegate void Passengerwalker();
    /// <summary>
    /// Static, so every subscribed handler in the scene runs when a passenger stop reaches a full
    /// fill.
    /// </summary>
    public static event Passengerwalker walkpassenger;
    public bool IsSimple;
    public bool IsReverse;
    public bool IsParallel;
    public GameObject Fronttrigger;
    public GameObject BackTrigger;
    public Image ParkingImage;
    public Text Notification_text;
    bool Once;
    public Gameplay_Script_Handler Gsh;

    public GameObject Gp_Control;

    public GameObject Parking1;
    public GameObject Parking2;

    public GameObject Vehicle1;
    public GameObject Vehicle2;

    public RCC_Camera rccamera;
    public bool ispassenger;
    public GameObject Passengers;
    /// <summary>
    /// Selects the spot ParkingEnabler spawns next: 1 at Start, 2 after the first passenger stop.
    /// </summary>
    int parkin_no;
    private void OnEnable()
    {
        walkpassenger += ParkingEnabler;
    }
    // Use this for initialization
    void Start()
    {
        // ParkingUIHandler assigns puh in its own Start, which must already have run or these
        // reads fail.
        ParkingImage = ParkingUIHandler.puh.parkingfillerImage;
        Notification_text = ParkingUIHandler.puh.notificationText;
        Gp_Control = ParkingUIHandler.puh.vehicleControls;
        rccamera = GameObject.FindGameObjectWithTag("RccCamera").GetComponent<RCC_Camera>();
        Gsh = FindObjectOfType<Gameplay_Script_Handler>();
        Passengers = FindObjectOfType<Passengerhandler>().gameObject;
      parkin_no = 1;
       // With parkin_no at 1, this spawns Parking1 at the level's parkingpos1.
       ParkingEnabler();
        if (IsSimple)
        {
            Fronttrigger.SetActive(true);
            BackTrigger.SetActive(true);
        }
        else if (IsReverse)
        {
            BackTrigger.SetActive(true);
            Fronttrigger.SetActive(true);
        }

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "ParkingSpot")
        {
            // Entering a spot restarts the fill from empty.
            ParkingImage.enabled = true;
            ParkingImage.fillAmount = 0;
        }
        else if (other.gameObject.tag == "TriggerForPlane")
        {
            // A separate trigger tag starts the NPC plane's path through PropsHandler.
            PropsHandler.propshandler.moveplane();

        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "ParkingSpot")
        {
            if (IsSimple)
            {
                // Both sensors must report isTrigger before progress counts. Each physics step
                // adds 0.001, so a full bar takes 1000 steps inside the spot.
                if (Fronttrigger.GetComponent<CheckingTrigger>().isTrigger == true && BackTrigger.GetComponent<CheckingTrigger>().isTrigger == true)
                {
                    if (ParkingImage.fillAmount < 1)
                    {
                        ParkingImage.fillAmount += 0.001f;
                    }
                    else if (ParkingImage.fillAmount >= 1)
                    {
                        // Hides the whole fill UI group, not just the image.
                        ParkingImage.transform.parent.gameObject.SetActive(false);
                        ParkingImage.enabled = false;
                        // A full fill with ispassenger set counts as a passenger stop; clearing
                        // the flag makes the next full fill complete the level.
                        if (ispassenger)
                        {
                          
                            ispassenger = false;
                           
                            // Incremented before the event is raised, so ParkingEnabler, called
                            // through walkpassenger, spawns Parking2 instead of Parking1.
                            parkin_no += 1;
                            // Removes the spot just used after 0.3 seconds by destroying the
                            // parent of the first ParkingTrigger found.
                            Destroy(FindObjectOfType<ParkingTrigger>().transform.parent.gameObject, 0.3f);
                            // Freezes the bus physics while passengers move; Passengerhandler
                            // undoes this only on pick-and-drop levels.
                            Gsh.playerbus.GetComponent<Rigidbody>().isKinematic = true;
                            Gsh.hide_all_game_play_buttons();
                            if (walkpassenger != null)
                            {
                                walkpassenger();
                            }
                            // Resets the bar so the next spot starts from empty.
                            ParkingImage.fillAmount = 0;
                        }
                        else
                        {
                            Gsh.level_complete_dailoug();
                        }
                    }

                }
            }
            else if (IsReverse)
            {
            if (BackTrigger.GetComponent<CheckingTrigger>().isTrigger == true)
            {
                // The spot records which vehicle sensor entered it first. Only a back-first entry
                // with both sensors touching fills the bar, while a front-first entry shows Wrong
                // Parking.
                if (other.gameObject.GetComponent<ParkingTrigger>().BackTrigger == true)
                {
                    if (Fronttrigger.GetComponent<CheckingTrigger>().isTrigger == true)
                    {
                        if (ParkingImage.fillAmount < 1)
                        {
                            ParkingImage.fillAmount += 0.001f;
                            
                        }
                        else if (ParkingImage.fillAmount >= 1)
                        {
                            ParkingImage.transform.parent.gameObject.SetActive(false);
                            ParkingImage.enabled = false;
                            Notification_text.text = "Now take camper trailor to the Forest";
                            StartCoroutine(Delay_ToDisAbleText());

                        }
                    }

                }
                else if (other.gameObject.GetComponent<ParkingTrigger>().FrontTrigger == true)
                {
                    Notification_text.text = "Wrong Parking";
                    StartCoroutine(Delay_ToDisAbleText());
                }
            }
            }
        }




    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "ParkingSpot")
        {
            // Leaving the spot loses all progress, so the fill must be completed in one stay.
            ParkingImage.fillAmount = 0;
        }
    }

   

    public void ParkingEnabler()
    {
         // A parkin_no other than 1 or 2 spawns nothing. Spawn positions come from the level
         // config picked by selectedLevel_Prefs.
         if (parkin_no ==1)
           {
            Transform pos = Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].parkingpos1.transform;
            Instantiate(Parking1, pos.position, pos.rotation);
        }
        else if(parkin_no ==2)
        {
            Transform pos = Gameplay_Script_Handler.gsh.lbconfig[Gameplay_Script_Handler.gsh.selectedLevel_Prefs].parkingpos2.transform;
            Instantiate(Parking2, pos.position, pos.rotation);

        }
    }

    IEnumerator Delay_ToDisAbleText()
    {
        // Shows the notification for 1.3 seconds.
        Notification_text.enabled = true;
        yield return new WaitForSeconds(1.3f);
        Notification_text.enabled = false;
        StopCoroutine(Delay_ToDisAbleText());
    }
    private void OnDisable()
    {
        walkpassenger -= ParkingEnabler;
    }
}
