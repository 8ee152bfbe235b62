/*
 * Moves the platform back and forth between two target objects at a constant speed, starting
 * toward Target1.
 */
using UnityEngine;

public class MovingPlatformBehaviour : MonoBehaviour {
    public GameObject Target1;
    public GameObject Target2;
    private GameObject currentTarget;
	// Use this for initialization
	void Start () {
        currentTarget = Target1;
        StartTween();
	}

    private void StartTween() {
        // When each move ends, iTween calls SwitchTargetAndRestart on this object, which flips the
        // target and starts the next leg.
        iTween.MoveTo(gameObject, iTween.Hash("position", currentTarget.transform, "speed", 2f, "easetype", iTween.EaseType.linear,
            "oncomplete", "SwitchTargetAndRestart"));
    }

    private void SwitchTargetAndRestart() {
        currentTarget = currentTarget == Target1 ? Target2 : Target1;
        StartTween();
    }
}
