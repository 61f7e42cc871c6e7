/*
 * Renders, moves and decorates one battle entity (player, main player, food or gear) made of
 * square blocks, on top of a ModelUnit data object that Init binds. PreLoadAtlas loads the skin
 * atlas and core-block sprite that later sprite lookups depend on. Each frame Update moves and
 * rotates players in view, keeps their effects sized, and recombines blocks whenever the unit's
 * data is dirty. Small block sets are drawn at once; larger ones go to CombineBlockCalculator,
 * whose callback SetBlockPositionAndSize assigns sprites and feeds MyMeshRender. Server sync calls
 * turn a server position and timestamp into smoothing velocities that MovingImp and RotateImp
 * integrate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Framework;
using System.Text;
using System;

/// <summary>
/// 模型
/// </summary>
public class Model : ResourceLoader
{
    /// <summary>
    /// Pivot for all turning: SetRotation and RotateImp rotate m_RotationRoot around this node's
    /// world position, the name label follows it, and GetRadiusFromRotationCenterToBorder measures
    /// from its local position. If left unassigned, Init looks up the child named "RotationCenter".
    /// </summary>
    public Transform m_RotationCenter;
    /// <summary>
    /// Its local z rotation is the model's facing angle, which Angle reads and SetRotation compares
    /// against; SetRotationRootPosition moves it.
    /// </summary>
    public Transform m_RotationRoot;
    /// <summary>
    /// Holds the MyMeshRender that draws every block except the core block; PlayDeathEffect also
    /// maps the server core block position through this node into world space.
    /// </summary>
    public Transform m_RenderRoot;
    /// <summary>
    /// Parent of the second renderer, which draws only the core block, one depth step (-0.1) apart
    /// from the other blocks.
    /// </summary>
    public Transform m_HeartRenderRoot;
    /// <summary>
    /// 特效根节点
    /// </summary>
    public Transform m_EffectRoot;
    /// <summary>
    /// Icon根节点
    /// </summary>
    public Transform m_kBuffIconRoot;
    /// <summary>
    /// 特效偏转根节点，偏转永远保持跟地面平行。
    /// </summary>
    public Transform m_EffectRootRotationStay;
    /// <summary>
    /// Parent of the animation object loaded by LoadAnimation, whose layer that object copies.
    /// </summary>
    public Transform m_AnimationRoot;

    /// <summary>
    /// 数据
    /// </summary>
    public ModelUnit m_ModelUnit;

    /// <summary>
    /// Receives every non-core block from PostRender; Init adds the component to m_RenderRoot when
    /// it is missing.
    /// </summary>
    private MyMeshRender m_MyMeshRender;
    /// <summary>
    /// Receives only the core block, wrapped in a one-item list by PostRender.
    /// </summary>
    private MyMeshRender m_HeartRender;

    /// <summary>
    /// Set only in Init, for a Gear whose skin has no atlas name. When true, PreLoadAtlas loads
    /// nothing and the gear is drawn by RenderByEffect instead of by sprites.
    /// </summary>
    private bool m_IsSpecialAppearance = false;

    /// <summary>
    /// The six buff icon handles are looked up only for EntityType.Player in Init; for other types
    /// they keep whatever the inspector assigned.
    /// </summary>
    public Framework.UILuaImageHandle m_kBuffIcon1;
    public Framework.UILuaImageHandle m_kBuffIcon2;
    public Framework.UILuaImageHandle m_kBuffIcon3;
    public Framework.UILuaImageHandle m_kBuffIcon4;
    public Framework.UILuaImageHandle m_kBuffIcon5;
    public Framework.UILuaImageHandle m_kBuffIcon6;

    /// <summary>
    /// Lazy lookup: the inspector value wins, otherwise the child "EffectRoot" is searched and
    /// cached. If the search returns null, the field stays null and the search repeats on the next
    /// read.
    /// </summary>
    public Transform EffectRoot
    {
        get
        {
            if (m_EffectRoot == null)
                m_EffectRoot = MyUnityTool.FindChild(base.transform, "EffectRoot");
            return m_EffectRoot;
        }
    }

    /// <summary>
    /// Same lazy lookup as EffectRoot, for the child "BuffIconRoot"; Init hides it for every type
    /// except Player.
    /// </summary>
    public Transform BuffIconRoot
    {
        get
        {
            if (m_kBuffIconRoot == null)
                m_kBuffIconRoot = MyUnityTool.FindChild(base.transform, "BuffIconRoot");
            return m_kBuffIconRoot;
        }
    }

    /// <summary>
    /// Same lazy lookup, for the child "EffectRootRotationStay".
    /// </summary>
    public Transform EffectRootRotationStay
    {
        get
        {
            if (m_EffectRootRotationStay == null)
                m_EffectRootRotationStay = MyUnityTool.FindChild(base.transform, "EffectRootRotationStay");
            return m_EffectRootRotationStay;
        }
    }

    /// <summary>
    /// These properties read straight through m_ModelUnit, so they need Init (or an
    /// inspector-assigned unit) before any use.
    /// </summary>
    public uint m_EntityID
    {
        get { return m_ModelUnit.m_EntityID; }
    }
    public EntityType m_EntityType
    {
        get { return m_ModelUnit.m_EntityType; }
    }
    public int m_SkinID
    {
        get { return m_ModelUnit.m_SkinID; }
    }
    public string m_TeamName
    {
        get { return m_ModelUnit.m_TeamName; }
    }
    public uint m_TeamID
    {
        get { return m_ModelUnit.m_TeamID; }
    }
    /// <summary>
    /// Largest block from the last combine result, set in SetBlockPositionAndSize with its z scale
    /// forced equal to x. It is null until the first combine result arrives, which is why the
    /// animation, decorate and move-effect code tests it for null.
    /// </summary>
    public BlockUnitInfo MaxBlockInfo
    {
        get { return m_MaxBlockInfo; }
        set { m_MaxBlockInfo = value; }
    }
    /// <summary>
    /// Update runs movement, rotation and effect updates for players only while this is true: the
    /// model is in view and the current battle exists, has no network exception and is not over.
    /// </summary>
    public bool NeedUpdate
    {
        get
        {
            return m_IsInCameraView
                && BattleManager.CurrentBattle != null
                && !BattleManager.CurrentBattle.m_IsNetException
                && !BattleManager.CurrentBattle.m_IsGameOver;
        }
    }
    /// <summary>
    /// Binds the data unit and prepares the model. The order matters: the skin config must exist
    /// before PrepareAnimation, the child nodes before the renderers, and the depth z before the
    /// gear position, which reuses it.
    /// </summary>
    public void Init(ModelUnit unit)
    {
        m_ModelUnit = unit;
        
        // Every type other than Player, MainPlayer included, hides the buff icon root; only Player
        // looks up its six icon images.
        if (unit.m_EntityType != EntityType.Player)
        {
            //关闭BuffIconRoot
            BuffIconRoot.gameObject.SetActive(false);
        }
        else
        {
            m_kBuffIcon1 = MyUnityTool.FindChild(transform, "BuffImg1").GetComponent<Framework.UILuaImageHandle>();
            m_kBuffIcon2 = MyUnityTool.FindChild(transform, "BuffImg2").GetComponent<Framework.UILuaImageHandle>();
            m_kBuffIcon3 = MyUnityTool.FindChild(transform, "BuffImg3").GetComponent<Framework.UILuaImageHandle>();
            m_kBuffIcon4 = MyUnityTool.FindChild(transform, "BuffImg4").GetComponent<Framework.UILuaImageHandle>();
            m_kBuffIcon5 = MyUnityTool.FindChild(transform, "BuffImg5").GetComponent<Framework.UILuaImageHandle>();
            m_kBuffIcon6 = MyUnityTool.FindChild(transform, "BuffImg6").GetComponent<Framework.UILuaImageHandle>();
        }

        // A missing skin config is only logged. Init carries on, special appearance stays false,
        // and PrepareAnimation later returns early because m_SkinConfig is null.
        m_SkinConfig = ConfigManager.GetSkinConfig(m_SkinID);
        if (m_SkinConfig == null)
        {
            Debug.LogErrorFormat("Model.Init: 皮肤{0}错误", m_SkinID);
        }
        else
        {
            // An empty atlas name on a Gear switches to the effect-based appearance.
            if (string.IsNullOrEmpty(m_SkinConfig.atlasName) && m_ModelUnit.m_EntityType == EntityType.Gear)
            {
                //钢铁齿轮
                m_IsSpecialAppearance = true;
            }
        }

        //查找模型节点
        if (m_RotationRoot == null)
        {
            // Each node lookup runs only when the inspector left the field empty.
            m_RotationRoot = MyUnityTool.FindChild(transform, "RotationRoot");
        }
        if (m_RotationCenter == null)
        {
            m_RotationCenter = MyUnityTool.FindChild(transform, "RotationCenter");
        }
        if (m_RenderRoot == null)
        {
            m_RenderRoot = MyUnityTool.FindChild(transform, "RenderRoot");
        }
        if (m_AnimationRoot == null)
        {
            m_AnimationRoot = MyUnityTool.FindChild(transform, "AnimationRoot");
        }
        // Reuses an existing MyMeshRender on the render root, or adds one.
        m_MyMeshRender = m_RenderRoot.GetComponent<MyMeshRender>();
        if (m_MyMeshRender == null)
        {
            m_MyMeshRender = m_RenderRoot.gameObject.AddComponent<MyMeshRender>();
        }

        if (m_HeartRenderRoot == null)
        {
            // The heart root is found the same way; its renderer comes from
            // MyUnityTool.GetComponent.
            m_HeartRenderRoot = MyUnityTool.FindChild(transform, "HeartRoot");
        }
        m_HeartRender = MyUnityTool.GetComponent<MyMeshRender>(m_HeartRenderRoot.gameObject);

        // Chooses a depth z per entity type; other types keep the current z. Random.Range with
        // float bounds spreads players over a band one unit deep above PositionZPlayer, and food
        // over 0.1, so overlapping entities of one type rarely share a z.
        Vector3 pos = transform.position;
        switch (m_EntityType)
        {
            case EntityType.Player:
                pos.z = SystemConfig.PositionZPlayer + UnityEngine.Random.Range(0f, 1f);
                break;
            case EntityType.Food:
                pos.z = SystemConfig.PositionZFood + UnityEngine.Random.Range(0, 0.1f);
                break;
            case EntityType.Gear:
                pos.z = SystemConfig.PositionZGear;
                break;
            case EntityType.MainPlayer:
                pos.z = SystemConfig.PositionZMainPlayer;
                break;
            default:
                break;
        }
        transform.position = pos;

        // Needs m_SkinConfig from above; it sets m_HasAnimation and may start the animation load.
        PrepareAnimation();

        // Applies the view state at once. Non-Player types always report being in view, so for
        // them this always takes the EnterCameraView path.
        if (m_IsInCameraView)
            EnterCameraView();
        else
            LeaveCameraView();

        // m_FlagBornProtect starts as None (-1), so the protect effect is refreshed only when the
        // unit's state cast to the enum differs from the stored flag.
        if (m_EntityType == EntityType.MainPlayer ||
            m_EntityType == EntityType.Player)
        {
            FlagBornProtect fbp = (FlagBornProtect)m_ModelUnit.m_ProtectState;
            if (fbp != this.m_FlagBornProtect)
                UpdateEntityProtectState();
        }

        // Non-negative gear coordinates mark a pending placement. They are applied with the depth
        // z chosen above and then reset to -1, so each placement is used once.
        if (m_EntityType == EntityType.Gear &&
            m_ModelUnit.m_GearPosX >= 0f &&
            m_ModelUnit.m_GearPosY >= 0f)
        {
            transform.position = new Vector3(m_ModelUnit.m_GearPosX, m_ModelUnit.m_GearPosY, pos.z);
            m_ModelUnit.m_GearPosX = -1f;
            m_ModelUnit.m_GearPosY = -1f;
        }

        if (m_ModelUnit.m_BattleIdentEffect != 0)
        {
            // A nonzero battle-ident effect plays with restricted scale and turns toward the move
            // direction of this transform.
            PlayEffectWithAutoScale_BlockBound(m_ModelUnit.m_BattleIdentEffect, true, true, this.transform);
        }
    }

    #region 平抛系统
    #region 移动控制
    /// <summary>
    /// 移动中平滑时间
    /// </summary>
    [HideInInspector]
    public Vector2 m_MovementVelocity = Vector2.one;

    /// <summary>
    /// 位移修正平滑速度
    /// </summary>
    private Vector2 m_SmoothMovementVelocity = Vector2.zero;

    /// <summary>
    /// 目标移动速度
    /// </summary>
    [HideInInspector]
    public Vector2 m_TaregMoveVelocity = Vector2.zero;

    /// <summary>
    /// 开始移动速度
    /// </summary>
    [HideInInspector]
    public Vector2 m_StartMoveVelocity = Vector2.zero;

    /// <summary>
    /// 核心方块信息
    /// </summary>
    private BlockUnitInfo m_CoreBlockInfo = new BlockUnitInfo();

    /// <summary>
    /// 方块列表
    /// </summary>
    private LinkedList<BlockUnitInfo> m_ListBlockPositionSize = new LinkedList<BlockUnitInfo>();

    /// <summary>
    /// 方块位置缓存
    /// </summary>
    private BetterList<Vector2> m_CachePosition = new BetterList<Vector2>();

    /// <summary>
    /// 方块点ID掩码
    /// </summary>
    static long PositionIDMask = long.MinValue;

    /// <summary>
    /// 计算缓存点ID
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static long GetCachePositionID(Vector2 pos)
    {
        // Packs a block position into a long and sets the sign bit. For example (3, 7) gives
        // 3*100000+7 = 300007 before the mask, and (1.5, 2) gives 150002, because the sum is
        // truncated. Setting the sign bit makes every such id negative.
        long id = (long)(pos.x * 100000 + pos.y);
        id = PositionIDMask | id;
        return id;
    }

    /// <summary>
    /// 包含方块点ID掩码
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool IsCachePositionID(long id)
    {
        // Tests only the sign bit, so it is true for every id from GetCachePositionID and for any
        // other negative long.
        id = PositionIDMask & id;
        return id != 0;
    }

    /// <summary>
    /// Pushes block meshes to both renderers, but only while in view; EnterCameraView marks data
    /// dirty so the skipped rendering is redone. A null or empty block list leaves the main
    /// renderer's previous mesh unchanged. The core block gets a fresh one-item list and depth
    /// offset -0.1.
    /// </summary>
    private void PostRender(LinkedList<BlockUnitInfo> listBlockInfo, BlockUnitInfo heartBlockInfo)
    {
        if (!m_IsInCameraView)
        {
            return;
        }

        if (listBlockInfo != null && listBlockInfo.Count > 0)
        {
            m_MyMeshRender.SetMeshInfo(listBlockInfo, IsShowPrepareAccelerationEffect(), 0f);
        }
        if (heartBlockInfo != null)
        {
            LinkedList<BlockUnitInfo> listHeart = new LinkedList<BlockUnitInfo>();
            listHeart.AddLast(heartBlockInfo);
            m_HeartRender.SetMeshInfo(listHeart, false, -0.1f);
        }
    }
    #endregion

    #region 方块图片相关
    /// <summary>
    /// 皮肤图集
    /// </summary>
    private Atlas m_Atlas;
    private Atlas m_HeartAtlas;
    private Sprite m_HeartSprite;

    /// <summary>
    /// Loads the skin atlas and the core sprite in parallel. Both callbacks share the captured
    /// progress counter, and finish runs when the second one arrives. Special appearance or a
    /// missing skin path calls finish at once. When the heart config is missing, finish also runs
    /// at once, and the later atlas callback only brings progress to 1. So, provided each load
    /// calls back once, finish runs once on every path.
    /// </summary>
    public void PreLoadAtlas(System.Action finish)
    {
        if (m_IsSpecialAppearance)
        {
            finish();
            return;
        }

        string atlasPath = ConfigManager.GetSkinResPath(m_SkinID);
        if (string.IsNullOrEmpty(atlasPath))
        {
            Debug.LogErrorFormat("ModelManager.CreateModel:entity id {0} Type {1} 皮肤ID {2} 配置错误，没有对应资源", m_EntityID, m_EntityType, m_SkinID);
            finish();
            return;
        }

        int progress = 0;
        System.Action<Atlas> todo = (Atlas atlas) =>
        {
            m_Atlas = atlas;
            progress++;
            if (progress == 2 && finish != null)
            {
                finish();
            }
        };
        LoadResource(atlasPath, todo);

        string url = m_ModelUnit.m_Portrait;
        // Any portrait starting with "http" (https included) is fetched by URL instead of taken
        // from the skin's heart atlas.
        bool isSocialPortrait = url != null && url.StartsWith("http");

        if (isSocialPortrait)
        {
            SocialPlatformPortraitLoader.LoadSocialPortraitSprite(url, (int urlHashcode, Sprite sprite) =>
            {
                m_HeartSprite = sprite;

                progress++;
                if (progress == 2 && finish != null)
                {
                    finish();
                }
            });
        }
        else
        {
            string heartAtlasPath;
            string heartSpriteName;
            ConfigManager.GetSkinHeartResPath(m_SkinID, out heartAtlasPath, out heartSpriteName);
            if (string.IsNullOrEmpty(heartAtlasPath) || string.IsNullOrEmpty(heartSpriteName))
            {
                Debug.LogErrorFormat("ModelManager.CreateModel:entity id {0} 皮肤ID {1} 核心方块图片配置错误，没有对应资源", m_EntityID, m_SkinID);
                finish();
            }
            else
            {
                todo = (Atlas atlas) =>
                {
                    m_HeartAtlas = atlas;
                    // The core sprite is looked up by the configured name inside the heart atlas.
                    m_HeartSprite = m_HeartAtlas.Get(heartSpriteName);

                    progress++;
                    if (progress == 2 && finish != null)
                    {
                        finish();
                    }
                };
                LoadResource(heartAtlasPath, todo);
            }
        }
    }

    /// <summary>
    /// Maps a block size to a skin sprite name and fetches it from m_Atlas. A null atlas, a missing
    /// sprite or any exception is logged, and the method returns null (or the null sprite), which
    /// callers store as the block's sprite.
    /// </summary>
    public Sprite GetSprite(int blockSize)
    {
        try
        {
            if (m_Atlas == null)
            {
                Debug.LogErrorFormat("Model.GetSprite: entity id {0}, skinID {1}, Atlas is null", m_EntityID, m_SkinID);
                return null;
            }
            string spriteName = ConfigManager.GetSkinSpriteName(m_SkinID, blockSize);
            Sprite sprite = m_Atlas.Get(spriteName);
            if (sprite == null)
            {
                Debug.LogError(string.Format("Model.GetSprite:SkinID {0} blockSize {1} SpriteName {2} 错误", m_SkinID, blockSize, spriteName));
            }
            return sprite;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }
    }

    /// <summary>
    /// Stays null until PreLoadAtlas's heart or portrait callback has run.
    /// </summary>
    public Sprite GetCoreSprite()
    {
        return m_HeartSprite;
    }

    /// <summary>
    /// Reads m_Atlas and m_SkinConfig directly, so both must be loaded. It is called only for the
    /// largest block when its animation can play.
    /// </summary>
    private Sprite GetAnimationBgSprite()
    {
        Sprite sprite = m_Atlas.Get(m_SkinConfig.animationBgSpriteName);
        if (sprite == null)
        {
            Debug.LogError(string.Format("Model.GetAnimationBgSprite:SkinID {0} SpriteName {1} 皮肤动画背景图片错误",
                m_SkinID, m_SkinConfig.animationBgSpriteName));
        }
        return sprite;
    }
    #endregion

    #region 特效渲染
    /// <summary>
    /// Replaces block sprites with a single effect. The same path as the current one returns at
    /// once, and the path is recorded before loading, so repeated calls during a load are ignored.
    /// The callback destroys the previous instance, parents the new one under EffectRoot, centres
    /// it on the block border and scales it uniformly by the border width.
    /// </summary>
    private void RenderByEffect(string effectPath)
    {
        if (effectPath == m_CurrentSpecialEffectFilePath)
            return;

        // Rect.zero serves as "not computed", so the border is taken from the unit's positions
        // once; later position changes do not resize the effect.
        if (m_SpecialEffectRect == Rect.zero)
        {
            m_SpecialEffectRect = CombineBlockCalculator.CalcBorder(m_ModelUnit.ListPosition);
        }

        System.Action<GameObject> todo = (go) =>
        {
            if (m_CurrentSpecialEffectInstance != null)
            {
                Destroy(m_CurrentSpecialEffectInstance);
            }
            m_CurrentSpecialEffectInstance = go;
            go.transform.SetParent(EffectRoot);
            go.transform.localPosition = m_SpecialEffectRect.center;
            go.transform.localRotation = Quaternion.identity;
            // Width is used on all three axes; the height of the border is ignored.
            go.transform.localScale = new Vector3(m_SpecialEffectRect.width, m_SpecialEffectRect.width, m_SpecialEffectRect.width);
        };
        m_CurrentSpecialEffectFilePath = effectPath;
        EffectPlayer.PlayEffect(effectPath, EffectPlayMode.Scene, todo);
    }
    #endregion
    #endregion

    #region 齿轮控制
    #endregion
    #region 模型
    #region 进入视野内
    /// <summary>
    /// Only Player consults the unit's view flag; MainPlayer, food and gears always count as in
    /// view.
    /// </summary>
    public bool m_IsInCameraView
    {
        get
        {
            if (m_EntityType != EntityType.Player)
                return true;
            return m_ModelUnit.m_IsInCameraView;
        }
    }
    /// <summary>
    /// Moves the whole hierarchy to the scene layer and marks data dirty, so the next Update
    /// recombines blocks whose rendering was skipped while hidden. In AOIClient mode the combine
    /// runs immediately.
    /// </summary>
    public void EnterCameraView()
    {
        MyUnityTool.SetLayer(gameObject, Setting.LYAER_SCENE, true);
        m_ModelUnit.IsDataDirty = true;
        if (BattleManager.CurrentBattle != null && BattleManager.CurrentBattle.m_BlockGenerateType == BlockGenerateType.AOIClient)
        {
            CombineBlock();
        }

        ShowPlayerName();
    }

    /// <summary>
    /// Hides by switching the hierarchy to the hidden layer; the meshes and effects stay as they
    /// were.
    /// </summary>
    public void LeaveCameraView()
    {
        MyUnityTool.SetLayer(gameObject, Setting.LYAER_HIDDEN, true);

        HidePlayerName();
    }
    #endregion

    #region 齿轮
    /// <summary>
    /// Normal gears: every block gets the one sprite chosen by protectCount, and the list is
    /// re-posted without a core block. Special gears: the same config name is used as an effect
    /// path, and RenderByEffect ignores it if unchanged.
    /// </summary>
    public void UpdateGearBlockSprite(int protectCount)
    {
        if (!m_IsSpecialAppearance)
        {
            string spriteName = ConfigManager.GetGearSpriteName(m_SkinID, protectCount);
            // BlockUnitInfo is a reference type, so setting sprite through the enumerator changes
            // the stored list items in place.
            LinkedList<BlockUnitInfo>.Enumerator enumer = m_ListBlockPositionSize.GetEnumerator();
            while (enumer.MoveNext())
            {
                BlockUnitInfo info = enumer.Current;
                info.sprite = m_Atlas.Get(spriteName);
            }
            PostRender(m_ListBlockPositionSize, null);
        }
        else
        {
            string effectPath = ConfigManager.GetGearSpriteName(m_SkinID, protectCount);
            RenderByEffect(effectPath);
        }
    }

    /// <summary>
    /// 当方块碰撞时，播放个人齿轮保护结束特效
    /// </summary>
    public void PlayerGearEffect(int protectCount)
    {
        // At zero protection the gear-broken effect plays at the world position, but only when its
        // config exists; the sprite update follows in every case.
        if (protectCount == 0)
        {
            //播放齿轮破碎特效，播放个人齿轮保护结束特效
            ConfigManager.EffectConfig effectConfig = ConfigManager.GetEffectConfig(SystemConfig.GearBrokenEffectID);
            if (effectConfig != null)
                SingletonMonoBehaviour<EffectMgr>.Instance.PlayEffect(SystemConfig.GearBrokenEffectID, null, transform.position);
        }

        UpdateGearBlockSprite(protectCount);
    }

    /// <summary>
    /// Runs the fade-move-fade sequence as a coroutine on this component, so it stops if the
    /// component's object is deactivated or destroyed.
    /// </summary>
    public void UpdateSteelGearPosition(float posX, float posY)
    {
        StartCoroutine(UpdateSteelGearPositionImp(posX, posY));
    }

    System.Collections.IEnumerator UpdateSteelGearPositionImp(float posX, float posY)
    {
        // Fades out, waits the full disappear time, teleports while invisible (z kept), then fades
        // back in over the appear time.
        TweenAlphaGroup.Begin(gameObject, SystemConfig.SteelGearDisappearTime, 1, 0);
        yield return new WaitForSeconds(SystemConfig.SteelGearDisappearTime);
        transform.position = new Vector3(posX, posY, transform.position.z);
        TweenAlphaGroup.Begin(gameObject, SystemConfig.SteelGearAppearTime, 0, 1);
    }
    #endregion
    #region 特效
    #region 特效渲染辅助
    /// <summary>
    /// Adds an EffectPlayer component the first time it is needed and reuses it afterwards.
    /// </summary>
    public EffectPlayer EffectPlayer
    {
        get
        {
            if (m_EffectPlayer == null)
            {
                m_EffectPlayer = gameObject.AddComponent<EffectPlayer>();
            }
            return m_EffectPlayer;
        }
    }

    /// <summary>
    /// 获取方块包围盒尺寸
    /// 返回的是 X/Y最大值加1.5f。
    /// </summary>
    public Vector3 EffectBoundSize
    {
        get
        {
            float scale = Mathf.Max(BlockBorderRectInPlayerCoordinate.width, BlockBorderRectInPlayerCoordinate.height) + 1.5f;
            return new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// 方块包围盒本地坐标系中心点
    /// </summary>
    public Vector3 EffectBoundCenterLocalPos
    {
        // Centre of the block border in the model's own coordinates.
        get { return BlockBorderRectInPlayerCoordinate.center; }
    }

    /// <summary>
    /// 方块包围盒世界坐标系中心点
    /// </summary>
    public Vector3 EffectBoundCenterWorldPos
    {
        // Centre of the border after shifting by the model's world x and y.
        get { return BlockBorderRectInGlobalWorld.center; }
    }

    /// <summary>
    /// 播放带有自动缩放脚本的特效
    /// </summary>
    /// <param name="effectID"></param>
    /// <param name="isRestrictScale"></param>
    /// <param name="isRotateZToMoveDir"></param>
    /// <param name="rotateZToMoveDirTarget"></param>
    /// <returns></returns>
    public int PlayEffectWithAutoScale_BlockBound(int effectID, bool isRestrictScale, bool isRotateZToMoveDir, Transform rotateZToMoveDirTarget = null)
    {
        System.Action<GameObject> todo = (go) =>
        {
            if (isRestrictScale)
            {
                EffectRestrictScale ers = MyUnityTool.GetComponent<EffectRestrictScale>(go);
                ers.m_SrcTarget = this;
                ers.m_RotationTarget = go.transform;
            }
            else
            {
                EffectAutoScale eas = MyUnityTool.GetComponent<EffectAutoScale>(go);
                eas.m_Target = this;
            }
            // Parenting is set again in the callback, so the local position, rotation and scale
            // below are relative to EffectRoot.
            go.transform.parent = EffectRoot;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;

            if (isRotateZToMoveDir)
            {
                RotateZToMoveDir rotateZAngle = MyUnityTool.GetComponent<RotateZToMoveDir>(go);
                rotateZAngle.m_OppositeDir = false;
                rotateZAngle.m_SmoothingDelay = 30;
                rotateZAngle.m_Target = rotateZToMoveDirTarget;
                rotateZAngle.m_kOwner = this;
            }
        };
        return EffectPlayer.PlayEffect(effectID, EffectRoot, EffectPlayMode.Scene, todo);
    }

    /// <summary>
    /// 播放出生特效
    /// </summary>
    /// <param name="effectID"></param>
    public void PlayBornEffect(int effectID)
    {
        if (m_BornEffectInstanceID != 0)
        {
            EffectPlayer.DestroyEffect(m_BornEffectInstanceID);
        }
        System.Action<GameObject> todo = (go) =>
        {
            m_BornEffectInstance = go;
            MyUnityTool.SetLayer(go, gameObject.layer, true);
        };
        m_BornEffectInstanceID = EffectPlayer.PlayEffect(effectID, EffectRoot, EffectPlayMode.Scene, todo);
    }

    /// <summary>
    /// 关闭出生特效
    /// </summary>
    private void CloseBornEffect()
    {
        if (m_BornEffectInstanceID == 0)
            return;

        EffectPlayer.DestroyEffect(m_BornEffectInstanceID);
        m_BornEffectInstanceID = 0;
        m_BornEffectInstance = null;
    }

    /// <summary>
    /// Called each frame while protected, so the effect follows block growth. It uses the
    /// EffectBoundSize formula (larger side plus 1.5) but keeps z scale 1, and it recentres on the
    /// block border.
    /// </summary>
    private void UpdateBornEffect()
    {
        if (m_BornEffectInstance != null)
        {
            float scale = Mathf.Max(BlockBorderRectInPlayerCoordinate.width, BlockBorderRectInPlayerCoordinate.height) + 1.5f;
            m_BornEffectInstance.transform.localScale = new Vector3(scale, scale, 1);
            Vector3 pos = BlockBorderRectInPlayerCoordinate.center;
            m_BornEffectInstance.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// 更新模型出生保护特效
    /// </summary>
    public void UpdateEntityProtectState()
    {
        m_FlagBornProtect = (FlagBornProtect)m_ModelUnit.m_ProtectState;
        // Used only to tell whether this model is the main player's own.
        Model mainModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
        switch (m_FlagBornProtect)
        {
            case FlagBornProtect.None:
                Debug.LogError("Model.UpdateEntityProtectState:None");
                CloseBornEffect();
                break;
            case FlagBornProtect.Protect:
                PlayBornEffect(SystemConfig.BornEffectID);
                // Both Protect and NotProtect make the same UI call when this is the main player
                // and the main unit's skill ID equals 1008.
                if (mainModel != null && mainModel.m_EntityID == this.m_EntityID)
                {
                    ModelUnit mainModelUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
                    if (mainModelUnit != null
                        && mainModelUnit.m_SkillID == 1008
                        && UIBattleManager.Instance != null)
                    {
                        UIBattleManager.Instance.SetIceBulletHide(false);
                    }
                }
                break;
            case FlagBornProtect.NotProtect:
                CloseBornEffect();
                if (mainModel != null && mainModel.m_EntityID == this.m_EntityID)
                {
                    ModelUnit mainModelUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
                    if (mainModelUnit != null
                        && mainModelUnit.m_SkillID == 1008
                        && UIBattleManager.Instance != null)
                    {
                        UIBattleManager.Instance.SetIceBulletHide(false);
                    }
                }
                break;
            case FlagBornProtect.ProtectAndProtectionWillDisappear:
                PlayBornEffect(SystemConfig.BornEffectID2);
                break;
            default:
                Debug.LogError("Model.UpdateEntityProtectState:default");
                CloseBornEffect();
                break;
        }
    }

    #endregion

    #region 装饰特效

    /// <summary>
    /// True once the largest block's side reaches the threshold; with a threshold of 3, a largest
    /// block of scale 4 qualifies.
    /// </summary>
    bool CanShowDecorateEffect()
    {
        if (MaxBlockInfo != null && MaxBlockInfo.scale.x >= SystemConfig.DecorateEffectBlockNumThreshold)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Keeps the halo effect in one of three states. No instance: a load is requested. A loaded
    /// transform: it is shown and moved onto the largest block. Not allowed: it is hidden, and a
    /// load still pending (ID set, transform null) is destroyed by ID so the next show starts a
    /// fresh one.
    /// </summary>
    private void PlayDecorateEffect()
    {
        if (!m_IsInCameraView)
        {
            return;
        }

        if (m_ModelUnit.m_HaloEffectID == 0)
        {
            return;
        }

        bool canShow = CanShowDecorateEffect();
        if (canShow)
        {
            // ID set but transform null means a load is still pending, so nothing is done until it
            // arrives.
            if (m_DecorateEffectInstanceID != 0)
            {
                if (m_DecorateEffect != null)
                {
                    m_DecorateEffect.gameObject.SetActive(true);
                    m_DecorateEffect.localPosition = MaxBlockInfo.position;
                    m_DecorateEffect.localScale = MaxBlockInfo.scale;
                }
            }
            else
            {
                // Any older halo object is destroyed before the new one is adopted; it goes onto
                // the largest block, or the origin at unit scale when none exists yet.
                System.Action<GameObject> todo = (go) =>
                {
                    if (m_DecorateEffect != null)
                    {
                        GameObject.Destroy(m_DecorateEffect.gameObject);
                    }
                    m_DecorateEffect = go.transform;
                    go.transform.localRotation = Quaternion.identity;
                    if (MaxBlockInfo != null)
                    {
                        go.transform.localPosition = MaxBlockInfo.position;
                        go.transform.localScale = MaxBlockInfo.scale;
                    }
                    else
                    {
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localScale = Vector3.one;
                    }
                };
                m_DecorateEffectInstanceID = EffectPlayer.PlayEffect(m_ModelUnit.m_HaloEffectID, EffectRoot, EffectPlayMode.Scene, todo);
            }
        }
        else
        {
            // Only a pending load is destroyed here; a loaded halo is just deactivated below and
            // reused later.
            if (m_DecorateEffectInstanceID != 0 && m_DecorateEffect == null)
            {
                EffectPlayer.DestroyEffect(m_DecorateEffectInstanceID);
                m_DecorateEffectInstanceID = 0;
            }
            if (m_DecorateEffect != null)
            {
                m_DecorateEffect.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 角色死亡段特效
    /// <summary>
    /// Players in view only. The position is taken now: the server core block mapped through
    /// RenderRoot, else the model's position. The effect goes through EffectMgr rather than this
    /// model's EffectPlayer and is scaled to the bound size times a coefficient.
    /// </summary>
    public void PlayDeathEffect(int effectID)
    {
        if (!m_IsInCameraView)
        {
            return;
        }

        if (m_EntityType == EntityType.MainPlayer || m_EntityType == EntityType.Player)
        {
            Vector3 pos = transform.position;
            if (m_ServerCoreBlockInfo != null)
            {
                pos = m_RenderRoot.transform.TransformPoint(m_ServerCoreBlockInfo.position);
            }

            System.Action<GameObject> todo = (go) =>
            {
                go.transform.position = pos;
                go.transform.localScale = EffectBoundSize * SystemConfig.DeathEffectScaleCoefficient;
            };
            SingletonMonoBehaviour<EffectMgr>.Instance.PlayEffect(effectID, todo);
        }
    }
    #endregion

    #region 移动特效
    /// <summary>
    /// Needs at least the threshold number of blocks and a nonzero current velocity.
    /// </summary>
    bool CanPlayMoveEffect()
    {
        //方块数低于阈值，不播放移动特效
        if (m_ModelUnit.BlockNum < SystemConfig.MoveEffectBlockNumThreshold)
        {
            return false;
        }

        if (m_MovementVelocity != Vector2.zero)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Called every frame for players in Update, with the same load, show and hide states as the
    /// halo. While shown, its scale follows EffectBoundSize each frame, so it grows with the
    /// blocks.
    /// </summary>
    public void PlayMoveEffect()
    {
        if (!m_IsInCameraView)
        {
            return;
        }

        if (m_ModelUnit.m_MoveEffectID == 0)
        {
            return;
        }

        bool canShow = CanPlayMoveEffect();
        if (canShow)
        {
            if (m_MoveEffectInstanceID != 0)
            {
                if (m_MoveEffectTran != null)
                {
                    m_MoveEffectTran.gameObject.SetActive(true);
                    m_MoveEffectTran.localScale = EffectBoundSize;
                }
            }
            else
            {
                System.Action<GameObject> todo = (go) =>
                {
                    if (m_MoveEffectTran != null)
                    {
                        GameObject.Destroy(m_MoveEffectTran.gameObject);
                    }

                    m_MoveEffectTran = go.transform;
                    // Before any combine result exists there is no largest block, and the effect
                    // stays at unit scale at the origin.
                    if (MaxBlockInfo != null)
                    {
                        m_MoveEffectTran.localScale = EffectBoundSize;
                        m_MoveEffectTran.localPosition = Vector3.zero;
                        m_MoveEffectTran.localRotation = Quaternion.identity;
                    }
                    else
                    {
                        go.transform.localPosition = Vector3.zero;
                        go.transform.localRotation = Quaternion.identity;
                        go.transform.localScale = Vector3.one;
                    }
                };
                m_MoveEffectInstanceID = EffectPlayer.PlayEffect(m_ModelUnit.m_MoveEffectID, EffectRoot, EffectPlayMode.Scene, todo);
            }
        }
        else
        {
            if (m_MoveEffectInstanceID != 0 && m_MoveEffectTran == null)
            {
                EffectPlayer.DestroyEffect(m_MoveEffectInstanceID);
                m_MoveEffectInstanceID = 0;
            }
            if (m_MoveEffectTran != null)
            {
                m_MoveEffectTran.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// 播放特效 特效根位于核心块上
    /// </summary>
    /// <param name="effectID"></param>
    public void PlayEffectAtCoreBlock(int effectID)
    {
        if (effectID == 0)
            return;

        if (!m_IsInCameraView)
        {
            return;
        }

        System.Action<GameObject> todo = (go) =>
        {
            if (m_CoreBlockInfo != null)
            {
                go.transform.localScale = Vector3.one * m_CoreBlockInfo.scale.x;
            }
            PlaySoundWhenMainPlayer(go, m_ModelUnit.IsMainPlayer());
        };
        EffectPlayer.PlayEffect(effectID, EffectRoot, EffectPlayMode.Scene, todo);
    }

    #region 模型动画
    #region 动画播放
    /// <summary>
    /// 准备动画
    /// </summary>
    void PrepareAnimation()
    {
        m_HasAnimation = false;

        if (m_EntityType != EntityType.MainPlayer && m_EntityType != EntityType.Player)
        {
            return;
        }

        if (m_SkinConfig == null)
        {
            return;
        }
        m_AnimationConfig = ConfigManager.GetAnimationConfig(m_SkinConfig.animationID, false);
        if (m_AnimationConfig != null)
        {
            if (m_ModelUnit.m_RealEntityType == EntityType.MoveFood)
            {
                RenderByEffect(m_AnimationConfig.animationResPath);
            }
            else
            {
                m_HasAnimation = true;
                m_PlayerAnimationState = ResState.PreLoad;
                LoadAnimation();
            }
        }
    }

    /// <summary>
    /// 加载角色螺旋桨
    /// </summary>
    void LoadAnimation()
    {
        // The callback checks the state at arrival time. After CloseWhenLoading or Destroy the
        // loaded object is destroyed and dropped. In PreLoad it is shown only if the largest block
        // reaches the animation threshold. It then replaces any earlier node under
        // m_AnimationRoot, copies that layer and sits on the largest block.
        System.Action<GameObject> todo = (go) =>
        {
            switch (m_PlayerAnimationState)
            {
                case ResState.CloseWhenLoading:
                    GameObject.Destroy(go);
                    return;
                case ResState.Destroy:
                    GameObject.Destroy(go);
                    return;
                case ResState.PreLoad:
                    if (MaxBlockInfo != null)
                    {
                        int blockSize = (int)MaxBlockInfo.scale.x;
                        if (blockSize < m_AnimationConfig.animationThreshold)
                        {
                            go.SetActive(false);
                        }
                        else
                        {
                            go.SetActive(true);
                        }
                    }
                    else
                    {
                        go.SetActive(false);
                    }
                    break;
            }

            if (m_AnimationNode != null)
            {
                GameObject.Destroy(m_AnimationNode);
            }

            m_AnimationNode = go;
            go.transform.SetParent(m_AnimationRoot);
            MyUnityTool.SetLayer(go, m_AnimationRoot.gameObject.layer);
            go.transform.localRotation = Quaternion.identity;
            // When the config says not to follow rotation, a GameObjectKeepRotation component is
            // ensured on the object.
            if (!m_AnimationConfig.isFollowRotation)
            {
                MyUnityTool.GetComponent<GameObjectKeepRotation>(go);
            }
            if (MaxBlockInfo != null)
            {
                go.transform.localPosition = MaxBlockInfo.position;
                go.transform.localScale = MaxBlockInfo.scale;
            }
            else
            {
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }
        };
        SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(m_AnimationConfig.animationResPath, todo);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    private void PlayAnimation()
    {
        // Requires MaxBlockInfo to be set, which holds because only SetBlockPositionAndSize calls
        // this after assigning it. The animation is hidden when the block is too small, or when
        // the core block is the largest block, since the core sprite is drawn there instead.
        if (!CanPlayAnimation((int)MaxBlockInfo.scale.x) || IsCoreBlockSameWithMaxBlock())
        {
            if (m_HasAnimation)
            {
                CloseAnimation();
            }
            return;
        }

        switch (m_PlayerAnimationState)
        {
            case ResState.None:
                break;
            case ResState.Loading:
                return;
            case ResState.CloseWhenLoading:
                // A close that was queued during loading is cancelled, so the object about to
                // arrive is kept.
                m_PlayerAnimationState = ResState.Loading;
                return;
            case ResState.Play:
                return;
        }

        if (m_AnimationNode)
        {
            m_AnimationNode.SetActive(true);
            m_AnimationNode.transform.localPosition = MaxBlockInfo.position;
            m_AnimationNode.transform.localScale = MaxBlockInfo.scale;
        }
        else
        {
            LoadAnimation();
        }
    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    private void CloseAnimation()
    {
        switch (m_PlayerAnimationState)
        {
            case ResState.None:
                break;
            case ResState.Loading:
                m_PlayerAnimationState = ResState.CloseWhenLoading;
                break;
            case ResState.CloseWhenLoading:
                break;
            case ResState.Play:
                break;
        }

        if (m_AnimationNode != null)
        {
            m_AnimationNode.SetActive(false);
        }
    }

    /// <summary>
    /// With a threshold of 5, a largest block of side 4 returns false and one of side 5 returns
    /// true.
    /// </summary>
    private bool CanPlayAnimation(int blockSize)
    {
        if (!m_HasAnimation)//如果没有动画配置，返回
            return false;
        if (blockSize < m_AnimationConfig.animationThreshold)//如果方块太小，不播放动画
            return false;
        return true;
    }
    #endregion
    #endregion

    /// <summary>
    /// May be null, which every caller that compares against it must allow for.
    /// </summary>
    BlockUnitInfo m_ServerCoreBlockInfo
    {
        get { return m_ModelUnit.m_ServerCoreBlockInfo; }
    }

    /// <summary>
    /// True only in server-core mode when both blocks exist and match in x scale and position.
    /// </summary>
    bool IsCoreBlockSameWithMaxBlock()
    {
        if (MaxBlockInfo == null || m_ServerCoreBlockInfo == null)
            return false;

        if (IsUseServerCoreBlockInfo()
            && MaxBlockInfo.scale.x == m_ServerCoreBlockInfo.scale.x
            && MaxBlockInfo.position == m_ServerCoreBlockInfo.position
            )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// False without a unit, so Update never tries to combine before Init.
    /// </summary>
    bool IsDataDirty
    {
        get
        {
            if (m_ModelUnit != null)
            {
                return m_ModelUnit.IsDataDirty;
            }
            return false;
        }
    }

    /// <summary>
    /// 是否可以立即合并方块，玩家按批次间隔合并
    /// </summary>
    /// <returns></returns>
    private bool CanBatchCombineNow()
    {
        if (m_EntityType != EntityType.Player && m_EntityType != EntityType.MainPlayer)
        {
            return true;
        }

        if (SystemConfig.IsBatchCombineBlock
            && Time.realtimeSinceStartup - m_LastCombineBlockTime < SystemConfig.BatchCombineBlockInterval)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 执行合并方块
    /// </summary>
    /// <param name="isForce">是否强制开始</param>
    private void CombineBlock(bool isForce = false)
    {
        if (m_ModelUnit.state != ModelState.Loaded)
        {
            return;
        }

        if (m_IsSpecialAppearance)
        {
            if (m_ModelUnit.m_EntityType == EntityType.Gear)
            {
                UpdateGearBlockSprite(m_ModelUnit.m_GearProtectCount);
            }
            return;
        }

        if (m_ModelUnit.m_RealEntityType == EntityType.MoveFood)
        {
            //已经化为特效
            return;
        }

        //在客户端视野模式下，如果模型不在视野，不进行合并方块处理，提高性能
        if (BattleManager.CurrentBattle != null
            && BattleManager.CurrentBattle.m_BlockGenerateType == BlockGenerateType.AOIClient
            && !m_IsInCameraView)
        {
            return;
        }

        if (!isForce && !CanBatchCombineNow())
        {
            return;
        }

        // The timestamp is taken before the work, so the batch interval counts from the start of
        // the combine.
        m_LastCombineBlockTime = Time.realtimeSinceStartup;

        // Cleared before the blocks are rebuilt or the task is queued, so any change made while
        // the task runs sets the flag again and triggers another combine.
        m_ModelUnit.IsDataDirty = false;
        // Fewer than 4 blocks are built at once as 1x1 blocks, with no calculator task. Example:
        // three blocks at (0,0), (1,0) and (0,1) in server-core mode give the core sprite at the
        // origin and two normal blocks.
        if (m_ModelUnit.ListPosition.Count < 4)
        {
            bool isServerCore = IsUseServerCoreBlockInfo();
            LinkedList<BlockUnitInfo> listInfo = new LinkedList<BlockUnitInfo>();
            BlockUnitInfo heartInfo = null;
            Dictionary<long, Vector2>.Enumerator enumerator = m_ModelUnit.ListPosition.GetEnumerator();
            while (enumerator.MoveNext())
            {
                BlockUnitInfo info = new BlockUnitInfo();
                info.position = enumerator.Current.Value;
                info.scale = Vector3.one;

                if (isServerCore && info.position == Vector3.zero)
                {
                    info.sprite = GetCoreSprite();
                    heartInfo = info;
                }
                else
                {
                    info.sprite = GetSprite(1);
                    listInfo.AddLast(info);
                }
            }

            PostRender(listInfo, heartInfo);

            m_BlockBorderRectInPlayerCoordinate = CombineBlockCalculator.CalcBorder(m_ModelUnit.ListPosition);
        }
        else
        {
            // With 4 or more blocks, positions are snapshotted and the previous layout is copied
            // (position and scale only), so the background calculator works on its own objects.
            // The core block comes from the server or from the last local result.
            UpdateCachePosition();
            LinkedList<BlockUnitInfo> copyListBlockInfo = new LinkedList<BlockUnitInfo>();
            LinkedList<BlockUnitInfo>.Enumerator blockEnum1 = m_ListBlockPositionSize.GetEnumerator();
            while (blockEnum1.MoveNext())
            {
                BlockUnitInfo newInfo = new BlockUnitInfo();
                BlockUnitInfo oldInfo = blockEnum1.Current;
                newInfo.position = oldInfo.position;
                newInfo.scale = oldInfo.scale;
                copyListBlockInfo.AddLast(newInfo);
            }

            bool isServerCore = IsUseServerCoreBlockInfo();

            BlockUnitInfo coreBlockInfo = new BlockUnitInfo();

            if (isServerCore)
            {
                coreBlockInfo.position = m_ServerCoreBlockInfo.position;
                coreBlockInfo.scale = m_ServerCoreBlockInfo.scale;
            }
            else
            {
                coreBlockInfo.position = m_CoreBlockInfo.position;
                coreBlockInfo.scale = m_CoreBlockInfo.scale;
            }

            TaskUnit task = new TaskUnit();
            task.isUseServerCoreBlockInfo = isServerCore;
            task.entityID = m_EntityID;
            task.positionList = m_CachePosition;
            task.coreBlockInfo = coreBlockInfo;
            task.lastListBlockInfo = copyListBlockInfo;
            task.onFinish = SetBlockPositionAndSize;
            task.taskType = TaskType.CombineBlock;
            Singleton<CombineBlockCalculator>.Instance.AddTask(task);
        }
    }

    /// <summary>
    /// 执行服务器合并
    /// </summary>
    /// <param name="listBlockInfo"></param>
    public void CombineBlockByServer(LinkedList<BlockUnitInfo> listBlockInfo)
    {
        if (m_ModelUnit.m_RealEntityType == EntityType.MoveFood)
        {
            //已经化为特效
            return;
        }

        m_ListBlockPositionSize = listBlockInfo;

        m_LastCombineBlockTime = Time.realtimeSinceStartup;

        m_ModelUnit.IsDataDirty = false;

        UpdateCachePosition();

        bool isServerCore = IsUseServerCoreBlockInfo();

        BlockUnitInfo coreInfo = null;

        if (isServerCore && m_ServerCoreBlockInfo != null)
        {
            coreInfo = new BlockUnitInfo();
            coreInfo.position = m_ServerCoreBlockInfo.position;
            coreInfo.scale = m_ServerCoreBlockInfo.scale;
        }

        //提交任务
        TaskUnit task = new TaskUnit();
        task.isUseServerCoreBlockInfo = isServerCore;
        task.entityID = m_EntityID;
        task.positionList = m_CachePosition;
        task.coreBlockInfo = coreInfo;
        task.lastListBlockInfo = listBlockInfo;
        task.onFinish = SetBlockPositionAndSize;
        task.taskType = TaskType.ChooseBlock;

        Singleton<CombineBlockCalculator>.Instance.AddTask(task);
    }

    /// <summary>
    /// Fills m_CachePosition from the unit's positions. While this entity's task is running, a new
    /// buffer is made so the task keeps its own. Otherwise a queued task for the same entity is
    /// removed and the buffer is reused, regrown when too small: 80 stored and 100 needed with a
    /// growth rate of 1.5 gives capacity 150.
    /// </summary>
    private void UpdateCachePosition()
    {
        if (SystemConfig.IsCombineBlockCalculatorUseNewestData)
        {
            if (Singleton<CombineBlockCalculator>.Instance.IsTaskRunning(m_EntityID))
            {
                //如果还在任务队列中，临时新建List存储方块列表数据
                //不使用新的方块数据进行处理
                m_CachePosition = new BetterList<Vector2>(m_ModelUnit.ListPosition.Count);
            }
            else
            {
                //删除任务队列中之前相同ID的任务
                Singleton<CombineBlockCalculator>.Instance.RemoveTask(m_EntityID);

                if (m_CachePosition.Count < m_ModelUnit.ListPosition.Count)
                {
                    int capa = (int)(m_ModelUnit.ListPosition.Count * SystemConfig.MyMeshRenderMeshGrowthRate);
                    m_CachePosition = new BetterList<Vector2>(capa);
                }
                m_CachePosition.Clear();
            }
        }
        else
        {
            // Without the newest-data option a fresh buffer is made every time, so a queued task
            // never sees later edits.
            m_CachePosition = new BetterList<Vector2>(m_ModelUnit.ListPosition.Count);
        }
        Dictionary<long, Vector2>.Enumerator enumerator = m_ModelUnit.ListPosition.GetEnumerator();
        while (enumerator.MoveNext())
        {
            m_CachePosition.Add(enumerator.Current.Value);
        }
    }

    /// <summary>
    /// 设置方块位置大小
    /// </summary>
    /// <param name="result"></param>
    public void SetBlockPositionAndSize(TaskResult result)
    {
        if (Singleton<ModelManager>.Instance.IsModelDeleted(result.entityID))
        {
            //模型删除了，不再渲染
            return;
        }
        if (m_ModelUnit.state != ModelState.Loaded)
        {
            //模型还未加载，重开始合并任务
            m_ModelUnit.IsDataDirty = true;
            return;
        }
        else
        {
            m_BlockBorderRectInPlayerCoordinate = result.rectBlock;

            BlockUnitInfo coreBlock = null;
            LinkedList<BlockUnitInfo>.Enumerator enumer = result.listBlockInfo.GetEnumerator();
            // Gears use one protect-count sprite for every block, with no core or animation
            // handling.
            if (m_EntityType == EntityType.Gear)
            {
                string spriteName = ConfigManager.GetGearSpriteName(m_SkinID, m_ModelUnit.m_GearProtectCount);
                while (enumer.MoveNext())
                {
                    BlockUnitInfo info = enumer.Current;
                    info.sprite = m_Atlas.Get(spriteName);
                }
            }
            else
            {
                while (enumer.MoveNext())
                {
                    BlockUnitInfo info = enumer.Current;
                    int blockSize = (int)result.maxBlockInfo.scale.x;
                    // The largest block shows the animation background behind its animation,
                    // unless it is also the server core block, which keeps the core sprite.
                    if (info == result.maxBlockInfo
                        && CanPlayAnimation(blockSize))
                    {
                        if (IsUseServerCoreBlockInfo()
                            && info.scale.x == m_ServerCoreBlockInfo.scale.x
                            && info.position == m_ServerCoreBlockInfo.position
                            )
                        {
                            info.sprite = GetCoreSprite();
                            coreBlock = info;
                        }
                        else
                        {
                            info.sprite = GetAnimationBgSprite();
                        }
                    }
                    else if (IsUseServerCoreBlockInfo()
                            && info.scale.x == m_ServerCoreBlockInfo.scale.x
                            && info.position == m_ServerCoreBlockInfo.position
                            )
                    {
                        info.sprite = GetCoreSprite();
                        coreBlock = info;
                    }
                    else
                    {
                        info.sprite = GetSprite((int)info.scale.x);
                    }
                }
            }

            if (result.listBlockInfo.Count == 0)
                return;

            // MaxBlockInfo is replaced only by a non-empty result; its z scale is copied from x so
            // 3D effects placed on it keep a cube shape.
            m_CoreBlockInfo = result.coreBlockInfo;
            MaxBlockInfo = result.maxBlockInfo;
            MaxBlockInfo.scale.z = MaxBlockInfo.scale.x;//方块Z轴尺寸与X轴相等
            m_ListBlockPositionSize = result.listBlockInfo;

            if (coreBlock != null)
            {
                // The stored m_ListBlockPositionSize is this same list, so after removal it no
                // longer holds the core block. The main renderer draws the rest, and the heart
                // renderer draws the core block.
                result.listBlockInfo.Remove(coreBlock);
            }

            PostRender(result.listBlockInfo, coreBlock);

            PlayAnimation();

            PlayDecorateEffect();
        }
    }

    /// <summary>
    /// Server-supplied core blocks are used only when the config flag is on and the entity is a
    /// player or main player.
    /// </summary>
    private bool IsUseServerCoreBlockInfo()
    {
        if (SystemConfig.IsUseServerCoreBlockInfo)
        {
            if(m_EntityType == EntityType.MainPlayer || m_EntityType == EntityType.Player)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取核心方块信息
    /// </summary>
    /// <returns></returns>
    public BlockUnitInfo GetCoreBlockInfo()
    {
        return m_CoreBlockInfo;
    }

    #region 对外数据接口
    /// <summary>
    /// Movement and rotation speeds are read from the unit each time, so changes there take effect
    /// on the next input request.
    /// </summary>
    public float m_BaseMoveSpeed
    {
        get { return m_ModelUnit.m_BaseMoveSpeed; }
    }

    [HideInInspector]
    public float m_BaseRotateSpeed
    {
        get { return m_ModelUnit.m_BaseRotateSpeed; }
    }
    #endregion
    #endregion

    #region 紧急修正到服务器方案
    /// <summary>
    /// 设置位置移动修正
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <param name="velocityX"></param>
    /// <param name="velocityY"></param>
    /// <param name="serverTime"></param>
    public void SetPositionMovementVelocity(float posX, float posY, float startVelocityX, float startVelocityY, float velocityX, float velocityY, long serverTime, bool isSyncSmoothness = true)
    {
        Vector2 curPos = new Vector2(posX, posY);

        if (isSyncSmoothness && SystemConfig.IsOpenSyncSmoothness)
        {
            if (serverTime == 0)
            {
                // A zero timestamp is replaced by the battle's elapsed time since start.
                serverTime = (long)BattleManager.CurrentBattle.GetPassMilliSecondFromBatteStart();
            }
            //与服务器时间的偏差
            float diffTime = -(float)BattleManager.CurrentBattle.CalcIntervalMilliSecondWithBatteServerNow(serverTime) * 0.001f;
            m_LeftTurnSmoothTime = m_ModelUnit.TurnSmoothTime - diffTime;

            m_StartMoveVelocity = new Vector2(startVelocityX, startVelocityY);
            m_TaregMoveVelocity = new Vector2(velocityX, velocityY);

            Vector2 moveOffset = Vector2.zero;
            if (m_LeftTurnSmoothTime > 0)
            {
                //按照平抛动画速度偏移设置
                m_MovementVelocity = Vector2.Lerp(m_StartMoveVelocity, m_TaregMoveVelocity, 1 - m_LeftTurnSmoothTime / m_ModelUnit.TurnSmoothTime);
                moveOffset = 0.5f * (m_StartMoveVelocity + m_MovementVelocity) * diffTime;
                m_IsTurning = true;
            }
            else
            {
                moveOffset = 0.5f * (m_StartMoveVelocity + m_TaregMoveVelocity) * m_ModelUnit.TurnSmoothTime + m_TaregMoveVelocity * (diffTime - m_ModelUnit.TurnSmoothTime);
                m_MovementVelocity = m_TaregMoveVelocity;
                m_IsTurning = false;
            }

            posX += moveOffset.x;
            posY += moveOffset.y;

            Vector3 curTransPos = transform.position;
            Vector3 nextTransPos = new Vector3(posX, posY, curTransPos.z);
            Vector2 transOffset = nextTransPos - curTransPos;

            // If the extrapolated position equals the current one, all smoothing is cleared and
            // the transform is left alone.
            if (transOffset == Vector2.zero)
            {
                ResetTurnMovementSmoothVelocity();
                ResetMovementSmoothVelocity();
                return;
            }
            // Still turning: the error plus the distance still planned for the ramp is covered by
            // choosing a new start velocity, from distance = 0.5*(start+target)*left. Example:
            // error (0.1,0), current (1,0), target (4,0), left 0.15: planned 0.375, total 0.475,
            // new start 0.475/0.15*2-4 ≈ 2.333.
            if (m_LeftTurnSmoothTime > 0)
            {
                Vector2 oldStartVelocity = m_StartMoveVelocity;
                Vector2 testMoveVelocityOffset = 0.5f * (m_MovementVelocity + m_TaregMoveVelocity) * m_LeftTurnSmoothTime;
                transOffset += testMoveVelocityOffset;
                //设置起始速度为能实现偏移的速度
                //与平抛相反
                m_StartMoveVelocity = transOffset / m_LeftTurnSmoothTime * 2 - m_TaregMoveVelocity;
                ResetMovementSmoothVelocity();
                if (SystemConfig.IsPrintMoveRotatePreprocessingLog
                    && Singleton<ModelManager>.Instance.MainPlayerEntityID == this.m_EntityID)
                {
                    Debug.LogErrorFormat("位置偏移:{0}, 服务器位置:{1}, 客户端位置:{2}, 本地位置修正:{3},计划平衡位置偏移:{4}, 新平滑起始速度:{5}, 旧平滑起始速度:{6}, 平滑起始速度偏差:{7},目标速度:{8}, ServerTime:{9}",
                                         (transOffset - testMoveVelocityOffset).ToString("f3"),
                                         curPos.ToString("f3"),
                                         transform.position.ToString("f3"),
                                         moveOffset.ToString("f3"),
                                         transOffset.ToString("f3"),
                                         m_StartMoveVelocity.ToString("f3"),
                                         oldStartVelocity.ToString("f3"),
                                         (m_StartMoveVelocity - oldStartVelocity).ToString("f3"),
                                         m_TaregMoveVelocity.ToString("f3"),
                                         serverTime);
                }
            }
            else
            {
                // Not turning: over SmoothnessTime the model moves at a velocity covering both the
                // error and normal travel. Error (0.3,0), velocity (4,0), time 0.1 gives
                // (0.3+0.4)/0.1 = (7,0).
                float smoothnessTime = SystemConfig.SmoothnessTime;
                Vector2 smoothVelocityOffset = m_MovementVelocity * smoothnessTime;
                transOffset += smoothVelocityOffset;
                m_IsMovementSmoothing = true;
                m_LeftSmoothMovementTime = smoothnessTime;
                //转变为平滑时间内的速度
                m_SmoothMovementVelocity = transOffset / smoothnessTime;
                ResetTurnMovementSmoothVelocity();
            }
        }
        else
        {
            // Without smoothing the model snaps to the given position, and start, current and
            // target velocity all become the given velocity.
            ResetTurnMovementSmoothVelocity();
            ResetMovementSmoothVelocity();
            m_TaregMoveVelocity = new Vector2(velocityX, velocityY);
            m_StartMoveVelocity = m_TaregMoveVelocity;
            m_MovementVelocity = m_TaregMoveVelocity;
            transform.position = new Vector3(posX, posY, transform.position.z);
        }
    }

    /// <summary>
    /// With smoothing, the current target velocity serves as both start and target, so only the
    /// position is corrected; without it, only the transform is moved and velocities are untouched.
    /// </summary>
    public void SetPosition(float posX, float posY, long serverTime, bool isSyncSmoothness = true)
    {
        if (isSyncSmoothness)
        {
            //设置位置，目前使用移动速度
            SetPositionMovementVelocity(posX, posY, m_TaregMoveVelocity.x, m_TaregMoveVelocity.y, m_TaregMoveVelocity.x, m_TaregMoveVelocity.y, serverTime, isSyncSmoothness);
        }
        else
        {
            transform.position = new Vector3(posX, posY, transform.position.z);
        }
    }

    /// <summary>
    /// The same extrapolation as SetPositionMovementVelocity, but it changes no state and returns
    /// the point with the current transform's z.
    /// </summary>
    public Vector3 CalcPosition(float posX, float posY, float startVelocityX, float startVelocityY, float velocityX, float velocityY, long serverTime)
    {
        if (serverTime == 0)
        {
            serverTime = (long)BattleManager.CurrentBattle.GetPassMilliSecondFromBatteStart();
        }

        //改为可配置
        float turnTime = m_ModelUnit.TurnSmoothTime;

        float diffTime = -(float)BattleManager.CurrentBattle.CalcIntervalMilliSecondWithBatteServerNow(serverTime) * 0.001f;
        float leftTurnSmoothTime = turnTime - diffTime;

        Vector2 startMoveVelocity = new Vector2(startVelocityX, startVelocityY);
        Vector2 targetMoveVelocity = new Vector2(velocityX, velocityY);

        Vector2 moveOffset = Vector2.zero;
        if (leftTurnSmoothTime > 0)
        {
            //按照平抛动画速度偏移设置
            Vector2 curMoveVelocity = Vector2.Lerp(startMoveVelocity, targetMoveVelocity, 1 - leftTurnSmoothTime / turnTime);
            moveOffset = 0.5f * (startMoveVelocity + curMoveVelocity) * diffTime;
        }
        else
        {
            moveOffset = 0.5f * (startMoveVelocity + targetMoveVelocity) * turnTime + targetMoveVelocity * (diffTime - turnTime);
        }

        posX += moveOffset.x;
        posY += moveOffset.y;
        return new Vector3(posX, posY, transform.position.z);
    }
    #endregion

    #region 移动
    /// <summary>
    /// 移动中修正控制
    /// </summary>
    [HideInInspector]
    public bool m_IsFixingPosition = false;
    /// <summary>
    /// Counts down in MovingImp; when it reaches zero, m_IsFixingPosition is cleared.
    /// </summary>
    float m_LeftFixPositionTime = 0;

    /// <summary>
    /// 是否处于补间动画移动中
    /// </summary>
    bool m_IsTweenPositioning = false;

    /// <summary>
    /// Per-frame integration, used only for players under NeedUpdate. A running tween suspends the
    /// velocity integration, but the clamp to scene bounds still runs. Priority: turn ramp, then
    /// movement smoothing, then plain velocity.
    /// </summary>
    void MovingImp()
    {
        //修正剩余时间
        if (m_LeftFixPositionTime > 0)
        {
            m_LeftFixPositionTime -= Time.deltaTime;
            if (m_LeftFixPositionTime <= 0)
                m_IsFixingPosition = false;
        }

        //处于补间移动中，则屏蔽此移动逻辑，保持补间
        if (!m_IsTweenPositioning)
        {
            Vector2 delta = Vector2.zero;

            //是否缓冲移动速度
            if (m_IsTurning)
            {
                // More than a frame of ramp remains: the velocity advances along the lerp and the
                // frame's distance is the trapezoid between the old and new velocity.
                if (m_LeftTurnSmoothTime > Time.deltaTime)
                {
                    //按照平抛动画速度偏移设置
                    Vector2 preMoveVelocity = m_MovementVelocity;
                    m_MovementVelocity = Vector2.Lerp(m_StartMoveVelocity, m_TaregMoveVelocity, 1 - m_LeftTurnSmoothTime / m_ModelUnit.TurnSmoothTime);
                    delta = 0.5f * (preMoveVelocity + m_MovementVelocity) * Time.deltaTime;
                }
                else
                {
                    //计算剩余时间的位移，使用半衰期，计算梯形面积
                    delta = 0.5f * (m_MovementVelocity + m_TaregMoveVelocity) * m_LeftTurnSmoothTime;
                    delta += m_TaregMoveVelocity * (Time.deltaTime - m_LeftTurnSmoothTime);
                    m_MovementVelocity = m_TaregMoveVelocity;
                }
                m_LeftTurnSmoothTime -= Time.deltaTime;
                if (m_LeftTurnSmoothTime <= 0)
                {
                    m_IsTurning = false;
                }
            }
            else if(m_IsMovementSmoothing)
            {
                m_LeftSmoothMovementTime -= Time.deltaTime;
                // Smoothing ends inside this frame: the part still owed runs at the smoothing
                // velocity, the rest at normal velocity. With 0.01 left and a 0.016 frame:
                // smooth*0.01 + 0.006*velocity.
                if (m_LeftSmoothMovementTime <= 0)
                {
                    float partTime = m_LeftSmoothMovementTime + Time.deltaTime;
                    delta = m_SmoothMovementVelocity * partTime + (Time.deltaTime - partTime) * m_MovementVelocity;
                    ResetMovementSmoothVelocity();
                }
                else
                {
                    delta = m_SmoothMovementVelocity * Time.deltaTime;
                }
            }
            else
            {
                delta = m_MovementVelocity * Time.deltaTime;
            }

            // Translate defaults to Space.Self, so delta is applied along this transform's local
            // axes.
            transform.Translate(delta);
        }

        CheckPosition();
    }

    /// <summary>
    /// Clamps x and y to the scene bounds (z untouched) and writes back only when something
    /// changed.
    /// </summary>
    void CheckPosition()
    {
        Vector3 min = MySceneManager.m_MinPosition;
        Vector3 max = MySceneManager.m_MaxPosition;
        Vector3 point = transform.position;

        if (point.x > max.x)
        {
            point.x = max.x;
        }
        if (point.y > max.y)
        {
            point.y = max.y;
        }

        if (point.x < min.x)
        {
            point.x = min.x;
        }
        if (point.y < min.y)
        {
            point.y = min.y;
        }

        if (transform.position != point)
        {
            transform.position = point;
        }
    }
    /// <summary>
    /// 使用补间动画移动模型
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <param name="duration"></param>
    public void MoveModelInDuringTime(float posX, float posY, float duration)
    {
        m_IsTweenPositioning = true;
        Vector3 target = new Vector3(posX, posY, transform.position.z);

        TweenPosition tp = TweenPosition.Begin(gameObject, duration, target, true);
        EventDelegate.Callback finishTodo = () =>
        {
            m_IsTweenPositioning = false;

            ResetMovementSmoothVelocity();
        };
        tp.SetOnFinished(finishTodo);
    }
    #endregion

    #region 移动识别
    /// <summary>
    /// 设置移动速度
    /// </summary>
    /// <param name="velX"></param>
    /// <param name="velY"></param>
    public void SetMovementVelocity(float velX, float velY)
    {
        ResetTurnMovementSmoothVelocity();
        ResetMovementSmoothVelocity();
        m_MovementVelocity.x = velX;
        m_MovementVelocity.y = velY;
        m_TaregMoveVelocity = m_MovementVelocity;
        m_StartMoveVelocity = m_MovementVelocity;
    }
    /// <summary>
    /// 重置移动平滑速度
    /// </summary>
    public void ResetMovementSmoothVelocity()
    {
        m_SmoothMovementVelocity = Vector2.zero;
        m_IsMovementSmoothing = false;
        m_LeftSmoothMovementTime = 0;
    }

    /// <summary>
    /// 重置运动中平滑时间
    /// </summary>
    public void ResetTurnMovementSmoothVelocity()
    {
        m_StartMoveVelocity = m_TaregMoveVelocity;
        m_MovementVelocity = m_TaregMoveVelocity;
        m_LeftTurnSmoothTime = 0f;
        m_IsTurning = false;
    }

    /// <summary>
    /// 修正位置
    /// </summary>
    public void FixPosition()
    {
        m_IsFixingPosition = true;
        m_LeftFixPositionTime = Mathf.Max(m_ModelUnit.TurnSmoothTime, SystemConfig.SmoothnessTime);
    }

    /// <summary>
    /// 移动速度控制
    /// </summary>
    float m_LeftSmoothMovementTime = 0.0f;
    /// <summary>
    /// Remaining time of the turn ramp, set by LocalMoveReq and server sync, consumed by MovingImp.
    /// </summary>
    float m_LeftTurnSmoothTime = 0.0f;
    bool m_IsMovementSmoothing = false;

    /// <summary>
    /// 是否处于转向平滑中
    /// </summary>
    [HideInInspector]
    public bool m_IsTurning = false;
    #endregion
    #region 旋转
    #region 旋转控制
    /// <summary>
    /// 旋转速度
    /// </summary>
    [HideInInspector]
    public float m_RotationVelocity = 0f;

    /// <summary>
    /// 是否处于旋转平滑中
    /// </summary>
    [HideInInspector]
    public bool m_IsRotationSmoothing = false;

    /// <summary>
    /// 剩余旋转平滑时间
    /// </summary>
    [HideInInspector]
    public float m_LeftSmoothRotationTime = 0f;

    /// <summary>
    /// 旋转平滑速度
    /// </summary>
    [HideInInspector]
    public float m_SmoothRotationVelocity = 0f;

    /// <summary>
    /// 修正旋转位置
    /// </summary>
    [HideInInspector]
    public bool m_IsFixingRotate = false;

    /// <summary>
    /// 剩余修正旋转位置时间
    /// </summary>
    float m_LeftFixRotateTime = 0;

    /// <summary>
    /// 设置旋转角度
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="serverTime"></param>
    /// <param name="isSyncSmoothness"></param>
    public void SetRotation(float angle, long serverTime, bool isSyncSmoothness = false)
    {
        if (serverTime != 0)
        {
            //按与服务器时间的偏差补偿角度
            double interval = BattleManager.CurrentBattle.CalcIntervalMilliSecondWithBatteServerNow(serverTime);
            double diffTime = -interval * 0.001;
            angle += m_RotationVelocity * (float)diffTime;
        }
        if (angle < 0)
        {
            angle += 360f;
        }

        float curAngle = m_RotationRoot.localRotation.eulerAngles.z % 360f;
        if (curAngle < 0)
        {
            curAngle += 360f;
        }

        //取绝对值最小的旋转偏移
        float offset = angle - curAngle;
        float offsetPlus = offset + 360f;
        float offsetMinus = offset - 360f;
        if (Mathf.Abs(offset) > Mathf.Abs(offsetPlus))
        {
            offset = offsetPlus;
        }
        if (Mathf.Abs(offset) > Mathf.Abs(offsetMinus))
        {
            offset = offsetMinus;
        }

        // Smoothed: over RotationSmoothnessTime the model turns by the offset plus its normal
        // turning; an angle already approximately matching clears smoothing instead.
        if (isSyncSmoothness && SystemConfig.IsOpenSyncSmoothness)
        {
            if (Mathf.Approximately(curAngle, angle))
            {
                ResetRotationSmoothVelocity();
                return;
            }
            float smoothnessTime = SystemConfig.RotationSmoothnessTime;
            offset += m_RotationVelocity * smoothnessTime;
            m_IsRotationSmoothing = true;
            m_LeftSmoothRotationTime = smoothnessTime;
            //转变为平滑时间内的旋转速度
            m_SmoothRotationVelocity = offset / smoothnessTime;
        }
        else
        {
            // Unsmoothed: snaps by rotating the root around the centre's world position about the
            // z axis.
            m_RotationRoot.RotateAround(m_RotationCenter.position, Vector3.forward, offset);
            ResetRotationSmoothVelocity();
        }
    }

    /// <summary>
    /// 设置旋转中心
    /// </summary>
    /// <param name="centerPosX"></param>
    /// <param name="centerPosY"></param>
    public void SetRotationCenter(float centerPosX, float centerPosY)
    {
        if (m_RotationCenter != null)
        {
            Vector3 local = m_RotationCenter.localPosition;
            if (!MyUnityTool.Approximately(local.x, centerPosX, 0.1f)
                || !MyUnityTool.Approximately(local.y, centerPosY, 0.1f))
            {
                m_RotationCenter.localPosition = new Vector3(centerPosX, centerPosY, local.z);
            }
        }
    }

    /// <summary>
    /// Sets local x and y only; z is kept.
    /// </summary>
    public void SetRotationRootPosition(float firstBlockPosX, float firstBlockPosY)
    {
        m_RotationRoot.localPosition = new Vector3(firstBlockPosX, firstBlockPosY, m_RotationRoot.localPosition.z);
    }

    public Vector2 GetRotationRootPosition()
    {
        return m_RotationRoot.localPosition;
    }

    /// <summary>
    /// Per-frame rotation with the same split-frame handling as movement smoothing: when smoothing
    /// ends mid-frame, the part owed turns at the smoothing velocity and the rest at normal
    /// velocity.
    /// </summary>
    void RotateImp()
    {
        //修正剩余时间
        if (m_LeftFixRotateTime > 0)
        {
            m_LeftFixRotateTime -= Time.deltaTime;
            if (m_LeftFixRotateTime <= 0)
                m_IsFixingRotate = false;
        }

        float deltaAngle = 0f;
        if (m_IsRotationSmoothing)
        {
            m_LeftSmoothRotationTime -= Time.deltaTime;
            if (m_LeftSmoothRotationTime < 0)
            {
                float partTime = m_LeftSmoothRotationTime + Time.deltaTime;
                deltaAngle = m_SmoothRotationVelocity * partTime + m_RotationVelocity * (Time.deltaTime - partTime);
                ResetRotationSmoothVelocity();
            }
            else
            {
                deltaAngle = m_SmoothRotationVelocity * Time.deltaTime;
            }
        }
        else
        {
            deltaAngle = m_RotationVelocity * Time.deltaTime;
        }

        if (deltaAngle != 0)
        {
            m_RotationRoot.RotateAround(m_RotationCenter.position, Vector3.forward, deltaAngle);
        }
    }

    /// <summary>
    /// 设置旋转速度
    /// </summary>
    /// <param name="velocity"></param>
    public void SetRotationVelocity(float velocity)
    {
        m_RotationVelocity = velocity;
        ResetRotationSmoothVelocity();
    }

    /// <summary>
    /// 重置旋转平滑速度
    /// </summary>
    public void ResetRotationSmoothVelocity()
    {
        m_SmoothRotationVelocity = 0f;
        m_IsRotationSmoothing = false;
        m_LeftSmoothRotationTime = 0f;
    }

    /// <summary>
    /// 修正旋转
    /// </summary>
    public void FixRotate()
    {
        m_IsFixingRotate = true;
        m_LeftFixRotateTime = SystemConfig.RotationSmoothnessTime;
    }

    /// <summary>
    /// 当前旋转角度
    /// </summary>
    public float Angle
    {
        get
        {
            float angle = m_RotationRoot.localRotation.eulerAngles.z % 360f;
            return angle;
        }
    }
    #endregion
    #region 核心方块
    /// <summary>
    /// Backing field of MaxBlockInfo.
    /// </summary>
    BlockUnitInfo m_MaxBlockInfo;
    #endregion
    #region 方块图片相关
    /// <summary>
    /// 当前特效路径
    /// </summary>
    private string m_CurrentSpecialEffectFilePath;
    /// <summary>
    /// Destroyed and replaced by each RenderByEffect load.
    /// </summary>
    private GameObject m_CurrentSpecialEffectInstance;
    Vector3 m_SpecialEffectScale = Vector3.zero;
    /// <summary>
    /// Rect.zero means the border has not been measured yet.
    /// </summary>
    Rect m_SpecialEffectRect = Rect.zero;
    #endregion
    #region 特效管理
    /// <summary>
    /// 特效播放管理
    /// </summary>
    EffectPlayer m_EffectPlayer;

    /// <summary>
    /// 0 means no born effect is active.
    /// </summary>
    int m_BornEffectInstanceID = 0;
    /// <summary>
    /// 保持特效的实例
    /// </summary>
    GameObject m_BornEffectInstance;

    /// <summary>
    /// An ID with a null transform means a halo load is still pending.
    /// </summary>
    int m_DecorateEffectInstanceID = 0;
    Transform m_DecorateEffect;

    /// <summary>
    /// Same ID and transform pairing as the halo, for the move effect.
    /// </summary>
    int m_MoveEffectInstanceID = 0;
    Transform m_MoveEffectTran;

    /// <summary>
    /// Starts at None so Init's comparison triggers an update for any real protect state.
    /// </summary>
    FlagBornProtect m_FlagBornProtect = FlagBornProtect.None;
    /// <summary>
    /// Cast from the unit's integer state; None (-1) marks data not yet received.
    /// </summary>
    public enum FlagBornProtect
    {
        None = -1, //没有更新该数据
        Protect = 0,
        NotProtect = 1,
        ProtectAndProtectionWillDisappear = 2,
    }
    #endregion

    #region 角色螺旋桨相关
    //角色螺旋桨动画
    bool m_HasAnimation = false;
    /// <summary>
    /// Null when Init found no skin config, which makes PrepareAnimation skip.
    /// </summary>
    ConfigManager.SkinConfig m_SkinConfig;
    ConfigManager.AnimationConfig m_AnimationConfig;
    /// <summary>
    /// Checked by the load callback at arrival time to decide whether to keep the loaded object.
    /// </summary>
    private ResState m_PlayerAnimationState = ResState.None;
    private GameObject m_AnimationNode;

    /// <summary>
    /// 角色螺旋桨资源状态
    /// </summary>
    private enum ResState
    {
        None,
        /// <summary>
        /// 加载中
        /// </summary>
        Loading,
        /// <summary>
        /// 等待加载完成之后关闭
        /// </summary>
        CloseWhenLoading,
        /// <summary>
        /// 播放中
        /// </summary>
        Play,
        /// <summary>
        /// 对象已销毁，加载完成之后析构对象
        /// </summary>
        Destroy,
        /// <summary>
        /// 预加载
        /// </summary>
        PreLoad,
    }
    #endregion
    #endregion
    #endregion
    /// <summary>
    /// Real-time seconds of the last combine; starting at 0, a player's first combine is allowed
    /// once real time exceeds the batch interval.
    /// </summary>
    float m_LastCombineBlockTime = 0;
    /// <summary>
    /// Written by small synchronous combines and by every task result, even an empty one.
    /// </summary>
    Rect m_BlockBorderRectInPlayerCoordinate;

    /// <summary>
    /// 戒断区域，相对玩家自身坐标系
    /// </summary>
    public Rect BlockBorderRectInPlayerCoordinate
    {
        get { return m_BlockBorderRectInPlayerCoordinate; }
    }
    /// <summary>
    /// 戒断区域，相对全局世界坐标系
    /// </summary>
    public Rect BlockBorderRectInGlobalWorld
    {
        get
        {
            Rect r = new Rect(BlockBorderRectInPlayerCoordinate);
            r.position = r.position + new Vector2(transform.position.x, transform.position.y);
            return r;
        }
    }

    /// <summary>
    /// 求离旋转中心最远的点到旋转中心点的距离
    /// </summary>
    /// <returns></returns>
    public float GetRadiusFromRotationCenterToBorder()
    {
        Vector3 leftBottom = new Vector3(m_BlockBorderRectInPlayerCoordinate.xMin, m_BlockBorderRectInPlayerCoordinate.yMin, 0);
        Vector3 leftTop = new Vector3(m_BlockBorderRectInPlayerCoordinate.xMin, m_BlockBorderRectInPlayerCoordinate.yMax, 0);
        Vector3 rightTop = new Vector3(m_BlockBorderRectInPlayerCoordinate.xMax, m_BlockBorderRectInPlayerCoordinate.yMax, 0);
        Vector3 rightBottom = new Vector3(m_BlockBorderRectInPlayerCoordinate.xMax, m_BlockBorderRectInPlayerCoordinate.yMin, 0);

        Vector3 local = m_RotationCenter.localPosition;

        float dis1 = Vector3.Distance(local, leftBottom);
        float dis2 = Vector3.Distance(local, leftTop);
        float dis3 = Vector3.Distance(local, rightTop);
        float dis4 = Vector3.Distance(local, rightBottom);

        float maxRadius = dis1;
        if (dis2 > maxRadius)
            maxRadius = dis2;
        if (dis3 > maxRadius)
            maxRadius = dis3;
        if (dis4 > maxRadius)
            maxRadius = dis4;

        return maxRadius;
    }
    #region 特效渲染器
    /// <summary>
    /// Rotates any transform's position about a point and axis, and turns its orientation by the
    /// same rotation.
    /// </summary>
    public void RotateAround(Transform target, Vector3 rotationPoint, Vector3 axis, float angle)
    {
        //计算圆心到目标点的向量
        Vector3 offset = target.position - rotationPoint;
        //绕axis旋转angle后得到的向量
        Quaternion quaternion = Quaternion.AngleAxis(angle, axis);
        //offset 向量绕axis旋转得到有一个新的向量
        offset = quaternion * offset;
        //旋转后的位置=旋转圆心+旋转结束向量
        target.position = rotationPoint + offset;

        //对齐方向也一起旋转
        target.rotation = quaternion * target.rotation;
    }
    #endregion
    #region 名字显示
    /// <summary>
    /// Set once by the first name load that survives its checks; ShowPlayerName and HidePlayerName
    /// toggle it.
    /// </summary>
    [HideInInspector]
    public Transform m_NameTran;
    Text m_TextName;
    public string m_RoleName
    {
        get { return m_ModelUnit.m_RoleName; }
    }
    #region 角色名

    /// <summary>
    /// 显示角色显示
    /// </summary>
    /// <param name="nameAssetFilePath"></param>
    /// <param name="playerNameRoot"></param>
    public void ShowPlayerName(string nameAssetFilePath, string playerNameRoot)
    {
        string roleName = string.Empty;
        if (BattleManager.CurrentBattle.IsTeamBattle())
        {
            if (IsTeamWithMainPlayer())
            {
                roleName = string.Format(SystemConfig.TeamBattlePlayerNameFormat, m_TeamName, m_RoleName);
            }
            else
            {
                roleName = string.Format(SystemConfig.TeamBattleEnemyNameFormat, m_TeamName, m_RoleName);
            }
        }
        else
        {
            roleName = m_RoleName;
        }

        if (m_TextName == null)
        {
            System.Action<GameObject> todo = (go) =>
            {
                // Labels arriving for deleted models, or when a label already exists, or without
                // the root object are destroyed.
                if (Singleton<ModelManager>.Instance.IsModelDeleted(m_EntityID))
                {
                    GameObject.Destroy(go);
                    return;
                }
                if (m_NameTran != null)
                {
                    GameObject.Destroy(go);
                    return;
                }
                GameObject playerName = MyUnityTool.Find(playerNameRoot);
                if (playerName == null)
                {
                    GameObject.Destroy(go);
                    return;
                }
                m_NameTran = go.transform;
                Transform playerNameTran = playerName.transform;
                go.transform.SetParent(playerNameTran);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
                go.layer = playerNameTran.gameObject.layer;

                PlayerNameTool tool = go.GetComponentInChildren<PlayerNameTool>();
                // The label follows the rotation centre, not the model's root.
                tool.TargetTran = m_RotationCenter;
                tool.m_Model = this;

                if (SystemConfig.IsRenameGameObject)
                {
                    go.name = string.Format("{0}_{1}", m_EntityID, m_RoleName);
                }

                m_TextName = m_NameTran.GetComponentInChildren<Text>();
                m_TextName.text = roleName;
                m_NameTran.gameObject.SetActive(m_IsInCameraView);
            };
            SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(nameAssetFilePath, todo);
        }
        else
        {
            m_TextName.text = roleName;
            m_NameTran.gameObject.SetActive(m_IsInCameraView);
        }
    }

    /// <summary>
    /// Only toggles a label that already exists; it never loads one.
    /// </summary>
    public void ShowPlayerName()
    {
        if (m_NameTran != null)
        {
            m_NameTran.gameObject.SetActive(true);
        }
    }

    public void HidePlayerName()
    {
        if (m_NameTran != null)
        {
            m_NameTran.gameObject.SetActive(false);
        }
    }
    #endregion
    #region 倒计时显示
    /// <summary>
    /// Loads the guide once and reuses it afterwards. A guide arriving for a deleted model, or when
    /// one already exists, is destroyed; the UI camera is found by the guide's layer.
    /// </summary>
    public void ShowPosGuide(Vector3 pos, PosGuideType type)
    {
        if (m_TeammateGuide != null)
        {
            //隐藏时候保留上帧数据，所以必须先显示控件再设置位置
            m_TeammateGuide.gameObject.SetActive(true);
            SetPosGuideImp(m_TeammateGuide, pos, m_UICamera, type);
        }
        else
        {
            System.Action<GameObject> todo = (go) =>
            {
                if (Singleton<ModelManager>.Instance.IsModelDeleted(m_EntityID))
                {
                    GameObject.Destroy(go);
                    return;
                }
                if (m_TeammateGuide != null)
                {
                    GameObject.Destroy(go);
                    return;
                }
                m_TeammateGuide = go.transform;
                Transform roots = MyUnityTool.Find("TeammateGuideRoot").transform;
                go.transform.SetParent(roots);
                m_UICamera = MyUnityTool.FindCameraForLayer(go.layer);

                //这里只设置一次，因为新增放在UI下，屏幕大小不变
                SetPosGuideImp(m_TeammateGuide, pos, m_UICamera, type);

                if (SystemConfig.IsRenameGameObject)
                {
                    go.name = string.Format("{0}_{1}", m_EntityID, m_RoleName);
                }
            };
            SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(ConfigManager.GetResPath("UITeammateGuide"), todo);
        }
    }
    #endregion

    #region 位置指示
    /// <summary>
    /// 引导类型
    /// </summary>
    public enum PosGuideType : int
    {
        TeamBattle_Teammate = 0,
        SingleBattle_Top1,
        SingleBattle_Top2,
    }

    /// <summary>
    /// Maps the scene position to screen coordinates with the scene camera, then to UI world
    /// coordinates, with z cleared; it returns early if either camera is missing.
    /// </summary>
    private void SetPosGuideImp(Transform target, Vector3 scenePos, Camera uiCamera, PosGuideType type)
    {
        if (uiCamera == null)
        {
            return;
        }

        //全屏幕计算点
        Camera cam = SingletonMonoBehaviour<CameraManager>.Instance.SceneCamera;
        if (cam == null)
        {
            return;
        }
        Vector3 screenPos = cam.WorldToScreenPoint(scenePos);
        Vector3 uiPos = uiCamera.ScreenToWorldPoint(screenPos);
        uiPos.z = 0;
        target.position = uiPos;

        //自身的旋转
        ParameterContainer pc = target.GetComponent<ParameterContainer>();
        if (pc != null)
        {
            // With IsRotation on, the guide turns to match the direction from the guided position
            // toward this model.
            bool isRot = pc.GetBoolValue("IsRotation");
            if (isRot)
            {
                Vector3 vector = (this.transform.position - scenePos).normalized;
                target.rotation = Quaternion.Euler(new Vector3(0, 0, MathTools.GetVectorAngleWithXAxis(vector)));
            }
        }

        Transform tran = MyUnityTool.FindChild(target, "Guide");
        if (tran != null)
        {
            var image = tran.GetComponent<OverrideImage>();
            var sc = tran.GetComponent<SpriteContainer>();
            if (image != null && sc != null)
            {
                // The guide sprite is looked up by the enum value's name, such as
                // "SingleBattle_Top1".
                image.sprite = sc.GetSprite(type.ToString());
                image.SetNativeSize();
            }
        }
    }

    public void HidePosGuide()
    {
        if (m_TeammateGuide != null)
        {
            m_TeammateGuide.gameObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Team ID 0 never counts as a team, and the main player itself counts when its team ID is
    /// nonzero.
    /// </summary>
    public bool IsTeamWithMainPlayer()
    {
        Model mainModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();

        if (mainModel != null && mainModel.m_TeamID == this.m_TeamID && this.m_TeamID != 0)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 加速
    Transform m_TeammateGuide = null;
    Camera m_UICamera = null;
    /// <summary>
    /// The value is kept as seconds remaining, which Update counts down only while NeedUpdate
    /// holds; the material is refreshed now when in view.
    /// </summary>
    public void SetAccelerationCDTime(uint endTime)
    {
        m_LeftAccelerationCDTime = endTime;
        if (m_IsInCameraView)
        {
            m_MyMeshRender.UpdateAccelerationMaterial(IsShowPrepareAccelerationEffect());
        }
    }

    /// <summary>
    /// Only other players (not the main player) with enough blocks whose cooldown has run out show
    /// the ready-to-accelerate look.
    /// </summary>
    bool IsShowPrepareAccelerationEffect()
    {
        if (m_EntityType != EntityType.MainPlayer && m_EntityType != EntityType.Player)
        {
            return false;
        }

        if (m_ModelUnit.ListPosition.Count >= SystemConfig.AccelerateBlockNumThreshold)
        {
            if (m_LeftAccelerationCDTime <= 0 && m_EntityID != Singleton<ModelManager>.Instance.MainPlayerEntityID)
            {
                return true;
            }
        }

        return false;
    }

    float m_LeftAccelerationCDTime = 0;
    #endregion

    #region 操作
    /// <summary>
    /// 当前移动方向
    /// </summary>
    public float m_fCurrentMoveDirX;
    public float m_fCurrentMoveDirY;

    /// <summary>
    /// 本地移动请求
    /// </summary>
    /// <param name="dirX"></param>
    /// <param name="dirY"></param>
    public void LocalMoveReq(float dirX, float dirY)
    {
        if (m_BaseMoveSpeed > 0)
        {
            m_TaregMoveVelocity.x = m_BaseMoveSpeed * dirX;
            m_TaregMoveVelocity.y = m_BaseMoveSpeed * dirY;
            m_fCurrentMoveDirX = dirX;
            m_fCurrentMoveDirY = dirY;

            m_StartMoveVelocity = m_MovementVelocity;
            m_LeftTurnSmoothTime = m_ModelUnit.TurnSmoothTime;
            m_IsTurning = true;
        }

        if (SystemConfig.IsPrintMoveRotatePreprocessingLog)
        {
            if (Mathf.Approximately(dirX, 0) && Mathf.Approximately(dirY, 0))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("______客户端结束移动:Time:{0}ms position:{1} angle:{2}  当前移动速度:{3} 目标移动速度:{4} 移动基础速度:{5:f3}",
                                        BattleManager.CurrentBattle.GetPassMilliSecondFromBatteStart(),
                                        transform.position,
                                        m_RotationRoot.localRotation.eulerAngles.z,
                                        m_MovementVelocity.ToString("f2"),
                                        m_TaregMoveVelocity.ToString("f2"),
                                        m_BaseMoveSpeed));
                Debug.LogError(sb);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("______客户端开始移动:Time:{0}ms position:{1} angle:{2}  当前移动速度:{3} 目标移动速度:{4} 移动基础速度:{5:f3}",
                                        BattleManager.CurrentBattle.GetPassMilliSecondFromBatteStart(),
                                        transform.position,
                                        m_RotationRoot.localRotation.eulerAngles.z,
                                        m_MovementVelocity.ToString("f2"),
                                        m_TaregMoveVelocity.ToString("f2"),
                                        m_BaseMoveSpeed));
                Debug.LogError(sb);
            }
        }
    }

    /// <summary>
    /// 本地旋转请求
    /// </summary>
    /// <param name="dir"></param>
    public void LocalRotateReq(float dir)
    {
        if (m_BaseRotateSpeed > 0)
        {
            m_RotationVelocity = m_BaseRotateSpeed * dir;
            if (dir == 0)
            {
                ResetRotationSmoothVelocity();
            }

            if (SystemConfig.IsPrintMoveRotatePreprocessingLog)
            {
                if (dir != 0)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(
                        string.Format("______客户端开始旋转:Time:{0}ms angle:{1} firstBlockPosX:{2} firstBlockPosY:{3} 速度:{4} 基础速度:{5}",
                           BattleManager.CurrentBattle.GetPassMilliSecondFromBatteStart(),
                           m_RotationRoot.localRotation.eulerAngles.z,
                            m_RotationRoot.localPosition.x, m_RotationRoot.localPosition.y, m_RotationVelocity, m_BaseRotateSpeed));
                    Debug.LogError(sb);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(
                        string.Format("______客户端结束旋转:Time:{0}ms angle:{1} firstBlockPosX:{2} firstBlockPosY:{3} 速度:{4} 基础速度:{5}",
                           BattleManager.CurrentBattle.GetPassMilliSecondFromBatteStart(),
                           m_RotationRoot.localRotation.eulerAngles.z,
                           m_RotationRoot.localPosition.x, m_RotationRoot.localPosition.y, m_RotationVelocity, m_BaseRotateSpeed));
                    Debug.LogError(sb);
                }
            }

            if (UIBattleManager.Instance != null)
            {
                if (dir == 0)
                {
                    UIBattleManager.Instance.StopRotationRoller();
                }
                else
                {
                    UIBattleManager.Instance.StartRotationRoller(Vector3.forward * dir, m_BaseRotateSpeed);
                }
            }
        }
    }
    #endregion

    #region 方法
    /// <summary>
    /// Maps each buff ID to the effect instance it started; one entry per buff.
    /// </summary>
    public Dictionary<uint, int> m_DictBuffInstance = new Dictionary<uint, int>();

    /// <summary>
    /// Unknown or already present buffs are ignored. Effect 82 plays with restricted scale, 86 sits
    /// plainly on EffectRoot, 56 and 57 play full-screen on layer 4 for the main player only, and
    /// the rest auto-scale. For 56 or 57 on another player, 0 is recorded, so the buff still counts
    /// as present.
    /// </summary>
    public void AddBuff(uint buffID)
    {
        Debug.Log("AddBuff::::::::::::::::::::::::::::::::::::::::: " + buffID);
        ConfigManager.BuffConfig config = ConfigManager.GetBuffConfig((int)buffID);
        if (config == null)
            return;
        if (m_DictBuffInstance.ContainsKey(buffID))
        {
            return;
        }

        int effectInstanceID = 0;

        if (config.effectID == 82)
        {
            effectInstanceID = PlayEffectWithAutoScale_BlockBound(config.effectID, true, false);
        }
        else if (config.effectID == 86)
        {
            System.Action<GameObject> todo = (go) =>
            {
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            };
            effectInstanceID = EffectPlayer.PlayEffect(config.effectID, EffectRoot, EffectPlayMode.Scene, todo);
        }
        else if (config.effectID == 57 || config.effectID == 56)
        {
            if (m_ModelUnit.IsMainPlayer())
            {
                System.Action<GameObject> todo = (go) =>
                {
                    go.layer = 4;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;
                };
                Transform effectRoot = UIBattleManager.Instance.FullScreenEffectRoot;
                effectInstanceID = EffectPlayer.PlayEffect(config.effectID, effectRoot, EffectPlayMode.Scene, todo);
            }
        }
        else
        {
            effectInstanceID = PlayEffectWithAutoScale_BlockBound(config.effectID, false, false);
        }

        m_DictBuffInstance.Add(buffID, effectInstanceID);
    }

    /// <summary>
    /// Destroys the stored effect instance and forgets the buff; unknown IDs are ignored.
    /// </summary>
    public void RemoveBuff(uint buffID)
    {
        if (m_DictBuffInstance.ContainsKey(buffID))
        {
            EffectPlayer.DestroyEffect(m_DictBuffInstance[buffID]);
            m_DictBuffInstance.Remove(buffID);
        }
    }

    /// <summary>
    /// True even when the recorded effect instance is 0.
    /// </summary>
    public bool HasBuff(uint buffID)
    {
        if (m_DictBuffInstance.ContainsKey(buffID))
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 声音特效
    /// <summary>
    /// 当特效播放完成后决定是否播放声音，如果是所控制的角色才播放，其他关闭。
    /// </summary>
    /// <param name="go"></param>
    public static void PlaySoundWhenMainPlayer(GameObject go, bool isMainPlayer)
    {
        AudioSource[] audios = go.GetComponentsInChildren<AudioSource>();
        for (int i = 0; i < audios.Length; i++)
        {
            audios[i].enabled = isMainPlayer;
        }
    }
    #endregion

    #region 系统函数
    private void Start()
    {
    }
    /// <summary>
    /// Players under NeedUpdate move, rotate, update effects and count down cooldowns. Every type
    /// recombines blocks whenever data is dirty, and Player units also turn their satellites.
    /// </summary>
    private void Update()
    {
        float deltaTime = Time.deltaTime;
        if (m_EntityType == EntityType.Player || m_EntityType == EntityType.MainPlayer)
        {
            if (NeedUpdate)
            {
                MovingImp();
                RotateImp();
                PlayMoveEffect();
                if(m_FlagBornProtect == FlagBornProtect.Protect
                    || m_FlagBornProtect == FlagBornProtect.ProtectAndProtectionWillDisappear)
                    UpdateBornEffect();

                // When the cooldown crosses zero the material is refreshed, but only if the
                // accelerate look applies and the model is in view.
                if (m_LeftAccelerationCDTime > 0)
                {
                    m_LeftAccelerationCDTime -= Time.deltaTime;
                    if (m_LeftAccelerationCDTime <= 0)
                    {
                        //更新加速状态
                        if (IsShowPrepareAccelerationEffect() && m_IsInCameraView)
                        {
                            m_MyMeshRender.UpdateAccelerationMaterial(IsShowPrepareAccelerationEffect());
                        }
                    }
                }
            }
        }
        if (IsDataDirty)
        {
            CombineBlock();
        }
        if (m_ModelUnit != null && m_ModelUnit.m_EntityType == EntityType.Player)
        {
            //更新卫星位置
            m_ModelUnit.UpdateSatelliteRotation(deltaTime);
        }
    }
    /// <summary>
    /// Marks the animation state Destroy so that an animation still loading destroys its object on
    /// arrival; the name label, guide and born effect are removed as well.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_ModelUnit.OnDestroy();

        if (m_NameTran != null)
            Destroy(m_NameTran.gameObject);
        m_PlayerAnimationState = ResState.Destroy;

        if (m_TeammateGuide != null)
            GameObject.Destroy(m_TeammateGuide.gameObject);

        CloseBornEffect();
    }
    #endregion
}
