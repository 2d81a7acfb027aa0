// Stand-in for Unity's Object, Component, Behaviour, MonoBehaviour, Sprite and the inspector attributes:
// plain objects on a GameObject tree, no engine behind them.
namespace UnityEngine;

public class Object
{
    public string name;

    public static implicit operator bool(Object exists)
    {
        return exists is not null;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }

    public T GetComponentInChildren<T>()
    {
        return GetComponentsInChildren<T>(false).FirstOrDefault();
    }

    // This object's components and its children's, depth first.
    public T[] GetComponentsInChildren<T>(bool includeInactive)
    {
        if (!includeInactive && !gameObject.activeSelf)
        {
            return new T[0];
        }
        IEnumerable<T> found = gameObject.components.OfType<T>();
        foreach (Transform child in transform)
        {
            found = found.Concat(child.GetComponentsInChildren<T>(includeInactive));
        }
        return found.ToArray();
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
}

public class Sprite : Object
{
}

public class HideInInspector : Attribute
{
}

public class RequireComponent : Attribute
{
    public RequireComponent(Type type)
    {
    }
}
