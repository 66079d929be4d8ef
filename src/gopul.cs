/*
 * Moves its object each frame by Heading times a speed fixed at 0.1 in Start, and stays still
 * while Heading is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class gopul : MonoBehaviour
{
    public Vector3 Heading;
    public float speed;

    public virtual void Start()
    {
        speed = .1f;
    }

    public virtual void Update()
    {
        if (!(Heading == new Vector3(0, 0, 0)))
        {
            transform.position = (transform.position + (Heading * speed));
        }
    }
}
