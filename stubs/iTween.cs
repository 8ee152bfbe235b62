// A small working replacement for the iTween tweening library: MoveTo at a speed and the camera fade, each a behaviour run on the stand-in engine's frames.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    static GameObject cameraFade;
    Vector3 position;
    float speed, from, amount, time, elapsed;
    bool fade;
    string oncomplete;
    GameObject oncompleteTarget;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Add(target, args);
        // Only "speed" sets the pace and no easing is applied, unlike iTween, which also accepts
        // "time" and eases by the given ease type.
        tween.position = args["position"] is Transform t ? t.position : (Vector3)args["position"];
        tween.speed = (float)args["speed"];
    }

    public static void CameraFadeAdd()
    {
        if (cameraFade) return;
        cameraFade = new GameObject("iTween Camera Fade");
        GUITexture overlay = cameraFade.AddComponent<GUITexture>();
        (overlay.texture, overlay.color, overlay.pixelInset) = (new Texture2D(1, 1), Color.clear, new Rect(0, 0, Screen.width, Screen.height));
    }

    public static void CameraFadeTo(Hashtable args)
    {
        iTween tween = Add(cameraFade, args);
        (tween.fade, tween.from, tween.amount, tween.time) = (true, cameraFade.guiTexture.color.a, (float)args["amount"], (float)args["time"]);
    }

    static iTween Add(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.oncomplete = (string)args["oncomplete"];
        tween.oncompleteTarget = (GameObject)args["oncompletetarget"] ?? target;
        return tween;
    }

    void Update()
    {
        bool done;
        if (fade)
        {
            elapsed += Time.deltaTime;
            done = elapsed >= time;
            guiTexture.color = new Color(0, 0, 0, Mathf.Lerp(from, amount, elapsed / time));
        }
        else
        {
            Vector3 way = position - transform.position;
            float step = speed * Time.deltaTime;
            done = way.magnitude <= step;
            transform.position = done ? position : transform.position + way * (step / way.magnitude);
        }
        if (!done) return;
        Destroy(this);
        if (oncomplete != null)
            oncompleteTarget.SendMessage(oncomplete);
    }
}
