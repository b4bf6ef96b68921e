/*
 * Shows a slider's 0 to 1 value as a rounded percentage, so 0.456 becomes 46%.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ShowSliderValue : MonoBehaviour
{
    public void UpdateLabel(float value)
    {
        Text m_Text = GetComponent<Text>();
        if (m_Text != null)
        {
            m_Text.text = Mathf.RoundToInt(value * 100.0f) + "%";
        }
    }
}
