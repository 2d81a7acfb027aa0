// Stand-in for Unity's Vector2, Vector3, Color, Mathf and Random.
namespace UnityEngine;

public struct Vector2
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new Color(1, 1, 1);

    public static Color gray => new Color(0.5f, 0.5f, 0.5f);

    public override string ToString()
    {
        return FormattableString.Invariant($"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})");
    }
}

public static class Mathf
{
    public static float Abs(float f)
    {
        return Math.Abs(f);
    }

    public static float Max(float a, float b)
    {
        return Math.Max(a, b);
    }
}

public static class Random
{
    private static readonly System.Random random = new System.Random();

    public static float Range(float minInclusive, float maxInclusive)
    {
        // NextDouble stays below one, so this never returns maxInclusive, unlike Unity's float
        // Range, which can return it.
        return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
    }
}
