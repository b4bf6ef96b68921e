// Stand-in for outside assets the scripts use (a camera controller, a float list; not the real ones): only what the project's scripts use.
using System.Collections.Generic;
using UnityEngine;

namespace Gaia
{
    public class CameraController : MonoBehaviour
    {
        public float distance;
        public float targetHeight;

        // Places the camera distance behind and targetHeight above its parent.
        public void Start()
        {
            var target = transform.parent;
            if (target is null) return;
            transform.position = target.position + target.rotation * new Vector3(0, 0, -distance) + new Vector3(0, targetHeight, 0);
        }
    }
}

public class FloatList
{
    readonly List<float> items = new List<float>();
    public int Count => items.Count;
    public void Add(float value) => items.Add(value);
    public void Clear() => items.Clear();
    public float Get(int index) => items[index];
}
