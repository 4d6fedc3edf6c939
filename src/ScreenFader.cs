/*
 * Fades a full-screen Image. In raises its alpha toward opaque by fadeSpeed per second and, once
 * opaque, switches to InEnd (Control loads the scene on InEnd when quitting). Out lowers it toward
 * clear and stays Out. InEnd and Pause leave it as it is. Real time is used, because the game sets
 * the time scale to 0 while paused. It starts in Out, so a scene opens clear (or fades in from
 * an opaque image).
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour
{
    public enum FadeState
    {
        In,
        InEnd,
        Out,
        Pause
    }

    public Image image;
    public float fadeSpeed = 1f;
    public FadeState fadeState = FadeState.Out;

    void Update()
    {
        Color col = image.color;
        if (fadeState == FadeState.In)
        {
            col.a += fadeSpeed * Time.unscaledDeltaTime;
            if (col.a >= 1f)
            {
                col.a = 1f;
                fadeState = FadeState.InEnd;
            }
            image.color = col;
        }
        else if (fadeState == FadeState.Out)
        {
            if (col.a > 0f)
            {
                col.a -= fadeSpeed * Time.unscaledDeltaTime;
                if (col.a < 0f)
                {
                    col.a = 0f;
                }
                image.color = col;
            }
        }
    }
}
