using UnityEngine;

public class ObjectFixedAngle : MonoBehaviour
{
    Quaternion rotation;
    // Use this for initialization
    void Start()
    {
        rotation = transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame this reapplies the world rotation captured at Start, which cancels any
        // rotation inherited from a parent.
        transform.rotation = rotation;
    }
}
