using UnityEngine;

public class MathTools
{
    /// <summary>
    /// 获取线性函数上的X坐标(2D平面)
    /// </summary>
    public static float Get2DLinePosX(Vector3 startPos, Vector3 endPos, float y)
    {
        // Divides by the y span; equal y values give no finite result. Example: (0,0) to (2,4),
        // y=2 gives x=1.
        float posX = (endPos.x - startPos.x) / (endPos.y - startPos.y) * (y - startPos.y) + startPos.x;
        return posX;
    }

    /// <summary>
    /// 获取线性函数的Y坐标(2D平面)
    /// </summary>
    /// <returns></returns>
    public static float Get2DLinePosY(Vector3 startPos, Vector3 endPos, float x)
    {
        // Divides by the x span; equal x values give no finite result. Example: (0,0) to (2,4),
        // x=1 gives y=2.
        float posY = (endPos.y - startPos.y) / (endPos.x - startPos.x) * (x - startPos.x) + startPos.y;
        return posY;
    }

    /// <summary>
    /// 求正交相机截面矩形和相机到目标的向量的交点
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="cameraPos"></param>
    /// <param name="cameraRect"></param>
    /// <param name="innerOffset"></param>
    /// <returns></returns>
    public static Vector3 CalcScreenIntersectionWithOrthCamera(Vector3 targetPos, Vector3 cameraPos, Rect cameraRect, float innerOffset = 0)
    {
        // innerOffset shrinks the half-size by a fraction; width 10, offset 0.1 gives maxX 4.
        float maxX = cameraRect.width * (0.5f - innerOffset);
        float maxY = cameraRect.height * (0.5f - innerOffset);
        Vector3 diff = (targetPos - cameraPos);
        // A zero axis difference never limits the result, so its ratio is 1.
        float ratio1 = diff.x == 0 ? 1 : maxX / Mathf.Abs(diff.x);
        float ratio2 = diff.y == 0 ? 1 : maxY / Mathf.Abs(diff.y);
        // Clamping to 1 returns the target itself when it is already inside the rectangle.
        // Example: diff (8,2), maxX 4, maxY 2.4 gives ratios 0.5 and 1.2, so the halfway point.
        float finalRatio = Mathf.Clamp(Mathf.Min(ratio1, ratio2), 0, 1);
        return Vector3.Lerp(cameraPos, targetPos, finalRatio);
    }

    /// <summary>
    /// 求向量的与X轴的角度
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public static float GetVectorAngleWithXAxis(Vector3 dir)
    {
        dir.Normalize();
        // Vector3.Angle returns 0 to 180, so the y angle decides the half-plane.
        float xAngle = Vector3.Angle(Vector3.right, dir);
        float yAngle = Vector3.Angle(Vector3.up, dir);
        // Up to 90 degrees from up means y is not negative. Example: (0,-1) gives 360-90 = 270.
        if (yAngle >= 0 && yAngle <= 90)
            return xAngle;
        else
            return 360 - xAngle;
    }
    
    /// <summary>
    /// 求向量的与X轴的角度
    /// </summary>
    /// <param name="dir"></param>
    /// <returns></returns>
    public static float GetVector2AngleWithXAxis(Vector2 dir)
    {
        return GetVectorAngleWithXAxis(dir);
    }


    /// <summary>
    /// 判断某个数值是否在范围内
    /// </summary>
    /// <param name="value"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static bool IsInRange(float value, float min, float max)
    {
        if (value >= min && value <= max)
            return true;
        else
            return false;
    }


    /// <summary>
    /// 得到0-360的角度
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static float Angle360(float angle)
    {
        // C# % keeps the sign of the dividend, so -30 stays -30 here and becomes 330 below.
        angle =  angle % 360;
        if (angle < 0)
            angle = angle + 360;
        return angle;
    }

    public void RotateAround(Transform target, Vector3 rotationPoint, Vector3 axis, float angle)
    {
        Vector3 curPos = target.position;
        Vector3 dir = curPos - rotationPoint; // get point direction relative to pivot
        Quaternion q = Quaternion.AngleAxis(angle, axis); // rotate it
        dir = q * dir; // calculate rotated point
        target.position = rotationPoint + dir; // calculate new position
        // Rotates the object by the same angle about the same world axis so it keeps its facing
        // relative to the pivot.
        target.rotation = q * target.rotation; // also rotate the GameObject itself
    }
}
