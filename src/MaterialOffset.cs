/*
 * Scrolls the renderer's main texture offset each frame by xSpeed and ySpeed units per second,
 * scaled by frame time.
 */
using UnityEngine;

public class MaterialOffset : MonoBehaviour
{
    public float xSpeed = 0f;
    public float ySpeed = 0f;
    public Renderer renderer;

    void Start()
    {

    }

    void Update()
    {
        Vector2 offset = renderer.material.mainTextureOffset;
        renderer.material.mainTextureOffset = new Vector2(offset.x + xSpeed * Time.deltaTime, offset.y + ySpeed * Time.deltaTime);
    }
}
