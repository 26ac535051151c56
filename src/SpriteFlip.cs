/*
 * Caches the Rigidbody2D and SpriteRenderer at Start; Update does nothing with them.
 */
using UnityEngine;

public class SpriteFlip : MonoBehaviour
{
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
    }
}
