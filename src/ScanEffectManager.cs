/*
 * Marks enemies near the player with arrow indicators for a limited time. TriggerScanEffect starts
 * the shockwave and, after scanDelay seconds, finds every collider within scanRadius that holds a
 * ShootingEye-tagged object and spawns one arrow per eye, parented to the player. After
 * scanDuration more seconds the arrows are destroyed and scanning is re-enabled; calls in between
 * are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScanEffectManager : MonoBehaviour
{
    [SerializeField] private float scanRadius = 10f;
    [SerializeField] private float scanDuration = 5f;
    [SerializeField] public float scanDelay = 0.5f;
    [SerializeField] private GameObject arrowPrefab;
    [SerializeField] private float arrowRadius = 2f;

    private List<GameObject> activeArrows = new List<GameObject>();
    private List<Transform> trackedEnemies = new List<Transform>();
    /// <summary>
    /// Stops several colliders of one enemy from spawning several arrows for the same eye; emptied
    /// only in ClearArrows.
    /// </summary>
    private HashSet<Transform> currentlyTargetedEnemies = new HashSet<Transform>();

    private Transform player;
    public GameObject shockwave;
    private ShockWaveManager shockwaveManager;

    /// <summary>
    /// Stays false from a trigger until the arrows are deleted, scanDelay + scanDuration later (5.5
    /// s with defaults).
    /// </summary>
    private bool canScan = true;

    void Start()
    {
        shockwaveManager = shockwave.GetComponent<ShockWaveManager>();
        player = GameObject.FindGameObjectWithTag("Player")?.transform;

        if (player == null)
        {
            Debug.LogError("Player not found! Make sure there is a GameObject with the 'Player' tag.");
        }
    }

    void Update()
    {
        UpdateArrowDirections();
    }

    public void TriggerScanEffect(float time)
    {
        if (canScan)
        {
            Debug.Log(player.position);
            shockwaveManager.shockWaveTime = time;
            StartCoroutine(DelayedScanEffect());
            canScan = false;
        }
    }

    private IEnumerator DelayedScanEffect()
    {
        yield return new WaitForSeconds(scanDelay);

        // Earlier arrows are already destroyed here, because canScan stays false until ClearArrows
        // has run.
        trackedEnemies.Clear();
        activeArrows.Clear();

        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(player.position, scanRadius);
        foreach (Collider2D col in hitColliders)
        {
            // GetComponentsInChildren includes the collider's own object, so the eye may be the
            // hit object itself or any descendant.
            Transform enemyEye = FindShootingEye(col.transform);
            if (enemyEye != null && !currentlyTargetedEnemies.Contains(enemyEye))
            {
                trackedEnemies.Add(enemyEye);
                currentlyTargetedEnemies.Add(enemyEye);
                SpawnArrowIndicator(enemyEye);
            }
        }

        StartCoroutine(DeleteArrowsAfterDelay(scanDuration));
    }

    private IEnumerator DeleteArrowsAfterDelay(float duration)
    {
        yield return new WaitForSeconds(duration);
        canScan = true;
        ClearArrows();
    }

    private Transform FindShootingEye(Transform root)
    {
        foreach (Transform child in root.GetComponentsInChildren<Transform>())
        {
            if (child.CompareTag("ShootingEye"))
            {
                return child;
            }
        }
        return null;
    }

    private void SpawnArrowIndicator(Transform enemy)
    {
        if (arrowPrefab != null)
        {
            // The arrow starts arrowRadius units from the player toward the enemy: an enemy 6
            // units to the right puts it 2 units to the right with defaults.
            Vector2 direction = (enemy.position - player.position).normalized;
            Vector2 arrowPos = (Vector2)player.position + direction * arrowRadius;
            GameObject arrow = Instantiate(arrowPrefab, arrowPos, Quaternion.identity);
            // Parenting makes the arrow follow the player; ClearArrows' null check tolerates
            // arrows that are already destroyed.
            arrow.transform.parent = player;

            activeArrows.Add(arrow);
            ArrowIndicator arrowScript = arrow.GetComponent<ArrowIndicator>();
            if (arrowScript != null)
            {
                arrowScript.SetTarget(enemy, player, arrowRadius);
            }
        }
    }

    private void UpdateArrowDirections()
    {
        for (int i = 0; i < activeArrows.Count; i++)
        {
            if (i < trackedEnemies.Count && activeArrows[i] != null)
            {
                // Arrow i is paired with enemy i by index; subtracting 90 degrees points the
                // arrow's local up axis at the enemy, so an enemy straight right gives rotation
                // -90.
                Vector2 direction = (trackedEnemies[i].position - activeArrows[i].transform.position).normalized;
                float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                activeArrows[i].transform.rotation = Quaternion.Euler(0f, 0f, angle - 90f);
            }
        }
    }

    private void ClearArrows()
    {
        foreach (var arrow in activeArrows)
        {
            if (arrow != null)
            {
                Destroy(arrow);
            }
        }
        activeArrows.Clear();
        currentlyTargetedEnemies.Clear();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;
        if (player != null)
        {
            Gizmos.DrawWireSphere(player.position, scanRadius);
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(player.position, arrowRadius);
        }
    }
}
