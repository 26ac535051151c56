/*
 * Shows and unlocks the cursor at Start, then again five scaled seconds later, so any lock applied
 * in between is undone once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class unlockMouse : MonoBehaviour
{
    void Start()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        StartCoroutine(UnlockCursorAfter(5));
    }

    private IEnumerator UnlockCursorAfter(int secs)
    {
        yield return new WaitForSeconds(secs);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
