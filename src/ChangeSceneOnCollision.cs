/*
 * Loads sceneToLoad when an object tagged playerTag touches this one: a solid collision fades out
 * first through the SceneFader on this object, while a trigger contact loads immediately.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeSceneOnCollision : MonoBehaviour
{
    [SerializeField]
    private string sceneToLoad;

    [SerializeField]
    private string playerTag = "Player"; // Tag to identify the player

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag(playerTag))
        {
            GetComponent<SceneFader>().FadeToScene(sceneToLoad);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(playerTag))
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
