using UnityEngine;

/// <summary>
/// Activated once the Player's position lies within sprite.bounds.max of the button's centre on
/// both axes, the same test DoorBehaviour uses, and stays activated.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class ButtonBehaviour : MonoBehaviour {
    public GameObject Player;
    public bool IsActivated { get; private set; }

	// Update is called once per frame
	void Update () {
        Vector3 max = GetComponent<SpriteRenderer>().sprite.bounds.max;
        if (Player.transform.position.x > transform.position.x - max.x &&
            Player.transform.position.x < transform.position.x + max.x &&
            Player.transform.position.y > transform.position.y - max.y &&
            Player.transform.position.y < transform.position.y + max.y)
            IsActivated = true;
	}
}
