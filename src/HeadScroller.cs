using UnityEngine;

public class HeadScroller : MonoBehaviour
{
    public GameObject[] Faces;

    // Use this for initialization
    void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
        for (int i = 0; i < Faces.Length; i++)
        {
            // Faces drift left at 5 units per second. Once a face's position passes the left
            // screen edge, it jumps 60 units to the right.
            Faces[i].transform.position += new Vector3(-5f * Time.deltaTime, 0f, 0f);
            if (Camera.main.WorldToScreenPoint(Faces[i].transform.position).x < 0f)
                Faces[i].transform.position += new Vector3(60, 0f, 0f);
        }
	}
}
