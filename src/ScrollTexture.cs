/*
 * Scrolls a texture on one of the renderer's materials by a constant UV rate.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class ScrollTexture : MonoBehaviour
{
    [SerializeField]
    private Vector2 uvAnimationRate = new Vector2(1.0f, 1.0f);
    [SerializeField]
    private string shaderTextureProp = "_MainTex";
    [SerializeField]
    private int MaterialIndex = 1;

    private Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        // The offset keeps advancing while the renderer is disabled, so scrolling resumes further
        // along.
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[MaterialIndex].SetTextureOffset(shaderTextureProp, uvOffset);
        }
    }
}
