/*
 * Scene singleton that keeps the map bounds in static fields and lazily finds or creates the named
 * root transforms that player and food objects are parented under. LoadSceneBackground loads an
 * instance through ResourceHelper, parents it under the background root and re-applies the stored
 * bounds through SetMapSize. SetMapSize scales MapRoot so its size, measured in units of
 * SystemConfig.BattleSceneBaseSize, matches those bounds. Init fills m_SceneBg from the
 * SceneBgRoot child when the inspector leaves it empty, and Show/HideSceneBackgroud toggle that
 * object.
 */
using System;
using UnityEngine;

/// <summary>
/// 处理场景和摄像机范围
/// </summary>
public class MySceneManager : SingletonMonoBehaviour<MySceneManager>
{
    /// <summary>
    /// 地图最小坐标位置
    /// </summary>
    public static Vector3 m_MinPosition = Vector3.zero;
    /// <summary>
    /// 地图最大坐标位置
    /// </summary>
    public static Vector3 m_MaxPosition = new Vector3(512, 512, 0);

    /// <summary>
    /// Parent of loaded background instances. Show and Hide do nothing while it is null.
    /// </summary>
    public GameObject m_SceneBg;

    //场景中的玩家相关的物体都在这个下面，以便瞬移到原点照成的浮动坐标值问题
    [SerializeField]
    private Transform m_PlayerRoot;
    /// <summary>
    /// Lookup order is the serialized reference, then a scene object named PlayerRoot, then a new
    /// empty object. The result is cached, so no further search happens until that object is
    /// destroyed, which makes Unity's null check true again.
    /// </summary>
    public Transform PlayerRoot
    {
        get
        {
            //m_PlayerRoot引用丢失时再次查找
            if (m_PlayerRoot == null)
            {
                GameObject root = GameObject.Find("PlayerRoot");
                if (root == null)
                {
                    root = new GameObject("PlayerRoot");
                }
                m_PlayerRoot = root.transform;
            }
            return m_PlayerRoot;
        }
    }
    [SerializeField]
    private Transform m_FoodRoot;
    /// <summary>
    /// Same lookup order as PlayerRoot, using the name FoodRoot.
    /// </summary>
    public Transform FoodRoot
    {
        get
        {
            //m_FoodRoot引用丢失时再次查找
            if (m_FoodRoot == null)
            {
                GameObject root = GameObject.Find("FoodRoot");
                if (root == null)
                {
                    root = new GameObject("FoodRoot");
                }
                m_FoodRoot = root.transform;
            }
            return m_FoodRoot;
        }
    }
    [SerializeField]
    private Transform m_FoodCacheRoot;
    public Transform FoodCacheRoot
    {
        get
        {
            //m_FoodCacheRoot引用丢失时再次查找
            if (m_FoodCacheRoot == null)
            {
                GameObject root = GameObject.Find("FoodCacheRoot");
                if (root == null)
                {
                    root = new GameObject("FoodCacheRoot");
                    // Only a newly created cache root is moved to (5000, 5000). A FoodCacheRoot
                    // already found in the scene keeps its own position.
                    root.transform.position = new Vector3(5000, 5000); //放到外面不会被消失的地方
                }
                m_FoodCacheRoot = root.transform;
            }
            return m_FoodCacheRoot;
        }
    }

    [SerializeField]
    private Transform m_FoodBatchRoot;
    /// <summary>
    /// 动态批处理的父物体，所有代码自动创建的食物都会
    /// 放到这个父物体下面
    /// </summary>
    public Transform FoodBatchRoot
    {
        get
        {
            //m_FoodBatchRoot引用丢失时再次查找
            if (m_FoodBatchRoot == null)
            {
                GameObject root = GameObject.Find("FoodBatchRoot");
                if (root == null)
                {
                    root = new GameObject("FoodBatchRoot");
                }
                m_FoodBatchRoot = root.transform;
            }
            return m_FoodBatchRoot;
        }
    }

    public override void Init()
    {
        // Searches only when no reference was assigned in the inspector.
        if (m_SceneBg == null)
        {
            m_SceneBg = MyUnityTool.FindChild(transform, "SceneBgRoot").gameObject;
        }
    }

    private void Update()
    {

    }

