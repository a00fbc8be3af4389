// Stand-in for the Unity engine: scene loading, which the host builds.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // Set by the host: builds the objects of the scene with that build index.
    public static Action<int> build;
    public static int loaded;
    internal static int? next;

    // The scene ends at the end of the frame.
    public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
}
