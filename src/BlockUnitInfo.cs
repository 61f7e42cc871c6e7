using UnityEngine;

/// <summary>
/// One square block of a body: its centre in cell coordinates, its side as scale (n, n, 1), and
/// the sprite it is drawn with.
/// </summary>
public class BlockUnitInfo
{
    public Vector3 position;
    public Vector3 scale = Vector3.one;
    public Sprite sprite;
}
