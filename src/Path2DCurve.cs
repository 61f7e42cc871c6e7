using UnityEngine;

/// <summary>
/// A curve y(x) through points given as offsets from this object's position, sorted by x and joined
/// by straight lines; outside the first and last point it keeps their height.
/// </summary>
public class Path2DCurve : MonoBehaviour
{
    public Vector2[] m_Points = new Vector2[0];

    public float GetPosY(float x)
    {
        Vector2 origin = transform.position;
        x -= origin.x;
        int last = m_Points.Length - 1;
        if (last < 0)
        {
            return origin.y;
        }
        if (x <= m_Points[0].x)
        {
            return origin.y + m_Points[0].y;
        }
        for (int i = 1; i <= last; i++)
        {
            if (x <= m_Points[i].x)
            {
                Vector2 a = m_Points[i - 1];
                Vector2 b = m_Points[i];
                return origin.y + a.y + (b.y - a.y) * (x - a.x) / (b.x - a.x);
            }
        }
        return origin.y + m_Points[last].y;
    }
}
