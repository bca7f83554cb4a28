/*
 * Component whose Start and Update are both empty.
 */
using UnityEngine;

public class LevelFail_WaterCollisionHandler : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {
	
	}
}
