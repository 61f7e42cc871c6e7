// Stand-in for UnityEngine.Random (the engine's global random numbers).
namespace UnityEngine
{
    public static partial class Random
    {
        static readonly System.Random s_Random = new System.Random();

        // A float between min and max.
        public static float Range(float min, float max)
        {
            return min + (max - min) * (float)s_Random.NextDouble();
        }
    }
}
