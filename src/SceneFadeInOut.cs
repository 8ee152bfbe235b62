/*
 * Fades a full-screen GUI texture from its starting color to clear when the scene starts, tinting
 * the ReferencePicture object's material with the same color. When EndScene is called it fades the
 * texture to black and then loads Level1.
 */
using UnityEngine;

public class SceneFadeInOut : MonoBehaviour
{
    private GameObject referencePicture;
    public float fadeSpeed = 1.5f;
    private bool sceneStarting = true;

    // Use this for initialization
    void Awake()
    {
        referencePicture = GameObject.Find("ReferencePicture");
        // Stretches the texture over the whole screen at the screen size found when Awake runs.
        guiTexture.pixelInset =
            new Rect(0f, 0f, Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {
         // After the fade-in has finished, a call to EndScene re-enables the texture, and from
         // then on each frame keeps fading it out until the load.
         if (sceneStarting)
            StartScene();
         else if (guiTexture.enabled)
            EndScene();

    }

    void FadeToClear()
    {
        // Lerping toward the target each frame gives a fade that slows as it nears the end and
        // never quite arrives, which is why StartScene and EndScene stop at alpha thresholds of
        // 0.05 and 0.95.
        guiTexture.color = Color.Lerp(guiTexture.color, Color.clear,
            fadeSpeed * Time.deltaTime);
        referencePicture.renderer.material.color = guiTexture.color;

    }

    void FadeToBlack()
    {
        guiTexture.color = Color.Lerp(guiTexture.color, Color.black,
            fadeSpeed * Time.deltaTime);
        referencePicture.renderer.material.color = guiTexture.color;
    }

    void StartScene()
    {
        FadeToClear();
        if (guiTexture.color.a <= 0.05f)
        {
            guiTexture.color = Color.clear;
            referencePicture.renderer.material.color = Color.clear;
            // Disabling the texture is how other scripts, such as CalibrateScene, can tell that
            // the fade-in has finished.
            guiTexture.enabled = false;
            referencePicture.SetActive(false);
            sceneStarting = false;
        }
    }

    public void EndScene()
    {
        guiTexture.enabled = true;
        FadeToBlack();
        if (guiTexture.color.a >= 0.95f)
            Application.LoadLevel("Level1");


    }

}
