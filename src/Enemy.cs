/*
 * Runs an enemy that patrols along x or z and picks a new random open direction every 2 s. Every 2
 * s it also scans the four axes for an object named "hero". When it sees one, it steps toward it,
 * sets IsAttacking and shoots a 12-unit ray. The ray lowers Control.live on the hero, destroys
 * "brik1" or "brik2", and clears IsAttacking on anything else. While IsAttacking is set, turning
 * and patrolling pause. Everything stops once the hero's live is 0 or below.
 */
using System;
using UnityEngine;

[Serializable]
public class Enemy : MonoBehaviour
{
    public Material EnemyMaterialUp;
    public Material MatDOWN2;
    public Material MatLEFT2;
    public Material MatRIGHT2;
    public Transform Bullet;
    public string facing;
    public float speed;
    public string CurrentDirection;
    public float nextTurnTime;
    public bool IsAttacking;
    public GameObject patron;
    public bool atackC = false;
    public float oldTime2;
    /// <summary>
    /// Time of the next LookForHero scan. Scans keep running every 2 s even while the enemy is
    /// attacking.
    /// </summary>
    public float nextLookTime;
    public float bulletHideTime;
    public Transform SecondBullet;
    public Transform hero;

    public virtual void Start()
    {
        atackC = false;
        IsAttacking = false;
        CurrentDirection = "down";
        facing = "down";
        // Until the first turn 2 s in, Patrol keeps moving down.
        nextTurnTime = (Time.time + 2);
    }

    public virtual void Update()
    {
        // Once the hero has no lives, everything here stops, including hiding the bullet.
        if (hero.GetComponent<Control>().live > 0)
        {
            if (!((Time.time <= bulletHideTime)))
            {
                // Hides the bullet once the 0.5 s set in Shoot has passed.
                Bullet.renderer.enabled = false;
            }
            if (!((Time.time <= nextLookTime)))
            {
                LookForHero();
                nextLookTime = (Time.time + 2);
            }
            // Only LookForHero or Shoot clears IsAttacking. Until then the enemy stands still.
            if (!IsAttacking)
            {
                if (!((Time.time <= nextTurnTime)))
                {
                    // ChooseDirection is called twice when the first call returns a positive value.
                    // The second call draws new random numbers and may change CurrentDirection
                    // again.
                    if (ChooseDirection() > 0)
                    {
                        ChooseDirection();
                    }
                    nextTurnTime = (Time.time + 2);
                }
                Patrol();
            }
        }
    }

    public virtual void MoveRight()
    {
        facing = "right";
        StepBy(-speed, 0);
        transform.renderer.material = MatRIGHT2;
    }

    public virtual void MoveLeft()
    {
        facing = "left";
        StepBy(speed, 0);
        transform.renderer.material = MatLEFT2;
    }

    public virtual void MoveDown()
    {
        facing = "down";
        StepBy(0, -speed);
        transform.renderer.material = MatDOWN2;
    }

    public virtual void MoveUp()
    {
        facing = "up";
        StepBy(0, speed);
        transform.renderer.material = EnemyMaterialUp;
    }

    public virtual void StepBy(float x, float z)
    {
        // The enemy moves only if the nearest hit is more than 0.5 away. When nothing is hit
        // within 12 units, ObstacleDistance returns 12, so the way is open.
        if (!(((ObstacleDistance(new Vector3(x, 0, z)) <= 0.5f))))
        {
            transform.position = (transform.position + new Vector3(x, 0, z));
        }
    }

    public virtual string ObstacleName(Vector3 direction)
    {
        return (!(Physics.Raycast(transform.position, direction, out RaycastHit hit, 12)) ? string.Empty : hit.transform.name);
    }

    public virtual float ObstacleDistance(Vector3 direction)
    {
        return (!(Physics.Raycast(transform.position, direction, out RaycastHit hit, 12)) ? 12 : hit.distance);
    }

