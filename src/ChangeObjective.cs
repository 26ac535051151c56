/*
 * Shows the current objective on a TextMeshPro text.
 */
using TMPro;
using UnityEngine;

public class ChangeObjective : MonoBehaviour
{
    public TextMeshProUGUI objectiveText;

    public void setText(string text)
    {
        objectiveText.text = text;
    }
}
