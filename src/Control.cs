/*
 * Reads device tilt each frame against a pose captured at Start and steps the hero along x or z
 * when nothing lies within 0.5 units, swapping its material to match. Move methods set the shared
 * facing string, and Attack reads it to cast a 12-unit ray. Hit destroys targets named "brik" or
 * "vrag", and each "vrag" lowers vragN. Enemy.Shoot lowers live. Once vragN reaches 0, win is
 * placed at textP; once live reaches 0, fail is placed there and input stops.
 */
using System;
using UnityEngine;

[Serializable]
public class Control : MonoBehaviour
{
    public Transform hero;
    public Material MatUP;
    public Material MatDOWN;
    public Material MatLEFT;
    public Material MatRIGHT;
    public Transform fail;
    public Transform win;
    public float speed;
    public Transform textP;
    /// <summary>
    /// Lives left. Update ignores input once this is 0 or below.
    /// </summary>
    public int live = 3;
    public string facing;
    public string nameAttack;
    /// <summary>
    /// Enemies left. Because Update checks this before live, reaching 0 shows win even if lives are
    /// also gone.
    /// </summary>
    public int vragN = 3;
    public float nextShotTime;
    public float InitialAccelY;
    public float InitialAccelX;

    public virtual void Start()
    {
        nextShotTime = 0;
        facing = "up";
        // The baseline is however the device is held at Start, so all later tilt is relative to
        // that pose.
        InitialAccelX = Input.acceleration.x;
        InitialAccelY = Input.acceleration.y;
    }

    public virtual void Update()
    {
        if (vragN > 0)
        {
            if (live > 0)
            {
                // Tilt is measured against the device pose captured in Start, with a 0.2 dead
                // zone. Only one axis is acted on per frame, checked in the order right, left,
                // up, down.
                if (!(((Input.acceleration.x - InitialAccelX) <= 0.2f)))
                {
                    MoveRight();
                }
                else
                {
                    if (!(((Input.acceleration.x - InitialAccelX) >= (-0.2f))))
                    {
                        MoveLeft();
                    }
                    else
                    {
                        if (!(((Input.acceleration.y - InitialAccelY) <= 0.2f)))
                        {
                            MoveUp();
                        }
                        else
                        {
                            if (!(((Input.acceleration.y - InitialAccelY) >= (-0.2f))))
                            {
                                MoveDown();
                            }
                        }
                    }
                }
                // Shots are limited to one per second. nextShotTime starts at 0, so the first tap
                // fires at once.
                if (Input.GetMouseButton(0) && !((Time.time <= nextShotTime)))
                {
                    Attack();
                    nextShotTime = (Time.time + 1);
                }
            }
            else
            {
                // This runs every frame once lives are gone, so fail stays placed at textP.
                fail.position = textP.position;
            }
        }
        else
        {
            win.position = textP.position;
        }
    }

    public virtual void Attack()
    {
        switch (facing)
        {
            case "left":
            {
                // speed here is a direction for the ray, not a length. FindTarget always casts up
                // to 12 units, so only its sign matters.
                Hit(FindTarget(new Vector3(speed, 0, 0)));
                break;
            }

            case "right":
            {
                Hit(FindTarget(new Vector3(-speed, 0, 0)));
                break;
            }

            case "up":
            {
                Hit(FindTarget(new Vector3(0, 0, speed)));
                break;
            }

            case "down":
            {
                Hit(FindTarget(new Vector3(0, 0, -speed)));
                break;
            }
        }
    }

    public virtual void Hit(Transform target)
    {
        if (target == null)
        {
            return;
        }
        // The name is recorded for any hit, even for targets that are not destroyed.
        nameAttack = target.name;
        if (target.name == "brik")
        {
            Destroy(target.gameObject);
        }
        if (target.name == "vrag")
        {
            vragN--;
            Destroy(target.gameObject);
        }
    }

    public virtual void MoveRight()
    {
        facing = "right";
        // Right steps along -x and left along +x. Attack's ray directions follow the same mapping.
        MoveBy(-speed, 0);
        hero.renderer.material = MatRIGHT;
    }

    public virtual void MoveLeft()
    {
        facing = "left";
        MoveBy(speed, 0);
        hero.renderer.material = MatLEFT;
    }

    public virtual void MoveDown()
    {
        facing = "down";
        MoveBy(0, -speed);
        hero.renderer.material = MatDOWN;
    }

    public virtual void MoveUp()
    {
        facing = "up";
        MoveBy(0, speed);
        hero.renderer.material = MatUP;
    }

    public virtual void MoveBy(float x, float z)
    {
        if (CanMove(new Vector3(x, 0, z)))
        {
            // The step is speed per frame and is not scaled by frame time.
            hero.position = (hero.position + new Vector3(x, 0, z));
        }
    }

    public virtual bool CanMove(Vector3 direction)
    {
        // The move is blocked by any collider within 0.5 units along direction, whatever the step
        // length.
        return !Physics.Raycast(hero.position, direction, 0.5f);
    }

    public virtual Transform FindTarget(Vector3 direction)
    {
        // The nearest collider within 12 units along direction, or null if nothing is hit.
        return (!(Physics.Raycast(hero.position, direction, out RaycastHit hit, 12)) ? null : hit.transform);
    }
}
