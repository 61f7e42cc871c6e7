/*
 * Sizes its own RectTransform to a target's size plus padding, never below a minimum, at the
 * moment triggerType selects, in edit mode too.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class ContentSizeStrecher : MonoBehaviour {
    [SerializeField]
    TriggerType triggerType;
    [SerializeField]
    RectTransform tartgetRectTransform;

    [SerializeField]
    Vector2 minContentSize;

     [SerializeField]
     ContentSizePadding padding;
    

    RectTransform mRectTransform;
    bool debuged =false;

    void Awake()
    {
        mRectTransform = gameObject.GetComponent<RectTransform>();
    }

  

    // Use this for initialization
    void Start()
    {
        if(triggerType ==TriggerType.Start)
        ResetContentSize();
    }
    void OnEnable()
    {
        if (triggerType == TriggerType.OnEnable)
            ResetContentSize();
    }






    // Update is called once per frame
    void Update()
    {
        if (triggerType == TriggerType.Update)
            ResetContentSize();
    }

    public void ResetContentSize()
    {
        // An inactive target collapses this rect straight to the minimum size, ignoring padding.
        if (tartgetRectTransform.gameObject.activeInHierarchy == false)
        {
            mRectTransform.sizeDelta = minContentSize;
            return;
        }
        Vector2 size = tartgetRectTransform.sizeDelta;
        size.x += padding.horizontalExpandSize;
        size.y += padding.verticleExpandSize;
        // The floor is applied after padding: target (100,40), padding (10,20) and minimum
        // (150,50) give (150,60).
        size.x = Math.Max(size.x, minContentSize.x);
        size.y = Math.Max(size.y, minContentSize.y);
        mRectTransform.sizeDelta = size;
    }

 
}
