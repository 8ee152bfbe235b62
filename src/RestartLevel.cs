/*
 * Reloads the current scene whenever any collider enters this object's trigger.
 */
using UnityEngine;

public class RestartLevel : MonoBehaviour {

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("TUAMAMMA");
        Restart();
    }


    private void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
}
