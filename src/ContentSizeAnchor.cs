/*
 * Resizes its own RectTransform so that it follows another one. Awake records the position offset
 * between the two and the starting size, and each resize adds to the starting size however far
 * that offset has since moved. Resizing runs on enable, on start or every frame as triggerType
 * selects, in edit mode as well.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ContentSizeAnchor : MonoBehaviour
{
    [SerializeField]
    RectTransform anchorTrans;
    RectTransform _mRectTrans;
    RectTransform mRectTrans
    {
        get {
            if(_mRectTrans == null)
            _mRectTrans = this.GetComponent<RectTransform>();
            return _mRectTrans;
        }
    }
    [SerializeField]
    Vector2 anchorOffset;

    [SerializeField]
    TriggerType triggerType;

    [SerializeField]
    Vector2 m_OrignalSizeData;

    void Awake()
    {
        ContentReset();
    }
    
    void OnEnable()
    {
        if(triggerType == TriggerType.OnEnable)
            ResetContentSize();
    }

    [ContextMenu("ContentReset")]
    void ContentReset()
    {
        Vector2 diff = (anchorTrans.anchoredPosition - mRectTrans.anchoredPosition);
        anchorOffset.x = diff.x;
        anchorOffset.y = diff.y;
        m_OrignalSizeData = mRectTrans.sizeDelta;
    }
    void Start()
    {
        if(triggerType == TriggerType.Start)
            ResetContentSize();
    }
    void Update()
    {
        if (triggerType == TriggerType.Update)
            ResetContentSize();
    }

    public void ResetContentSize()
    {
        Vector2 diff = (anchorTrans.anchoredPosition - mRectTrans.anchoredPosition);
        // For example, a stored offset of (0,-100), a stored size of (200,300) and a current
        // difference of (0,-150) give a new size of (200,250).
        mRectTrans.sizeDelta = m_OrignalSizeData + (diff - anchorOffset);
    }
}
