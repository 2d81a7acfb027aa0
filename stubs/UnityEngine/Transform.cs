// Stand-in for Unity's Transform and RectTransform: a position in the parent and the object tree.
// Every object's transform is a RectTransform, as in a Unity UI.
using System.Collections;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    private readonly List<Transform> children = new List<Transform>();
    private Transform parentTransform;

    public Vector3 localPosition;

    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    // A direct child of that name.
    public Transform FindChild(string name)
    {
        return children.Find(child => child.gameObject.name == name);
    }

    public IEnumerator GetEnumerator()
    {
        return children.GetEnumerator();
    }
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}
