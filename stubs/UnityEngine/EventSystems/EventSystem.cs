// Stand-in for UnityEngine.EventSystems.EventSystem and the input module components.
namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
                current = null;
            base.OnDisable();
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public abstract partial class BaseInputModule : UIBehaviour
    {
    }

    public abstract partial class PointerInputModule : BaseInputModule
    {
    }

    /// <summary>Reads no device: hosts deliver pointer input with ExecuteEvents.</summary>
    public partial class StandaloneInputModule : PointerInputModule
    {
    }
}
