using UnityEngine;

/// <summary>
/// Plain three-float value for components and saved pieces, so they serialize as x, y and z. A
/// colour keeps r, g and b; its alpha is not kept.
/// </summary>
public class CustomVector3
{
    public float x;
    public float y;
    public float z;

    public CustomVector3()
    {
    }

    public CustomVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public CustomVector3(Vector3 vector)
    {
        x = vector.x;
        y = vector.y;
        z = vector.z;
    }

    public CustomVector3(Color color)
    {
        x = color.r;
        y = color.g;
        z = color.b;
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public Color ToColor()
    {
        return new Color(x, y, z);
    }
}
