/*
 * Lua-exposed UI handle for star rating groups, where starGroups holds one root and its star
 * objects per group. ShowStarGroup shows one group with a number of stars lit. StarFly and
 * StarBoom move an effect transform onto one star, show it briefly, then hide it through
 * WaitForTime. Group and star arguments are 1-based and are turned into array indices inside each
 * method.
 */
using SLua;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Framework
{
[CustomLuaClass]
public class UILuaBattleStarPopHandle : UILuaControlHandle {

	[SerializeField]
	UILuaAnimatorPlayerHandle _starBoomPlayer;

    [SerializeField]
    Transform _starBoomTrans;

    [SerializeField]
    Transform _starFlyTrans;

    /// <summary>
    /// Excluded from the Lua binding; the data is set in the inspector.
    /// </summary>
    [DoNotToLua]
    [Serializable]
    public class StarGroupUnit
    {
        public GameObject groupRoot;
        public GameObject[] stars;
    }

    [DoNotToLua]
    public StarGroupUnit[] starGroups;
    

    /// <summary>
    /// group and stars are 1-based: ShowStarGroup(2, 3) shows only group index 1 and lights its
    /// stars 0 to 2, while stars 0 lights none. group must lie between 1 and starGroups.Length.
    /// </summary>
    public void ShowStarGroup(int group, int stars)
    {

        group -= 1;
        stars -= 1;

        for(int i = 0,imax = starGroups.Length;i<imax;i++)
        {
            bool isShow = (i == group);
            starGroups[i].groupRoot.SetActive(isShow);
            if(isShow)
            {
                // The shown group's tween restarts from its beginning each time it is shown.
                starGroups[i].groupRoot.GetComponent<TweenPlayer>().ResetToBeginning();
            }
        }

        int starMax = starGroups[group].stars.Length;
        for (int i = 0; i < starMax; i++)
        {            
            starGroups[group].stars[i].SetActive(i<=stars);
        }
    }

    /// <summary>
    /// Clamps group to index 0 or above and starIndex to the last star; a starIndex of 0 or less
    /// does nothing. The fly effect is placed on the star and hidden after 0.7 seconds, while the
    /// star itself is hidden at once.
    /// </summary>
    public void StarFly(int group, int starIndex)
    {
        group = Math.Max(0,group - 1);
        starIndex -= 1;
        if (starIndex < 0)
            return;

        starIndex = Math.Min(starIndex, starGroups[group].stars.Length - 1);

        GameObject star = starGroups[group].stars[starIndex];

        _starFlyTrans.gameObject.SetActive(true);
        _starFlyTrans.position = star.transform.position;      
        StartCoroutine(WaitForTime(0.7f, () =>
        {
            _starFlyTrans.gameObject.SetActive(false);
        }));

        star.SetActive(false);
    }

    /// <summary>
    /// Uses the same index rules as StarFly and returns Vector3.zero for a starIndex below 1. The
    /// boom effect takes the star's position and rotation, plays its animation and hides after 0.5
    /// seconds; the star stays visible. The returned value is the star's position, read after the
    /// move.
    /// </summary>
    public Vector3 StarBoom(int group, int starIndex)
    {
        group = Math.Max(0, group - 1);
        starIndex -= 1;
        if (starIndex < 0)
            return Vector3.zero;

        starIndex = Math.Min(starIndex, starGroups[group].stars.Length - 1);

        _starBoomTrans.gameObject.SetActive(true);

        Transform star = starGroups[group].stars[starIndex].transform;
        Vector3 pos = star.position;
        _starBoomTrans.SetPositionAndRotation(pos,star.rotation);
        _starBoomPlayer.PlayAnimation();
        StartCoroutine(WaitForTime(0.5f, () =>
        {
            _starBoomTrans.gameObject.SetActive(false);
        }));

        return _starBoomTrans.position;
    }

    private IEnumerator WaitForTime(float time,Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    /// <summary>
    /// Editor context-menu entries that run StarBoom on the third group.
    /// </summary>
    [ContextMenu("Test")]
    void testc()
    {
        StarBoom(3, 2);
    }

    [ContextMenu("Test1")]
    void testc1()
    {
        StarBoom(3, 1);
    }


}
}
