/*
 * Each time the object is enabled, a coroutine waits ten seconds and then deactivates it.
 */
using UnityEngine;
using System.Collections;

public class HideErrorAfterSeconds : MonoBehaviour {
    void OnEnable () {
        StartCoroutine("HideAfterSeconds");
    }

    private IEnumerator HideAfterSeconds() {
        yield return new WaitForSeconds(10);
        this.gameObject.SetActive(false);
    }
}
