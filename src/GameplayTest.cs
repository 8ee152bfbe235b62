/*
 * Pressing Space toggles the active state of both assigned level objects, swapping which one is
 * shown.
 */
using UnityEngine;

public class GameplayTest : MonoBehaviour
{
    public GameObject level1;
    public GameObject level2;
    // Update is called once per frame
    void Update () {
	    if (Input.GetKeyDown(KeyCode.Space)) {
            level1.SetActive(!level1.activeSelf);
            level2.SetActive(!level2.activeSelf);
        }	
	}
}