    /// <summary>
    /// m counts down over the directions other than facing that are open more than 0.6 units, and
    /// the direction where m reaches exactly 0 becomes CurrentDirection. For example, facing "down"
    /// with m = 2: up is open and m becomes 1, left is open and m becomes 0, so left is chosen;
    /// right is open and m becomes -1, which is returned.
    /// </summary>
    public virtual int ChooseDirection()
    {
        int m;
        m = UnityEngine.Random.Range(0, 4);
        if (!((facing == "down")))
        {
            if (!((ObstacleDistance(new Vector3(0, 0, -speed)) <= 0.6f)))
            {
                m--;
                // Below z = -5, Range(0,3) gives 1 or 2 two times in three, which forces m to 0
                // and picks down. Any later open candidate then takes m below 0, so down holds.
                if (!(transform.position.z >= -5) && UnityEngine.Random.Range(0, 3) > 0)
                {
                    m = 0;
                }
                if ((m == 0))
                {
                    CurrentDirection = "down";
                }
            }
        }
        if (!((facing == "up")))
        {
            if (!((ObstacleDistance(new Vector3(0, 0, speed)) <= 0.6f)))
            {
                m--;
                if (!(transform.position.z <= -5) && UnityEngine.Random.Range(0, 1) > 0)
                {
                    m = 0;
                }
                if ((m == 0))
                {
                    CurrentDirection = "up";
                }
            }
        }
        if (!((facing == "left")))
        {
            if (!((ObstacleDistance(new Vector3(speed, 0, 0)) <= 0.6f)))
            {
                m--;
                if ((m == 0))
                {
                    CurrentDirection = "left";
                }
            }
        }
        if (!((facing == "right")))
        {
            if (!((ObstacleDistance(new Vector3(-speed, 0, 0)) <= 0.6f)))
            {
                m--;
                if ((m == 0))
                {
                    CurrentDirection = "right";
                }
            }
        }
        // A positive result means the candidates ran out before m reached 0, so CurrentDirection
        // is unchanged.
        return m;
    }

    public virtual void Patrol()
    {
        // As for the player, "left" moves along +x.
        switch (CurrentDirection)
        {
            case "left":
            {
                MoveLeft();
                break;
            }

            case "right":
            {
                MoveRight();
                break;
            }

            case "up":
            {
                MoveUp();
                break;
            }

            case "down":
            {
                MoveDown();
                break;
            }
        }
    }

    public virtual bool LookForHero()
    {
        bool seen = false;
        // Checks all four axes in turn. If the hero shows in more than one, the last match decides
        // facing and may fire again.
        if ((ObstacleName(new Vector3(0, 0, -speed)) == "hero"))
        {
            IsAttacking = true;
            // The step turns facing toward the hero before Attack reads it.
            MoveDown();
            Attack();
            seen = true;
        }
        if ((ObstacleName(new Vector3(0, 0, speed)) == "hero"))
        {
            IsAttacking = true;
            MoveUp();
            Attack();
            seen = true;
        }
        if ((ObstacleName(new Vector3(speed, 0, 0)) == "hero"))
        {
            IsAttacking = true;
            MoveLeft();
            Attack();
            seen = true;
        }
        if ((ObstacleName(new Vector3(-speed, 0, 0)) == "hero"))
        {
            IsAttacking = true;
            MoveRight();
            Attack();
            seen = true;
        }
        // Clearing IsAttacking only when no axis shows the hero lets Update resume turning and
        // patrolling.
        if (!(seen))
        {
            IsAttacking = false;
        }
        return seen;
    }

    public virtual void Attack()
    {
        if (IsAttacking)
        {
            switch (facing)
            {
                case "left":
                {
                    Shoot(new Vector3(1, 0, 0));
                    break;
                }

                case "right":
                {
                    Shoot(new Vector3(-1, 0, 0));
                    break;
                }

                case "up":
                {
                    Shoot(new Vector3(0, 0, 1));
                    break;
                }

                case "down":
                {
                    Shoot(new Vector3(0, 0, -1));
                    break;
                }
            }
        }
    }

    public virtual void Shoot(Vector3 direction)
    {
        atackC = true;
        Bullet.renderer.enabled = true;
        bulletHideTime = (Time.time + .5f);
        oldTime2 = (Time.time + 2);
        // The ray applies damage at once. Bullet is only made visible and is never moved.
        if (Physics.Raycast(transform.position, direction, out RaycastHit hit, 12))
        {
            if ((hit.transform.name == "hero"))
            {
                hit.transform.GetComponent<Control>().live--;
            }
            else
            {
                if ((hit.transform.name == "brik1"))
                {
                    Destroy(hit.transform.gameObject);
                }
                else
                {
                    if ((hit.transform.name == "brik2"))
                    {
                        Destroy(hit.transform.gameObject);
                    }
                    else
                    {
                        // If the ray hits nothing, IsAttacking stays set; only a hit on some other
                        // object clears it here.
                        atackC = false;
                        IsAttacking = false;
                    }
                }
            }
        }
    }
}
