// A small working replacement for the 2D character controller: moves the object's collider box and stops it on top of or under the level's solid boxes.
using System;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    const float skin = 0.001f;
    public Vector3 velocity;
    public bool isGrounded;
    public event Action<RaycastHit2D> onControllerCollidedEvent;

    public void move(Vector3 deltaMovement)
    {
        Bounds me = GetComponent<Collider>().bounds;
        float z = transform.position.z;
        isGrounded = false;
        foreach (Collider other in FindObjectsOfType<Collider>())
        {
            Bounds b = other.bounds;
            if (other.isTrigger || other.gameObject == gameObject || z < b.min.z || z > b.max.z)
                continue;
            // Sideways movement is never blocked here, since only vertical hits change
            // deltaMovement; the library controller also stops at walls.
            if (me.max.x + deltaMovement.x <= b.min.x || me.min.x + deltaMovement.x >= b.max.x)
                continue;
            Vector2 normal;
            if (deltaMovement.y <= 0f && me.min.y + skin >= b.max.y && me.min.y + deltaMovement.y <= b.max.y)
            {
                deltaMovement.y = b.max.y - me.min.y;
                isGrounded = true;
                normal = new Vector2(0, 1);
            }
            else if (deltaMovement.y > 0f && me.max.y - skin <= b.min.y && me.max.y + deltaMovement.y >= b.min.y)
            {
                deltaMovement.y = b.min.y - me.max.y;
                normal = new Vector2(0, -1);
            }
            else continue;
            if (onControllerCollidedEvent != null)
                onControllerCollidedEvent(new RaycastHit2D { normal = normal });
        }
        transform.position += deltaMovement;
        velocity = deltaMovement * (1f / Time.deltaTime);
    }
}
