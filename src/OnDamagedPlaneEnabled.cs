/*
 * Each time the object is enabled, waits six seconds and then opens the gameplay level-fail
 * dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnDamagedPlaneEnabled : MonoBehaviour {

    void OnEnable()
    {
        StartCoroutine(deleyLevelFail());
    }

    IEnumerator deleyLevelFail () {
        yield return new WaitForSeconds(6f);
        Gameplay_Script_Handler.gsh.level_fail_dailoug();
	}
}
