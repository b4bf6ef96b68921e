using UnityEngine;

/// <summary>
/// Pins this RectTransform to the top-right corner of its parent.
/// </summary>
public class KeepOnScreen : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
  
    }

    /// <summary>
    /// Pivot and both anchors are set to (1,1), so an anchored position of zero puts the top-right
    /// corner exactly on the parent's corner.
    /// </summary>
    [ContextMenu("Test")]
    void Test()
    {


        RectTransform rect = GetComponent<RectTransform>();

        var top_right = new Vector2(1f, 1f);
        rect.pivot = top_right;
        rect.anchorMin = top_right;
        rect.anchorMax = top_right;

        rect.anchoredPosition = new Vector2(0f, 0f);

    }
    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so any change made to the position elsewhere is overwritten.
        Test();
    }
}
