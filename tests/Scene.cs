using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the part of a scene a test touches, in a fresh world.</summary>
public abstract class SceneTest
{
    /// <summary>
    /// Each test starts from a reset world; the assembly attribute runs tests one at a time because
    /// that world is shared.
    /// </summary>
    protected SceneTest() { Engine.Reset(); }

    /// <summary>A GameObject with its component, whose unset engine-typed public fields get fresh objects
    /// (layer masks take every layer); Awake/OnEnable run once the fields are set.</summary>
    protected static T Make<T>(string name = null, Action<T> setup = null) where T : MonoBehaviour
    {
        var go = new GameObject(name ?? typeof(T).Name);
        // Inactive while the component is added, so Awake/OnEnable wait until Fill and setup have
        // run; activating it below triggers them.
        go.SetActive(false);
        var c = go.AddComponent<T>();
        Fill(c);
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>Gives each unset engine-typed public field of c a fresh object.</summary>
    protected static void Fill(object c)
    {
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var t = f.FieldType;
            // A mask of 0 matches no layer and -1 sets every bit. Being a struct, a mask is
            // handled before the object check.
            if (t == typeof(LayerMask)) { if (((LayerMask)f.GetValue(c)).value == 0) f.SetValue(c, (LayerMask)(-1)); continue; }
            // A destroyed Unity object tests false, so it is replaced just like null.
            if (f.GetValue(c) is UnityEngine.Object o && o) continue;
            if (t == typeof(GameObject)) f.SetValue(c, new GameObject(f.Name));
            else if (t == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
            else if (typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract)
                f.SetValue(c, new GameObject(f.Name).AddComponent(t));
            else if (t == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name, length = 1 });
            else if (t == typeof(Material) || t == typeof(Sprite) || t == typeof(AudioMixer) || t == typeof(AudioMixerGroup))
                f.SetValue(c, Activator.CreateInstance(t));
        }
    }

    /// <summary>
    /// Inactive, so components added later run no messages until a test activates it.
    /// </summary>
    protected static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
