using UnityEngine;

/// <summary>
/// Road pieces, obstacles and props derive from this type, so one list type can hold them all.
/// </summary>
public class Run_GameObject : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
