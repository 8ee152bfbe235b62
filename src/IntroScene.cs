/*
 * Plays an intro slideshow, fading each image in and out in turn, then loads the calibration
 * scene. Any key press skips straight there. Start finds the CurrentImage GUI texture and starts
 * the coroutine that drives the slides.
 */
using UnityEngine;
using System.Collections;
using System.Security.Policy;
using System.Collections.Generic;

public class IntroScene : MonoBehaviour {
   
    public List<Texture2D> Images;
    private GUITexture currentImage;
	// Use this for initialization
	void Start () {
	    currentImage = GameObject.Find("CurrentImage").guiTexture;
	    StartCoroutine(showImages());
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.anyKeyDown)
	        Application.LoadLevel("Calibration 1");
	}

    IEnumerator showImages() {
        foreach (Texture2D img in Images) {
            currentImage.texture = img;

            // Negative half-size offsets centre the image on the GUI texture's position, e.g. a
            // 400x200 image gets the inset (-200, -100, 400, 200).
            currentImage.pixelInset = new Rect(-(img.width / 2), -(img.height / 2), img.width, img.height);

            Color col = currentImage.color;
            col.a = 0f;
            currentImage.color = col;

            // Alpha climbs by 0.01 every 0.02 s only up to 0.5, so each fade in or out lasts about
            // one second, and a one-second pause follows.
            while (currentImage.color.a < 0.5f) {
                
                currentImage.color = new Color(col.r, col.g, col.b, currentImage.color.a + .01f);
                yield return new WaitForSeconds(.02f);
            }

            while (currentImage.color.a > 0f) {
                
                currentImage.color = new Color(col.r, col.g, col.b, currentImage.color.a - .01f);
                yield return new WaitForSeconds(.02f);
            }

            yield return new WaitForSeconds(1f);
        }
        Application.LoadLevel("Calibration 1");
    }
}
