using UnityEngine;

/// <summary>
/// Keeps a player's name label over its model: each frame the label moves to the target's x and
/// y, keeping its own depth.
/// </summary>
public class PlayerNameTool : MonoBehaviour
{
    public Transform TargetTran;
    public Model m_Model;

    private void LateUpdate()
    {
        if (TargetTran == null)
        {
            return;
        }
        Vector3 pos = TargetTran.position;
        pos.z = transform.position.z;
        transform.position = pos;
    }
}
