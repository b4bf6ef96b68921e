using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("AQUAS/Render Queue Controller")]
public class AQUAS_RenderQueueEditor : MonoBehaviour
{

    public int renderQueueIndex = -1;                                                                   //dropdown index

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, in edit mode too, and writes the shared material, so every renderer
        // using that material gets this queue.
        gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = renderQueueIndex;              //Set the Render order according to the selector
    }

}
