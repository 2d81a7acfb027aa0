// Stand-in for Unity's GameObject: a named object with components and a place in the tree.
// The host sends Awake, Start, Update and OnApplicationFocus through SendMessage and BroadcastMessage.
using System.Reflection;

namespace UnityEngine;

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<RectTransform>();
    }

    public Transform transform { get; }

    public bool activeSelf { get; private set; } = true;

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    // Calls the method, private or public, on every MonoBehaviour of this object.
    public void SendMessage(string methodName, object value = null)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, value == null ? null : new[] { value }, null);
        }
    }

    // SendMessage on this object and its children, skipping inactive ones as Unity does.
    public void BroadcastMessage(string methodName, object value = null)
    {
        if (!activeSelf)
        {
            return;
        }
        SendMessage(methodName, value);
        foreach (Transform child in transform)
        {
            child.gameObject.BroadcastMessage(methodName, value);
        }
    }
}
