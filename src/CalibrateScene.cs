/*
 * Lets any key except Space end the calibration scene through the fader once its fade-in has
 * finished, while releasing Space reinitializes the Kinect sensor.
 */
using UnityEngine;

public class CalibrateScene : MonoBehaviour
{
    void Start ()
    {
	}
	
	void Update ()
    {
        if (Input.anyKey && !Input.GetKey(KeyCode.Space) && !GameObject.Find("Fader").GetComponent<SceneFadeInOut>().guiTexture.enabled)
            GameObject.Find("Fader").GetComponent<SceneFadeInOut>().EndScene();

        if (Input.GetKeyUp(KeyCode.Space))
        {
            KinectSensor.Instance.Reinitialize();
        }
    }
}
