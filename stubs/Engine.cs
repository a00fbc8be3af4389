// Stand-in for the Unity engine: the scene's objects and the frame that the host runs.
using UnityEngine.SceneManagement;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> objects = new();
    public static int frame;
    internal static readonly List<(MonoBehaviour script, string method, int frame)> invokes = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    // Ends the scene, its objects and their Invokes, and has the host build the next.
    public static void Load(int sceneBuildIndex)
    {
        objects.Clear();
        invokes.Clear();
        touching.Clear();
        SceneManager.next = null;
        SceneManager.loaded = sceneBuildIndex;
        SceneManager.build(sceneBuildIndex);
        StartNew();
    }

    // Loads the scene that a script asked for, if any.
    public static void LoadNext()
    {
        if (SceneManager.next is int index)
        {
            Load(index);
        }
    }

    // One frame of 0.02 s with one physics step.
    public static void Frame()
    {
        frame++;
        StartNew();
        Send("FixedUpdate");
        Contacts();
        Live<AudioSource>().ForEach(source => source.Advance());
        Send("Update");
        foreach (var due in invokes.Where(i => i.frame <= frame).ToList())
        {
            invokes.Remove(due);
            if (due.script.isActiveAndEnabled)
            {
                due.script.Message(due.method);
            }
        }
        Send("LateUpdate");
        Input.keysDown.Clear();
        LoadNext();
    }

    // The enabled components of that type on active objects.
    internal static List<T> Live<T>() where T : Behaviour => objects.SelectMany(o => o.GetComponents<T>()).Where(c => c.isActiveAndEnabled).ToList();

    static void StartNew()
    {
        List<MonoBehaviour> fresh = Live<MonoBehaviour>().Where(s => !s.started).ToList();
        fresh.ForEach(s => s.started = true);
        fresh.ForEach(s => s.Message("Awake"));
        fresh.ForEach(s => s.Message("Start"));
    }

    static void Send(string method)
    {
        foreach (MonoBehaviour script in Live<MonoBehaviour>())
        {
            if (script.isActiveAndEnabled)
            {
                script.Message(method);
            }
        }
    }

    // Pairs of overlapping colliders on two objects, one of which has a Rigidbody2D. A contact whose
    // collider is turned off, or whose object goes inactive, ends without a message.
    static void Contacts()
    {
        List<BoxCollider2D> boxes = Live<BoxCollider2D>();
        HashSet<(BoxCollider2D, BoxCollider2D)> now = new();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                BoxCollider2D a = boxes[i], b = boxes[j];
                if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || !a.Overlaps(b))
                {
                    continue;
                }
                now.Add((a, b));
                bool fresh = !touching.Contains((a, b));
                if (fresh)
                {
                    Touch(a, b, "Enter");
                }
                // Triggers stay from the first step on, collisions from the second.
                if (a.isTrigger || b.isTrigger || !fresh)
                {
                    Touch(a, b, "Stay");
                }
            }
        }
        foreach (var (a, b) in touching.Except(now))
        {
            if (a.isActiveAndEnabled && b.isActiveAndEnabled)
            {
                Touch(a, b, "Exit");
            }
        }
        touching = now;
    }

    // To the scripts of both objects, with the other's collider or a Collision2D.
    static void Touch(BoxCollider2D a, BoxCollider2D b, string phase)
    {
        bool trigger = a.isTrigger || b.isTrigger;
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            foreach (MonoBehaviour script in self.gameObject.GetComponents<MonoBehaviour>())
            {
                if (script.isActiveAndEnabled)
                {
                    script.Message(trigger ? "OnTrigger" + phase + "2D" : "OnCollision" + phase + "2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
                }
            }
        }
    }
}
