/*
 * Declares a component with no fields or behaviour.
 */
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class DrugAdmin : MonoBehaviour
{
}
