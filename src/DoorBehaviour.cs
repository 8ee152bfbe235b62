/*
 * Tracks whether every linked button is activated, fades a closed-door sprite overlay in or out to
 * match, and ends the level when the player reaches the unlocked door. Start builds the overlay as
 * a child object on the door's layer and at its position. Each Update recomputes the unlock state,
 * steps the fade, then runs the collision check. That check fires at most once and hands off to a
 * camera fade that loads the next scene.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class DoorBehaviour : MonoBehaviour {
    public GameObject Player;
    public AudioClip WinSound;
    public bool IsUnlocked { get; private set; }
    public ButtonBehaviour[] Buttons;
    public Sprite ClosedSprite;
    private SpriteRenderer rendererClosed;
    private bool opened = false;
    // Use this for initialization
    void Start () {
        GameObject rendererClosedGO = new GameObject();
        rendererClosedGO.layer = gameObject.layer;
        rendererClosedGO.transform.parent = gameObject.transform;
        rendererClosedGO.transform.position = gameObject.transform.position;
        rendererClosed = rendererClosedGO.AddComponent<SpriteRenderer>();
        rendererClosed.sprite = ClosedSprite;
        rendererClosed.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder;
        // With no buttons the loop in Update leaves the door unlocked from the first frame, so the
        // overlay starts fully transparent instead of fading out.
        if (Buttons.Length == 0) {
            rendererClosed.color = new Color(rendererClosed.color.r, rendererClosed.color.g, rendererClosed.color.b, 0);
        }
    }
	
	// Update is called once per frame
	void Update () {
        bool result = true;
        for (int i = 0; i < Buttons.Length; i++) {
            if (!Buttons[i].IsActivated) {
                result = false;
            }
        }
        IsUnlocked = result;

        //*****FADE BEHAVIOUR*****
        Color color = rendererClosed.color;
        if (IsUnlocked) {
            if (color.a > 0f) {
                // Alpha moves by Time.deltaTime each frame, so a full fade from opaque to clear,
                // or back, takes about one second.
                rendererClosed.color = new Color(color.r, color.g, color.b, color.a - Time.deltaTime);
            }
        } else {
            if (color.a < 1f) {
                rendererClosed.color = new Color(color.r, color.g, color.b, color.a + Time.deltaTime);
            }
        }
        CheckCollision();

    }

    private void CheckCollision() {
        // opened makes the win sequence run only once, even though this check runs every frame.
        if (opened) return;
        if (!IsUnlocked) return;
        // On Layer 2 the door only opens when the texture behind it is not black, and on Layer 1
        // only when it is black; any other layer skips this test.
        if (gameObject.layer == LayerMask.NameToLayer("Layer 2")) {
            if (CheckBlackWhite(transform.position)) return;
        } else if (gameObject.layer == LayerMask.NameToLayer("Layer 1")) {
            if (!CheckBlackWhite(transform.position)) return;
        }
        // The player must be inside a box centred on the door, with half-extents taken from the
        // max corner of the sprite's bounds.
        if (Player.transform.position.x > transform.position.x - GetComponent<SpriteRenderer>().sprite.bounds.max.x) {
            if (Player.transform.position.x < transform.position.x + GetComponent<SpriteRenderer>().sprite.bounds.max.x) {
                if (Player.transform.position.y > transform.position.y - GetComponent<SpriteRenderer>().sprite.bounds.max.y) {
                    if (Player.transform.position.y < transform.position.y + GetComponent<SpriteRenderer>().sprite.bounds.max.y) {
                        iTween.CameraFadeAdd();
                        // When the two-second fade to full opacity completes, iTween calls
                        // LoadNextLevel on this door.
                        iTween.CameraFadeTo(iTween.Hash("amount", 1f, "time", 2f, "oncompletetarget", gameObject,
                            "oncomplete", "LoadNextLevel"));
                        AudioSource.PlayClipAtPoint(WinSound, Camera.main.transform.position);
                        opened = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Casts a ray from the position toward -Z and reports whether the hit texture pixel has a red
    /// channel of exactly zero; a miss, or a missing renderer, material, texture or mesh collider,
    /// gives false.
    /// </summary>
    private bool CheckBlackWhite(Vector3 position) {
        RaycastHit hit;
        if (Physics.Raycast(position, -Vector3.forward, out hit)) {
            var rend = hit.collider.renderer;
            var c = hit.collider as MeshCollider;
            if (rend == null || rend.sharedMaterial == null || rend.sharedMaterial.mainTexture == null || c == null)
                return false;

            var tex = (Texture2D)hit.collider.renderer.material.mainTexture;
            Vector2 pixelUV = hit.textureCoord;
            // UVs in the 0..1 range scale to pixel indices, e.g. (0.5, 0.25) on a 256x128 texture
            // reads pixel (128, 32).
            pixelUV = new Vector2(pixelUV.x * tex.width, pixelUV.y * tex.height);
            return tex.GetPixel((int)pixelUV.x, (int)pixelUV.y).r == 0f;
        }

        return false;
    }

    /// <summary>
    /// Loads the next build index unless a level load is already in progress.
    /// </summary>
    private void LoadNextLevel() {
        if (!Application.isLoadingLevel)
            Application.LoadLevel(Application.loadedLevel + 1);
    }

}
