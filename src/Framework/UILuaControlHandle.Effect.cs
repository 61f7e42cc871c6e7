using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Effects played on a UI control, as UI effects (UI layer) under parent.
    /// </summary>
    public partial class UILuaControlHandle
    {
        public int PlayUIEffect(int effectID, Transform parent)
        {
            return SingletonMonoBehaviour<EffectMgr>.Instance.PlayUIEffect(effectID, parent);
        }

        public int PlayEffect(int effectID, Transform parent)
        {
            return PlayUIEffect(effectID, parent);
        }
    }
}
