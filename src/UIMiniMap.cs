/*
 * Places markers on a minimap by turning normalised 0..1 coordinates into local positions sized by
 * m_Map's rect, which Start reads once. Before Start runs, that rect is zero-sized, so any
 * positions set earlier collapse toward the origin. Teammate and steel gear markers live in lists
 * that grow by cloning the first entry when an index runs past the end. The class also plays an
 * effect at a map position, shows a notify banner whose icon depends on its type and which hides
 * itself when its fade ends, and shows or hides the whole map.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMiniMap : MonoBehaviour
{
    public Transform m_Root;
    public Transform m_Map;
    public Transform m_MainPlayerPos;
    public Transform m_Top1Pos;
    public Transform m_Top2Pos;
    public List<Transform> m_ListTeamMatePos = new List<Transform>();
    public List<Transform> m_ListSteelGearPos = new List<Transform>();

    public Framework.UILuaControlHandle m_EffectHandle;

    public GameObject m_NotifyTextRoot;
    public OverrideImage m_NotifyTextIcon;
    public Text m_TextNotify;

    private Rect m_UIMapRect;

    void Start()
    {
        var graphic = m_Map.GetComponent<Graphic>();
        // Cached once here, so later size changes to m_Map are not picked up by the position
        // maths.
        m_UIMapRect = graphic.GetPixelAdjustedRect();

        for (int i = 0; i < m_ListTeamMatePos.Count; i++)
        {
            m_ListTeamMatePos[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_ListSteelGearPos.Count; i++)
        {
            m_ListSteelGearPos[i].gameObject.SetActive(false);
        }

        // The top markers stay hidden until SetTop1Pos or SetTop2Pos shows them.
        HideTop1Pos();
        HideTop2Pos();
    }

    void Update()
    {

    }

    public void SetMainPlayerPos(float x, float y)
    {
        SetPosImp(m_MainPlayerPos, x, y);
    }

    public void SetTeammatePos(int index, float x, float y)
    {
        // team mate must exist one info for every player.
        if (m_ListTeamMatePos.Count == 0)
        {
            return;
        }

        // Each call adds only one clone, so index must be at most Count. With 3 markers, index 3
        // clones the first and works, while index 5 still falls outside the list on the lookup
        // below.
        if (index >= m_ListTeamMatePos.Count)
        {
            Transform first = m_ListTeamMatePos[0];
            // The clone copies the first marker's current state, but SetPosImp activates it
            // anyway.
            var copy = GameObject.Instantiate(first.gameObject);
            copy.transform.parent = first.parent;
            m_ListTeamMatePos.Add(copy.transform);
        }

        Transform tran = m_ListTeamMatePos[index];
        SetPosImp(tran, x, y);
    }

    public void HideTeammatePos(int index)
    {
        // An index past the end is ignored instead of growing the list.
        if (index >= m_ListTeamMatePos.Count)
        {
            return;
        }

        m_ListTeamMatePos[index].gameObject.SetActive(false);
    }

    public void SetTop1Pos(float x, float y)
    {
        m_Top1Pos.gameObject.SetActive(true);
        SetPosImp(m_Top1Pos, x, y);
    }

    public void SetTop2Pos(float x, float y)
    {
        m_Top2Pos.gameObject.SetActive(true);
        SetPosImp(m_Top2Pos, x, y);
    }

    public void HideTop1Pos()
    {
        m_Top1Pos.gameObject.SetActive(false);
    }

    public void HideTop2Pos()
    {
        m_Top2Pos.gameObject.SetActive(false);
    }

    public void SetSteelGearPos(int index, float x, float y)
    {
        if (m_ListSteelGearPos.Count == 0)
        {
            return;
        }

        // Same growth rule as for teammates: one clone per call, so index must be at most Count.
        if (index >= m_ListSteelGearPos.Count)
        {
            Transform first = m_ListSteelGearPos[0];
            var copy = GameObject.Instantiate(first.gameObject);
            copy.transform.parent = first.parent;
            m_ListSteelGearPos.Add(copy.transform);
        }

        Transform tran = m_ListSteelGearPos[index];
        SetPosImp(tran, x, y);
    }

    public void HideSteelGearPos(int index)
    {
        if (index >= m_ListSteelGearPos.Count)
        {
            return;
        }

        m_ListSteelGearPos[index].gameObject.SetActive(false);
    }

    private void SetPosImp(Transform tran, float x, float y)
    {
        // Clamping keeps markers inside the map, so x = 1.4 is treated as 1.
        x = Mathf.Clamp01(x);
        y = Mathf.Clamp01(y); 
        Graphic graphic = tran.GetComponent<Graphic>();
        Rect itemRect = graphic.GetPixelAdjustedRect();
        // For example, with a map 200 wide, a marker 20 wide and x = 0.5, the local x is 0.5 * 200
        // - 10 = 90.
        tran.localPosition = new Vector2(x * m_UIMapRect.width - itemRect.width * 0.5f,
                                         y * m_UIMapRect.height - itemRect.height * 0.5f);
        tran.gameObject.SetActive(true);
    }

    public void ShowNotifyPosEffect(int effectID, float x, float y)
    {
        x = Mathf.Clamp01(x);
        y = Mathf.Clamp01(y);
        // Unlike the markers, the effect position gets no half-size offset.
        m_EffectHandle.transform.localPosition = new Vector2(x * m_UIMapRect.width, y * m_UIMapRect.height);
        m_EffectHandle.PlayEffect(effectID, m_EffectHandle.transform);
    }

    public void ShowNotifyText(BattleInfoNotifyType type, string tips)
    {
        m_NotifyTextRoot.SetActive(true);

        SpriteContainer sprContainer = m_NotifyTextIcon.GetComponent<SpriteContainer>();
        // A type other than the three listed leaves the previous icon in place.
        switch (type)
        {
            case BattleInfoNotifyType.Attack:
                m_NotifyTextIcon.sprite = sprContainer.GetSprite("attack");
                break;
            case BattleInfoNotifyType.Danger:
                m_NotifyTextIcon.sprite = sprContainer.GetSprite("danger");
                break;
            case BattleInfoNotifyType.Gather:
                m_NotifyTextIcon.sprite = sprContainer.GetSprite("gather");
                break;
        }
        m_TextNotify.text = tips;

        // When the alpha tween finishes, the callback hides the banner root again.
        TweenAlphaGroup tweenAlpha = UITweener.Begin<TweenAlphaGroup>(m_NotifyTextRoot.gameObject);
        EventDelegate.Callback callback = delegate()
        {
            m_NotifyTextRoot.SetActive(false);
        };
        tweenAlpha.SetOnFinished(callback);
    }

    public void ShowHideMiniMap(bool isShow)
    {
        m_Root.gameObject.SetActive(isShow);
    }
}
