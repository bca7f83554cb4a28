/*
 * Detects when this object reaches a goal trigger and plays a short finish sequence before asking
 * the gameplay handler to show the level-complete dialog. Normal levels finish on the first entry.
 * Landing levels finish only while the object stays inside the goal below a speed limit. The
 * collided flag stops either sequence from starting twice. Entering a plane trigger instead
 * forwards to the props handler found in Start.
 */
using UnityEngine;
using System.Collections;

public class LevelComplete_EventHandler : MonoBehaviour {

	public bool collided;

	public bool landingLevel;

	private PropsHandler proshand;
	
	void Start () {
		proshand = FindObjectOfType<PropsHandler>();
	}

	void OnTriggerEnter(Collider col)
	{

		if (col.transform.CompareTag("LevelComplete_Call") && !collided && !landingLevel)
		{
			collided = true;

			StartCoroutine(delayedlevelComplete(col.gameObject));
        } 
		else if (col.gameObject.tag == "TriggerForPlane")
		{
			proshand.moveplane();
		}

	}

	void OnTriggerStay(Collider col)
	{
		if (col.transform.CompareTag("LevelComplete_Call") && !collided && landingLevel)
		{
			// A squared speed under 15 means a speed under about 3.87 units per second, read from
			// this object's Rigidbody.
			if (GetComponent<Rigidbody>().velocity.sqrMagnitude < 15)
			{
				collided = true;
				StartCoroutine(delayedlevelComplete_Landing(col.gameObject));
			}
		}
	}

	IEnumerator delayedlevelComplete(GameObject goal)
	{
		Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
		if (!goal.name.Contains("Ring"))
			goal.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
		else
			goal.GetComponent<MeshRenderer>().enabled = false;

		goal.transform.GetChild(0).GetComponent<SimpleCameraLookAt>().target = Gameplay_Script_Handler.gsh.player.transform;
		goal.transform.GetChild(0).gameObject.SetActive(true);
		// Random.Range with integer bounds returns 30 to 69, so the camera child is placed that
		// far along x from this object.
		goal.transform.GetChild(0).position = new Vector3(transform.position.x + Random.Range(30, 70), transform.position.y, transform.position.z );
		goal.transform.GetChild(1).gameObject.SetActive(false);
		yield return new WaitForSeconds(3f);
		Gameplay_Script_Handler.gsh.level_complete_dailoug();
	}

	IEnumerator delayedlevelComplete_Landing(GameObject goal)
	{
		Gameplay_Script_Handler.gsh.hide_all_game_play_buttons();
		goal.GetComponent<MeshRenderer>().enabled = false;
		goal.transform.GetChild(0).GetComponent<SimpleCameraLookAt>().target = Gameplay_Script_Handler.gsh.player.transform;
		goal.transform.GetChild(0).gameObject.SetActive(true);
		yield return new WaitForSeconds(5f);
		Gameplay_Script_Handler.gsh.level_complete_dailoug();
	}

}
