/*
 * Moves a Rigidbody2D platform back and forth between pointA and pointB at constant velocity,
 * starting toward pointB. The direction is a unit vector recomputed only at each turn. A player
 * touching the platform is parented to it so that it rides along.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float speed = 2f;
    public Transform pointA;
    public Transform pointB;

    private Vector3 targetPos;

    private Rigidbody2D rb;

    private Vector2 moveDirection;


    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        targetPos = pointB.position;
        CalculateDirection();
    }

    void FixedUpdate()
    {
        // Postavljanje brzine na Rigidbody2D
        rb.linearVelocity = moveDirection * speed;

        // The platform turns within 0.05 units of the target. With speed 2 and a 0.02 s fixed
        // step, each step covers 0.04 units, which is less than that window.
        if (Vector2.Distance(transform.position, targetPos) < 0.05f)
        {
            // Whichever end was the target, the other becomes the next one. The ends are compared
            // by their current positions.
            targetPos = (targetPos == pointA.position) ? pointB.position : pointA.position;
            CalculateDirection();
        }
    }

    void CalculateDirection()
    {
        moveDirection = (targetPos - transform.position).normalized;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.transform.SetParent(transform);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Contact ending returns the player to the scene root.
            collision.transform.SetParent(null);
        }
    }
}
