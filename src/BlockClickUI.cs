using UnityEngine;
using UnityEngine.UI;

public class BlockClickUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Public so a UI event can log the same click as OnMouseDown.
    /// </summary>
    public void BlockClick()
    {
        print("Block Click");
    }

    void OnMouseDown()
    {
        print("Block Click");
    }
}