    public void ShowSceneBackgroud()
    {
        if (m_SceneBg)
        {
            m_SceneBg.SetActive(true);
        }
    }

    public void HideSceneBackgroud()
    {
        if (m_SceneBg)
        {
            m_SceneBg.SetActive(false);
        }
    }

    /// <summary>
    /// 加载场景背景
    /// </summary>
    /// <param name="abPath"></param>
    /// <param name="finish">加载完成回调</param>
    public void LoadSceneBackground(string abPath, Action<GameObject> finish)
    {
        // Wrapper callback. A null go skips the parenting and the resize but is still handed to
        // finish, so callers receive null in that case.
        System.Action<GameObject> tempFinish = delegate(GameObject go)
        {
            if (go != null)
            {
                if (m_SceneBg != null)
                {
                    // When m_SceneBg is null, the loaded instance stays at the scene root.
                    go.transform.SetParent(m_SceneBg.transform);
                }

                //初始化的时候重新设置建筑生成的What范围，解决光圈自动缩放变形的问题
                MySceneManager.SetMapSize(m_MinPosition.x, m_MinPosition.y, m_MaxPosition.x, m_MaxPosition.y);
            }
            if (finish != null)
            {
                finish(go);
            }
        };
        SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(abPath, tempFinish);
    }

    /// <summary>
    /// 设置地图的大小引发摄像机镜头的改变
    /// </summary>
    /// <param name="minX"></param>
    /// <param name="minY"></param>
    /// <param name="maxX"></param>
    /// <param name="maxY"></param>
    public static bool SetMapSize(float minX, float minY, float maxX, float maxY)
    {
        // Only x and y are written; the z of the static bounds keeps its previous value. The
        // bounds are stored even when MapRoot is missing.
        m_MinPosition.x = minX;
        m_MinPosition.y = minY;

        m_MaxPosition.x = maxX;
        m_MaxPosition.y = maxY;

        float centerX = (maxX + minX) * 0.5f;
        float centerY = (maxY + minY) * 0.5f;
        float width = maxX - minX;
        float height = maxY - minY;

        #region 设置物件们

        GameObject mapRoot = MyUnityTool.Find("MapRoot");
        if (mapRoot != null)
        {
            // Scale tracks the aspect of the bounds. For example, min (0,0) and max (1024,512)
            // give width 1024 and height 512, so the x scale is twice the y scale whatever the
            // base size.
            mapRoot.transform.localScale = new Vector3(width / SystemConfig.BattleSceneBaseSize, height / SystemConfig.BattleSceneBaseSize, 1);
            return true;
        }
        #endregion

        // False means MapRoot was not found, but the new bounds were still stored.
        return false;
    }

    /// <summary>
    /// 设置边界的位置和长宽
    /// </summary>
    /// <param name="borderName"></param>
    /// <param name="position"></param>
    /// <param name="scale"></param>
    private static void SetMapBorderPosition(string borderName, Vector2 position, Vector2 scale)
    {
        GameObject obj = GameObject.Find(borderName);
        if (obj != null)
        {
            // Converting a Vector2 to a Vector3 gives z = 0, which the next line replaces with the
            // object's current local z.
            Vector3 pos = position;
            pos.z = obj.transform.localPosition.z;//因为一个排序的问题3D地编里面设置的z轴有点不对，这里强制设置原来的值
            obj.transform.localPosition = pos;
            obj.transform.localScale = scale;

            //avatarShd纹理平铺的程度广场边界扩张后的大小
            MeshRenderer mr = obj.GetComponent<MeshRenderer>();
            // Reading material creates a per-renderer copy. Tiling follows scale, so a border
            // scaled to (10, 1) repeats its texture 10 times along x.
            mr.material.mainTextureScale = scale;
        }
    }


    /// <summary>
    /// 隐藏边界（导致摄像机进入无边界状态）
    /// </summary>
    public static void HideMapBorder()
    {
        GameObject mapRoot = GameObject.Find("MapRoot");
        if (mapRoot != null)
        {
            // GameObject.Find only returns active objects, so calling HideMapBorder again after
            // this logs the error.
            mapRoot.SetActive(false);
        }
        else
        {
            UnityEngine.Debug.LogError("MySceneManager.HideMapBorder:Find MapRoot Fail");
        }
    }
}
