/*
 * Holds a hero transform and does nothing at start or per frame.
 */
using System;
using UnityEngine;

[Serializable]
public class fire : MonoBehaviour
{
    public Transform hero;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
