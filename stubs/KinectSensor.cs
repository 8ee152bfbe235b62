// A plain stand-in for the Kinect sensor, a device that is not here: it only says when it is reinitialised.
using UnityEngine;

public class KinectSensor
{
    public static readonly KinectSensor Instance = new KinectSensor();

    public void Reinitialize()
    {
        Debug.Log("Kinect sensor reinitialised");
    }
}
