/*
 * Parents a player that collides with this object to it while they touch, so the player follows
 * the object's movement. When contact ends, the player is detached to the scene root.
 */
using UnityEngine;

public class PlatformCollisionWithPlayer : MonoBehaviour
{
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
            collision.transform.SetParent(null);
        }
    }
}
