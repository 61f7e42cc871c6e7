namespace UnityEngine.UI
{
    /// <summary>
    /// The project's InputField; its text-change event keeps the older name onValueChange.
    /// </summary>
    public class LMDInputField : InputField
    {
        public OnChangeEvent onValueChange
        {
            get { return onValueChanged; }
        }
    }
}
