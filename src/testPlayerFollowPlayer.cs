/*
 * Copies the assigned transform's position onto this object every frame, when one is set.
 */
using UnityEngine;

public class testPlayerFollowPlayer : MonoBehaviour
{
    [SerializeField] private Transform player;
  

    // Update is called once per frame
    void Update()
    {
        if (player != null)
        {
            transform.position = player.position;
        }
    }
}
