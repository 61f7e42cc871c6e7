// Stand-in for UnityEngine.EventSystems.UIBehaviour, the base of every UI component.
namespace UnityEngine.EventSystems
{
    public abstract partial class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            // Unity returns isActiveAndEnabled here; this stub reads m_onEnabled instead.
            return m_onEnabled;
        }

        protected virtual void OnRectTransformDimensionsChange()
        {
        }
    }
}
