using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SLua;

namespace Framework
{
    public enum Direction
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Base of the UI handles Lua drives: the window it sits in, its target, gray, rotation and
    /// effects, and the state of the fixed-cell list (UIFixedListHandle lays the rows out, this
    /// class loads the item prefab and calls the item callback for each index).
    /// </summary>
    [CustomLuaClass]
    public partial class UILuaControlHandle : MonoBehaviour
    {
        /// <summary>
        /// The object the handle acts on; itself when none is set.
        /// </summary>
        [SerializeField]
        GameObject m_Target;

        public GameObject Target
        {
            get { return m_Target != null ? m_Target : gameObject; }
            set { m_Target = value; }
        }

        UIWindow _window;

        /// <summary>
        /// The window this handle lives in (the nearest UIWindow above it).
        /// </summary>
        public UIWindow Window
        {
            get
            {
                if (_window == null)
                {
                    _window = GetComponentInParent<UIWindow>();
                }
                return _window;
            }
        }

        public Vector3 localScale
        {
            get { return transform.localScale; }
            set { transform.localScale = value; }
        }

        [DoNotToLua]
        public virtual void Start()
        {
        }

        [DoNotToLua]
        public virtual void OnDestroy()
        {
            StopRotating();
        }

        /// <summary>
        /// Drops the list rows and stops the rotation; handles add their own callbacks.
        /// </summary>
        public virtual void Clear()
        {
            StopRotating();
            if (mLines != null && mContentRect != null)
            {
                mLines.Clear();
                GUITool.RecyleUI(mContentRect);
            }
        }

        #region gray
        static Material s_GrayMaterial;
        Dictionary<Graphic, Material> m_GrayBackup;

        /// <summary>
        /// Draws every graphic under the handle with the gray UI material, or gives them back
        /// their own materials.
        /// </summary>
        public void SetGray(bool gray)
        {
            if (gray)
            {
                if (s_GrayMaterial == null)
                {
                    s_GrayMaterial = new Material(Shader.Find("UI/Gray"));
                }
                if (m_GrayBackup == null)
                {
                    m_GrayBackup = new Dictionary<Graphic, Material>();
                }
                foreach (Graphic g in GetComponentsInChildren<Graphic>(true))
                {
                    if (!m_GrayBackup.ContainsKey(g))
                    {
                        m_GrayBackup[g] = g.material == g.defaultMaterial ? null : g.material;
                    }
                    g.material = s_GrayMaterial;
                }
            }
            else if (m_GrayBackup != null)
            {
                foreach (var pair in m_GrayBackup)
                {
                    if (pair.Key != null)
                    {
                        pair.Key.material = pair.Value;
                    }
                }
                m_GrayBackup = null;
            }
        }

        /// <summary>
        /// After a material change, lets the material modifiers on this object (a colour tint)
        /// apply again.
        /// </summary>
        public void DetectModifierColorChange()
        {
            if (GetComponent<IMaterialModifier>() != null)
            {
                foreach (Graphic g in GetComponents<Graphic>())
                {
                    g.SetMaterialDirty();
                }
            }
        }
        #endregion

        #region effects
        /// <summary>
        /// Plays the effect of the given config id under parent, in the scene's layers or the UI's.
        /// </summary>
        public int PlayEffect(int effectID, Transform parent)
        {
            return SingletonMonoBehaviour<EffectMgr>.Instance.PlayEffect(effectID, parent);
        }

        public int PlayUIEffect(int effectID, Transform parent)
        {
            return SingletonMonoBehaviour<EffectMgr>.Instance.PlayUIEffect(effectID, parent);
        }
        #endregion

        #region rotation
        IEnumerator m_Rotating;

        /// <summary>
        /// Spins the handle about axis at speed degrees a second until StopRotating.
        /// </summary>
        public void StartRotating(Vector3 axis, float speed)
        {
            StopRotating();
            m_Rotating = CoRotate(axis, speed);
            StartCoroutine(m_Rotating);
        }

        public void StopRotating()
        {
            if (m_Rotating != null)
            {
                StopCoroutine(m_Rotating);
                m_Rotating = null;
            }
        }

        IEnumerator CoRotate(Vector3 axis, float speed)
        {
            while (true)
            {
                transform.Rotate(axis * (speed * Time.deltaTime));
                yield return null;
            }
        }
        #endregion

        #region fixed-cell list
        protected GameObject mLinePrefab;
        protected Transform mContent;
        protected RectTransform mContentRect;
        protected RectTransform mBorderRect;
        protected ScrollRect mScrollRect;
        protected List<List<GameObject>> mLines = new List<List<GameObject>>();
        protected Vector2 mLineModel;
        protected Vector2 mEnterPos;
        protected int mEachLineCount = 1;
        protected int mLastFilledIndex;
        protected int mMaxCount;
        protected int mFilledIndex;
        protected int mConstraintCount;
        [SerializeField]
        protected float mSpacing_2;
        [SerializeField]
        protected Direction mDirection = Direction.Horizontal;
        [SerializeField]
        protected bool NoModel = true;

        string mLinePath;
        Action<int, Transform> mOnItemVisiable;

        /// <summary>
        /// Loads the item prefab at path (when not loaded yet, the load runs first and then Create
        /// again), takes the scroll view parts, and after the layout calls onItemVisiable(index,
        /// item) for the indices 1..count.
        /// </summary>
        public virtual void Create(string path, int count, Action<int, Transform> onItemVisiable)
        {
            mMaxCount = count;
            mOnItemVisiable = onItemVisiable;
            mFilledIndex = 0;
            mLastFilledIndex = 0;
            mEachLineCount = 1;
            if (mLinePrefab == null || mLinePath != path)
            {
                mLinePrefab = null;
                ResourceHelper.Instance.LoadAsset<GameObject>(path, prefab =>
                {
                    if (prefab == null || mMaxCount != count || mOnItemVisiable != onItemVisiable)
                    {
                        return;
                    }
                    mLinePrefab = prefab;
                    mLinePath = path;
                    Create(path, count, onItemVisiable);
                });
                return;
            }

            mScrollRect = GetComponentInChildren<ScrollRect>(true);
            mContent = mScrollRect.content;
            mContentRect = mScrollRect.content;
            mBorderRect = mScrollRect.transform as RectTransform;
            RectTransform model = mLinePrefab.transform as RectTransform;
            mLineModel = model != null ? model.sizeDelta : Vector2.zero;
            StopCoroutine("CoFillItems");
            StartCoroutine("CoFillItems");
        }

        /// <summary>
        /// Runs at the end of the frame the layout was made in: gives each index an item (rows
        /// the layout did not build are added), hides the items past count.
        /// </summary>
        IEnumerator CoFillItems()
        {
            yield return new WaitForEndOfFrame();
            List<GameObject> items = new List<GameObject>();
            foreach (List<GameObject> line in mLines)
            {
                items.AddRange(line);
            }
            while (items.Count < mMaxCount)
            {
                GameObject go = GUITool.CreateUI(mLinePrefab, mContent);
                mLines.Add(new List<GameObject> { go });
                items.Add(go);
            }
            for (int i = 0; i < items.Count; ++i)
            {
                items[i].SetActive(i < mMaxCount);
                if (i < mMaxCount && mOnItemVisiable != null)
                {
                    mOnItemVisiable(i + 1, items[i].transform);
                }
            }
        }

        public virtual void Refresh()
        {
        }

        public virtual void ResetPosition()
        {
        }
        #endregion
    }
}
