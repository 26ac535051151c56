/*
 * Keeps a scan arrow radius units from the player toward its target each frame; the arrow's
 * rotation is set by ScanEffectManager.
 */
using UnityEngine;

public class ArrowIndicator : MonoBehaviour
{
    private Transform target;
    private Transform player;
    private float radius;

    public void SetTarget(Transform target, Transform player, float radius)
    {
        this.target = target;
        this.player = player;
        this.radius = radius;
    }

    void Update()
    {
        if (target != null && player != null)
        {
            Vector3 direction = (target.position - player.position).normalized;
            transform.position = player.position + direction * radius;
        }
    }
}
