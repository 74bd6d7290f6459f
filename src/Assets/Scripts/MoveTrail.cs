/*
 * Moves a bullet trail each frame and, until it has hit something, casts a ray to find a living
 * enemy, passing its damage to that enemy's BulletShot handler. The trail is removed after 1.5 s
 * unless the handler destroys it sooner.
 */
using UnityEngine;

public class MoveTrail : MonoBehaviour
{
    public int damage;

    public int moveSpeed = 230;

    /// <summary>
    /// Set once a hit is delivered so the trail damages at most one enemy.
    /// </summary>
    bool shot;

    Vector2 rayDirection;

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space, so the trail keeps the random tilt it was spawned with,
        // moving moveSpeed units per second.
        transform.Translate(Vector3.left * Time.deltaTime * moveSpeed);
        rayDirection = transform.TransformDirection(Vector2.right) * 1000;
        if (!shot)
        {
            // GetComponentInParent checks the object itself first, so the ray starts at the
            // trail's own position; no distance is given, so its length is unlimited.
            RaycastHit2D[] hits = Physics2D.RaycastAll(gameObject.GetComponentInParent<Transform>().position, rayDirection);
            if (hits != null)
            {
                // RaycastAll orders hits by distance, so walking backwards tries the farthest
                // enemy first; dead enemies and untagged hits are skipped.
                for (int x = hits.Length - 1; x >= 0; x--)
                {
                    if (hits[x].collider.gameObject.tag == "Enemy")
                    {
                        if (hits[x].collider.gameObject.GetComponent<Move>() != null)
                        {
                            if (!hits[x].collider.gameObject.GetComponent<Move>().dead)
                            {
                                shot = true;
                                hits[x].collider.gameObject.GetComponent<Move>().BulletShot(damage, gameObject.GetComponent<Collider2D>());
                                break;
                            }
                        }
                        else if (hits[x].collider.gameObject.GetComponent<RaidMove>() != null)
                        {
                            if (!hits[x].collider.gameObject.GetComponent<RaidMove>().dead)
                            {
                                shot = true;
                                hits[x].collider.gameObject.GetComponent<RaidMove>().BulletShot(damage, gameObject.GetComponent<Collider2D>());
                                break;
                            }
                        }
                        else if (hits[x].collider.gameObject.GetComponent<EnemySurvScript>() != null)
                        {
                            if (!hits[x].collider.gameObject.GetComponent<EnemySurvScript>().dead)
                            {
                                shot = true;
                                hits[x].collider.gameObject.GetComponent<EnemySurvScript>().BulletShot(damage, gameObject.GetComponent<Collider2D>());
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Called every frame; the trail is removed 1.5 s after a call, so at most about 1.5 s
        // after its first frame.
        Destroy(gameObject, 1.5f);
    }
}
