/*
 * Moves a bullet trail along its local right axis at moveSpeed units per second. Until it has hit,
 * it casts a ray each frame from its position along its local left axis. It walks the results from
 * the end of the array and calls BattleSurvScript.BulletShot on the first one tagged "Surv" that
 * is not dead, passing its own collider. The shot flag limits each trail to one hit, and a destroy
 * with a 1.5 s delay is requested every frame.
 */
using UnityEngine;

public class EnemyMoveTrail : MonoBehaviour
{

    public int moveSpeed = 230;
    public int damage;
    private bool shot;

    Vector2 rayDirection;

    void Update()
    {
        transform.Translate(Vector3.right * Time.deltaTime * moveSpeed);

        rayDirection = transform.TransformDirection(Vector2.left) * 1000;

		if (!shot)
		{
	        RaycastHit2D[] hit = Physics2D.RaycastAll(gameObject.GetComponentInParent<Transform>().position, rayDirection);
	        if (hit != null)
	        {
	            for (int i = hit.Length - 1; i >= 0; i--)
	            {
	                if (hit[i].collider.gameObject.tag == "Surv")
	                {
	                    if (hit[i].collider.gameObject.GetComponent<BattleSurvScript>() != null)
	                    {
	                        if (!hit[i].collider.gameObject.GetComponent<BattleSurvScript>().dead)
	                        {
								shot = true;
	                            hit[i].collider.gameObject.GetComponent<BattleSurvScript>().BulletShot(damage, gameObject.GetComponent<Collider2D>());
                            break;
	                        }
	                    }
	                }
	            }
	        }
		}

        Destroy(gameObject, 1.5f);
    }
}
