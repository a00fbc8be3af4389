// Stand-in for the Unity engine: objects, components, the scripts' base classes, input, time and sound.
using System.Reflection;
using NAudio.Wave;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public string tag = "Untagged";
    public int layer;

    // A new object belongs to the scene being built.
    public GameObject(string name)
    {
        this.name = name;
        Engine.objects.Add(this);
        AddComponent<Transform>();
    }

    public Transform transform => (Transform)components[0];
    public GameObject gameObject => this;
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    // Calls the named method on each script of this object; false when none has it.
    public bool SendMessage(string methodName, object value = null)
    {
        bool found = false;
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
        {
            found |= script.Message(methodName, value);
        }
        return found;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    public bool enabled = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Calls the named method, private ones too, that many seconds later.
    public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.frame + (int)MathF.Round(time / Time.deltaTime)));

    // Calls the named method as the engine calls its messages, with the value where it takes one.
    internal bool Message(string methodName, object value = null)
    {
        MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        return method != null;
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    float angle;
    Transform parentTransform;
    readonly List<Transform> children = new();

    Vector3 parentPosition => parentTransform == null ? default : parentTransform.position;
    Quaternion parentRotation => parentTransform == null ? default : parentTransform.rotation;

    public Vector3 position
    {
        get => parentPosition + parentRotation * localPosition;
        set => localPosition = Quaternion.Euler(0, 0, -parentRotation.z) * (value - parentPosition);
    }

    public Quaternion rotation
    {
        get => Quaternion.Euler(0, 0, parentRotation.z + angle);
        set => angle = value.z - parentRotation.z;
    }

    public Vector3 localEulerAngles
    {
        get => Quaternion.Euler(0, 0, angle).eulerAngles;
        set => angle = value.z;
    }

    // Turns the object so that its local up points along the value; a zero value leaves no turn.
    public Vector3 up
    {
        set => rotation = Quaternion.Euler(0, 0, value.x == 0 && value.y == 0 ? 0 : Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg - 90);
    }

    // Keeps the world position and rotation, as the engine does.
    public Transform parent
    {
        get => parentTransform;
        set
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = p;
            rotation = r;
        }
    }

    public Transform GetChild(int index) => children[index];

    // In local space.
    public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    public void Translate(Vector3 translation) => Translate(translation.x, translation.y, translation.z);
}

public class Camera : Behaviour
{
    public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

    // Orthographic: one screen unit is one world unit, and the screen's (0, 0) is at the camera.
    public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Color color = new Color { r = 1, g = 1, b = 1, a = 1 };
}

public class CanvasRenderer
{
    float alpha = 1;
    public void SetAlpha(float alpha) => this.alpha = alpha;
    public float GetAlpha() => alpha;
}

public class AudioClip : Object
{
    public AudioClip(string name, float length)
    {
        this.name = name;
        this.length = length;
    }

    public float length { get; }
}

// Nothing is heard: a source only keeps its clip's time while it plays.
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float time;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        time = 0;
        isPlaying = true;
    }

    internal void Advance()
    {
        if (isPlaying && (time += Time.deltaTime) >= clip.length)
        {
            isPlaying = false;
            time = 0;
        }
    }
}

public static class Resources
{
    // The WAV files of Resources/<path> beside the program, in name order.
    public static Object[] LoadAll(string path, Type systemTypeOfT) =>
        Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*.wav").Order(StringComparer.Ordinal).Select(file =>
        {
            using WaveFileReader reader = new WaveFileReader(file);
            return new AudioClip(Path.GetFileNameWithoutExtension(file), (float)reader.TotalTime.TotalSeconds);
        }).ToArray();
}

public static class Time
{
    // One frame is one physics step.
    public static float deltaTime => 0.02f;
}

public enum KeyCode
{
    A, D, E, S, W, Space
}

public static class Input
{
    // Set by the host: the keys held in the coming frames, those that go down with the next one, and the mouse.
    public static HashSet<KeyCode> keys = new(), keysDown = new();
    public static Vector3 mousePosition;

    public static bool GetKey(KeyCode key) => keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    // Horizontal from A and D, Vertical from S and W.
    public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis(KeyCode.A, KeyCode.D) : Axis(KeyCode.S, KeyCode.W);
    static float Axis(KeyCode minus, KeyCode plus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public static class Application
{
    // Recorded so that the host stops.
    public static bool hasQuit { get; private set; }
    public static void Quit() => hasQuit = true;
}
