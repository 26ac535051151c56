/*
 * Scrolls the renderer's main texture sideways at speed UV units per second, accumulating offset
 * in scaled time for a looping background.
 */
using UnityEngine;

public class Parralax : MonoBehaviour
{
    [Range(0f, 0.5f)]
    public float speed = 0.2f;

    private Material mat;

    private float distance;

    void Start()
    {
        mat = GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        distance = distance + Time.deltaTime * speed;
        mat.SetTextureOffset("_MainTex", Vector2.right * distance);
    }
}
