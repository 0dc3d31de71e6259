/*
 * Camera image effect that passes each rendered frame through a shader material into a render
 * texture kept between frames, then copies that texture to the screen, with alpha sent to the
 * shader as _Alpha. Start turns the component off when image effects or render textures are
 * unsupported, or when no usable shader is set. The material is built lazily on first use.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MotionBlur : MonoBehaviour
{
    public Shader shader;

    [Range(0.0f, 1.0f)]
    public float alpha = 0.2f;

    private Material _material;

    private RenderTexture tempTexture;

    // Use this for initialization
    void Start()
    {
        if (!SystemInfo.supportsRenderTextures || !SystemInfo.supportsImageEffects || !shader || !shader.isSupported)
        {
            enabled = false;
            return;
        }
    }

    protected Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material(shader);
            }
            return _material;
        }
    }

    protected virtual void OnDisable()
    {
        if (_material)
        {
            DestroyImmediate(tempTexture);
            DestroyImmediate(_material);
        }
    }

    void OnRenderImage(RenderTexture srcTexture, RenderTexture destTexture)
    {
        // The kept texture is rebuilt whenever the source size changes and filled with a plain
        // copy of the current frame, so the material pass never reads uninitialized contents.
        if (tempTexture == null || tempTexture.width != srcTexture.width || tempTexture.height != srcTexture.height)
        {
            DestroyImmediate(tempTexture);
            tempTexture = new RenderTexture(srcTexture.width, srcTexture.height, 0);
            Graphics.Blit(srcTexture, tempTexture);
        }

        material.SetTexture("_MainTex", tempTexture);
        material.SetFloat("_Alpha", alpha);

        tempTexture.MarkRestoreExpected();
        Graphics.Blit(srcTexture, tempTexture, material);
        Graphics.Blit(tempTexture, destTexture);
    }
}
