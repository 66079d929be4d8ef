/*
 * Draws a fixed label followed by the hero's Control.live count in a box at the top-left on each
 * GUI pass.
 */
using System;
using UnityEngine;

[Serializable]
public class LivesLabel : MonoBehaviour
{
    public Transform hero;

    public virtual void Start()
    {
    }

    public virtual void OnGUI()
    {
        GUI.Label(new Rect(10, 10, 100, 20), ("Жизни: " + hero.GetComponent<Control>().live));
    }

    public virtual void Update()
    {
    }
}
