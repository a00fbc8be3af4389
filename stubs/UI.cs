// Stand-in for the Unity engine: the UI image.
namespace UnityEngine.UI;

public class Image : Component
{
    public Sprite sprite;
    public CanvasRenderer canvasRenderer { get; } = new CanvasRenderer();

    // No renderer is rebuilt over the duration, so the alpha is set at once.
    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
}
