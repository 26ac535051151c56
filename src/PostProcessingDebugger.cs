/*
 * Checks once at Start that the camera carries a PostProcessLayer and that the assigned
 * PostProcessVolume exists and is global, logging an error, warning or confirmation for each.
 * Falls back to Camera.main when no camera is assigned.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PostProcessingDebugger : MonoBehaviour
{
    public Camera mainCamera;
    public PostProcessVolume postProcessVolume;

    void Start()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if (mainCamera.GetComponent<PostProcessLayer>() == null)
        {
            Debug.LogError("PostProcessLayer is missing on the Main Camera!");
        }
        else
        {
            Debug.Log("PostProcessLayer is present on the Main Camera.");
        }

        if (postProcessVolume == null)
        {
            Debug.LogError("PostProcessVolume is not assigned or missing in the scene!");
        }
        else if (!postProcessVolume.isGlobal)
        {
            Debug.LogWarning("PostProcessVolume is not set to Global. Make sure it covers the area you want.");
        }
        else
        {
            Debug.Log("PostProcessVolume is correctly assigned and global.");
        }
    }
}
