using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public Vector3 dir = Vector3.up;
    public float speed = 60;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Speed is in degrees per second around dir, so 60 turns a full circle in 6 seconds.
        transform.Rotate(dir * Time.deltaTime * speed);
    }
}
