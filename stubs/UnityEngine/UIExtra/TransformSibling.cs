// Stand-in for UnityEngine.Transform.SetAsLastSibling.
namespace UnityEngine
{
    public partial class Transform
    {
        public void SetAsLastSibling()
        {
            // Unity also reorders scene roots; this stub leaves them as is.
            if ((object)m_parent == null)
                return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Add(this);
        }
    }
}
