using UnityEngine;
using UnityEngine.UI;

namespace Framework
{
    /// <summary>
    /// Drives the battle star popup: star slots, fly animations and hit positions.
    /// </summary>
    public class UILuaBattleStarPopHandle : UILuaControlHandle
    {
        /// <summary>
        /// Shows up to three slots; any starMax above 3 shows only three.
        /// </summary>
        public void ShowStarGroup(int star,int starMax)
        {
            if (starMax >= 3)
            {
                ShowChild(0);
                ShowChild(1);
                ShowChild(2);
            }
            else if (starMax == 2)
            {
                ShowChild(0);
                ShowChild(1);
                ChildActive(2, false);
            }
            else if (starMax == 1)
            {
                ShowChild(0);
                ChildActive(1, false);
                ChildActive(2, false);
            }
            else
            {
                ChildActive(0, false);
                ChildActive(1, false);
                ChildActive(2, false);
            }

            var busObj = GetBusObject();
            // Loops to starMax, so starMax above 3 asks GetBusObject for children past index 2.
            for (int i = 0; i < starMax; i++)
            {
                var anim = busObj.transform.GetChild(i).GetComponent<UILuaAnimationHandle>();
                // Earned stars (i < star) play GradeState1 and the rest play GradeState0.
                anim.Play(i < star ? "GradeState1" : "GradeState0");
            }
        }

        /// <summary>
        /// 播放星星飞行动画
        /// </summary>
        public void StarFly(int star, int index)
        {
            // A new icon is created on every call and parented to this popup.
            UnityEngine.GameObject go = CreateItem("3D/UI/Common/GradeIcon1", transform);
            var anim = UILuaControlHandle.Bind<UILuaAnimationHandle>(go);
            string aniName = "";
            // Any star value other than 1, 2 or 3 leaves the name empty.
            switch (star)
            {
                case 1:
                    aniName = index == 0 ? "anim_Icon2Star" : "anim_Icon3Star";
                    break;
                case 2:
                    aniName = index == 0 ? "anim_Star2Icon" : "anim_Icon2Star";
                    break;
                case 3:
                    aniName = "anim_Star2Icon";
                    break;
            }
            anim.Play(aniName);
        }

        /// <summary>
        /// 获取爆炸的位置
        /// </summary>
        public Vector3 StarBoom(int star, int index)
        {
            // Star 0 and any star from 2 upward except 4 use the index; stars 1 and 4 map to fixed
            // BG2 slots.
            string str = string.Format("BG1/StarGroup/Star{0}", index);
            if (star == 0)
            {
                return this.transform.Find(str).position;
            }
            else if (star == 1)
            {
                return this.transform.Find("BG2/StarGroup/Star0").position;
            }
            else if (star == 4)
            {
                return this.transform.Find("BG2/StarGroup/Star1").position;
            }
            // Example: star 2 with index 1 gives "BG2/StarGroup/Star1".
            str = string.Format("BG{0}/StarGroup/Star{1}", star, index);
            return this.transform.Find(str).position;
        }
    }
}
