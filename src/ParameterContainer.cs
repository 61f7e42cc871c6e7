using UnityEngine;

/// <summary>
/// Named values a prefab carries for the code that uses it; boolNames[i] has boolValues[i].
/// </summary>
public class ParameterContainer : MonoBehaviour
{
    public string[] boolNames = new string[0];
    public bool[] boolValues = new bool[0];

    /// <summary>
    /// False for a name the container does not hold.
    /// </summary>
    public bool GetBoolValue(string name)
    {
        for (int i = 0; i < boolNames.Length && i < boolValues.Length; ++i)
        {
            if (boolNames[i] == name)
            {
                return boolValues[i];
            }
        }
        return false;
    }
}
