/*
 * Runs the client side of one battle room. It registers handlers for server battle messages,
 * decodes protobuf and packed binary payloads, and turns them into ModelManager and
 * FoodBatchManager calls that create, move, rotate, grow and remove entities. OnMsgStartGame
 * creates the RoomData, including the LCGRandom that GenerateFoods, RemoveEntityBlocks and
 * OnMsgSkillSprayFoods reseed from server seeds so that dropped food lands where the server put
 * it. A rank dictionary is fed by entity creation and by block add and delete messages; a
 * coroutine sorts it once a second and updates the rank UI, position guides and camera size. Other
 * coroutines started in Init send pings, count down battle time and tick ice-bullet recharge, and
 * Release stops them and unregisters the handlers.
 */
using Framework;
using ProtoBuf;
using SLua;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Exposed to Lua through SLua, and members marked DoNotToLua are left out of the binding.
/// m_NetManager must be set before Init, because AddMsgListener calls AddImmediatelyHandle on it
/// without checking for null.
/// </summary>
[CustomLuaClass]
public class Battle
{
    /// <summary>
    /// Name and skin cached per entity by CacheEntityInfo at creation, so GetEntityName and
    /// GetEntitySkinID answer from this dictionary rather than from a live model.
    /// </summary>
    private class EntityNameSkinID
    {
        public string name;
        public int skinID;
    }

    /// <summary>
    /// One row of the rank list. Player rows are keyed by entity ID. GetTeamBattleSortedRankList
    /// builds team rows with entityID 0 and blockNum summed over the members. rank is written by
    /// the sort methods and stays 0 until the first sort.
    /// </summary>
    public class RankItem
    {
        public uint entityID;
        public int rank;
        public string name;
        /// <summary>
        /// Block count used for ranking; UpdateRankItem never lets it drop below 1.
        /// </summary>
        public int blockNum;
        public uint teamID;
        public string teamName;
        /// <summary>
        /// Number of members folded into a team row; every player row starts at 1.
        /// </summary>
        public int teamMemberCount;
        public RankItem(uint entityID, string name, int blockNum, uint teamID, string teamName, int teamMemberCount)
        {
            this.entityID = entityID;
            this.name = name;
            this.blockNum = blockNum;
            this.teamID = teamID;
            this.teamName = teamName;
            this.teamMemberCount = teamMemberCount;
        }
    }

    /// <summary>
    /// Per-room state, replaced wholesale by OnMsgStartGame. Handlers that read m_RoomData before
    /// the first successful start-game message find it null.
    /// </summary>
    [DoNotToLua]
    public class RoomData
    {
        public uint roomdID;

        /// <summary>
        /// Default map size in world units until OnMsgStartGame overwrites it. The minimap divides
        /// positions by these values, and food and spray targets are clamped to them.
        /// </summary>
        public uint mapWidth = 100u;
        public uint mapHeight = 100u;
        /// <summary>
        /// Server time of battle start, the base for GetPassMilliSecondFromBatteStart and
        /// CalcBattleServerTimeByPassMilliSecond.
        /// </summary>
        public long battleStartTime;
        public uint battleEndTime;
        /// <summary>
        /// Shared deterministic generator. Every local food placement reseeds it from the message
        /// and resets Count, so the number and order of draws must match the server exactly.
        /// </summary>
        public LCGRandom random;
        public uint mainPlayerDeathCount = 0u;
        public uint mainPlayerKillCount = 0u;
    }

    /// <summary>
    /// View-area multiplier from attribute 3, applied on top of the camera orthographic size.
    /// InitBuffStatus resets it to 1.
    /// </summary>
    private float m_fViewAreaRate;
    /// <summary>
    /// Camera size saved before the view area was expanded, tweened back to when the rate returns
    /// to 1.
    /// </summary>
    private float m_fViewAreaBeforeExpanded = 0f;
    public float m_fViewAreaEffectCircleScale = 1f;
    /// <summary>
    /// Minimum main player block count at which the skill and accelerate buttons become usable.
    /// Init replaces this default with SystemConfig.AccelerateBlockNumThreshold.
    /// </summary>
    public int m_AccelerateBlockNumThreshold = 30;
    private bool m_IsDebugForRandom = false;
    /// <summary>
    /// Set from the start message's room type; IsTeamBattle and IsShowMiniMap read it.
    /// </summary>
    public BattleType m_BattleType;
    public bool m_IsNetException = false;
    public BlockGenerateType m_BlockGenerateType;
    public bool m_IsGameOver = false;
    private Dictionary<uint, EntityNameSkinID> m_DictEntityNameSkinID = new Dictionary<uint, EntityNameSkinID>();
    private LuaFunction m_kFuncMoveReq;
    public NetManager m_NetManager;
    private float m_MainPlayerViewRadius;
    private System.Collections.IEnumerator m_CoroutinePlayerPositionGuide;
    /// <summary>
    /// Entities whose position guides Top1Top2PositionGuideLoop showed on its last pass; they are
    /// hidden first on the next pass.
    /// </summary>
    private uint m_LastTop1EntityID = 0u;
    private uint m_LastTop2EntityID = 0u;
    private System.Collections.IEnumerator m_CoroutineMiniMapLoop;
    /// <summary>
    /// Teammate count from the previous minimap pass, used to hide slots that are no longer filled.
    /// </summary>
    private int m_TeammateCount = 0;
    private int m_SteelGearCount = 0;
    private Dictionary<uint, RankItem> m_DictRankItem = new Dictionary<uint, RankItem>();
    /// <summary>
    /// Set by any rank change, and UpdateRankListImp only rebuilds while it is true.
    /// </summary>
    private bool m_IsRankListDirty = false;
    public Action m_ActionRankListUpdateNotify;
    public uint m_MVPEntityID = 0;
    private System.Collections.IEnumerator m_CoroutineUpdateRankList;
    /// <summary>
    /// When true, the rank UI gets m_EmptyRankList instead of the sorted list.
    /// </summary>
    private bool m_RankCollapse = false;
    private List<RankItem> m_EmptyRankList = new List<RankItem>();
    /// <summary>
    /// Ping budget. PingLoopImp decrements m_CurrentPingCount on each send, OnMsgPing refills it to
    /// m_TotalPingCount, and a value below zero calls NetManager.Timeout.
    /// </summary>
    public int m_TotalPingCount = 3;
    public int m_CurrentPingCount = 0;
    public float m_PingInterval = 3f;
    private System.Collections.IEnumerator m_CoroutinePingLoop;
    /// <summary>
    /// ID of the one-second timer that reports a 500 ms ping if no reply comes; 0 when none is
    /// pending.
    /// </summary>
    private uint m_PingRespTimerID = 0u;
    private System.Collections.IEnumerator m_CoroutineLeftTimeLoop;
    private System.Collections.IEnumerator m_kCoroutineLeftTimeLoopIceBlock;
    public Action<float> m_LeftTimeCountAction;
    /// <summary>
    /// Ice-bullet recharge state: saved recharge seconds, bullets earned and the cap.
    /// OnMsgFrameUpdateSkillTimeClip sets them and LeftTimeLoopIceBlock advances them.
    /// </summary>
    private float m_fSavedTime = 0.0f;
    public int m_iNowIceBulletCount = 0;
    private float m_fNowIceBulletProgress = 0.0f;
    private int m_iCurrentMaxIceBulletCount = 0;
    /// <summary>
    /// While true, LeftTimeLoopIceBlock keeps ticking. It becomes false once the bullet count
    /// reaches a nonzero cap.
    /// </summary>
    private bool m_bStartLoopIceBullet = true;
    private string m_NameResPath;
    private RoomData m_RoomData;
    /// <summary>
    /// A single cell at the origin, which CreateFood gives each food model as its block shape. Init
    /// adds the cell only if the list is empty, so it never holds more than one.
    /// </summary>
    private LinkedList<Vector2> m_FoodBlockPositionList = new LinkedList<Vector2>();
    /// <summary>
    /// Half-open food skin range [start, end) used by GenerateFoods. The start is also the fallback
    /// skin when a dropping entity reports skin 0.
    /// </summary>
    public int m_FoodSkinStartID;
    public int m_FoodSkinEndID;
    public int m_GearSkinID;
    /// <summary>
    /// Smallest one-way delay seen in server time replies. Starting at double.MaxValue means the
    /// first reply is always accepted.
    /// </summary>
    public double m_TimeOffset = double.MaxValue;
    /// <summary>
    /// When true, Init opens a log file and food generation writes seeds and draw counts to it.
    /// </summary>
    private bool m_IsWriteLogToFile = false;
    private StreamWriter m_LogWriter;
    /// <summary>
    /// Last value passed to UpdateAccelerateState, so the event only fires when the value changes.
    /// </summary>
    private bool m_CanAccelerateState = false;
    public Action<bool> UpdateAccelerateState;
    /// <summary>
    /// Each resource path preloaded during the battle; UnPreLoadAllRes unloads them during Release.
    /// </summary>
    private HashSet<string> m_PreloadResSet = new HashSet<string>();
	/// <summary>
	/// Sets up a battle: it resets buff values, registers the message handlers, starts the rank,
	/// ping, battle-time and ice-bullet coroutines, and reads config. Release undoes each of these
	/// steps.
	/// </summary>
	public void Init()
	{
		// Buff values are reset first, so a new battle starts at view rate 1 and effect circle
		// scale 1.
		this.InitBuffStatus();
		this.AddMsgListener();
		this.StartUpdateRankListLoop();
		this.StartPingLoop();
		this.StartLeftTimeLoop();
		this.StartLeftTimeLoopIceBlock();
		// Resource path for player name labels, passed to ShowPlayerName by ShowOrHideName.
		this.m_NameResPath = ConfigManager.GetResPath("UIPlayerName");
		if (this.m_FoodBlockPositionList.Count == 0)
		{
			this.m_FoodBlockPositionList.AddLast(Vector2.zero);
		}
		// The log file only opens when file logging is enabled; WriteLog ignores calls while no
		// file is open.
		if (this.m_IsWriteLogToFile)
		{
			this.InitLog();
		}
		this.m_AccelerateBlockNumThreshold = SystemConfig.AccelerateBlockNumThreshold;
	}
	/// <summary>
	/// Lua callback. After a move-speed attribute change it is called with the current move
	/// direction and true, so the Lua side can resend its move request.
	/// </summary>
	public void SetMoveReqFunc(LuaFunction func)
	{
		this.m_kFuncMoveReq = func;
	}
	public void InitBuffStatus()
	{
		this.m_fViewAreaRate = 1f;
		this.m_fViewAreaEffectCircleScale = 1f;
	}
	/// <summary>
	/// Tears the battle down in this order: clear rank and entity state and destroy models,
	/// unregister handlers, stop coroutines, reset the food cache, close the log, then unload
	/// preloaded resources.
	/// </summary>
	public void Release()
	{
		this.Clear();
		this.RemoveMsgListener();
		this.Stop();
		Singleton<ModelManager>.Instance.ResetFoodCache();
		if (this.m_IsWriteLogToFile)
		{
			this.ReleaseLog();
		}
		this.UnPreLoadAllRes();
	}
	/// <summary>
	/// Resets per-battle state without stopping loops or removing handlers. ClearMainPlayerLogic
	/// also detaches the camera and sets MainPlayerEntityID to 0.
	/// </summary>
	public void Clear()
	{
		this.m_IsNetException = false;
		this.ResetPingCount();
		this.ClearMainPlayerLogic();
		this.m_DictRankItem.Clear();
		Singleton<ModelManager>.Instance.DestroyAllModel();
		this.m_DictEntityNameSkinID.Clear();
		this.m_IsGameOver = false;
	}
	private void Stop()
	{
		this.StopUpdateRankListLoop();
		this.StopPingLoop();
		this.StopLeftTimeLoop();
		this.StopLeftTimeLoopIceBlock();
		this.StopMiniMapLoop();
	}
	/// <summary>
	/// Maps each server message ID to its handler. Every registration here must be matched in
	/// RemoveMsgListener with the same handler method. A new Action over the same instance method
	/// compares equal to the old one, which is what lets removal find it.
	/// </summary>
	private void AddMsgListener()
	{
		NetManager.AddListener(22, new Action<byte[]>(this.OnMsgStartGame), false);
		NetManager.AddListener(41, new Action<byte[]>(this.OnMsgGameOver), false);
		NetManager.AddListener(30, new Action<byte[]>(this.OnMsgMainDie), false);
		NetManager.AddListener(53, new Action<byte[]>(this.GenerateFoods), true);
		NetManager.AddListener(54, new Action<byte[]>(this.GenerateGear), true);
		NetManager.AddListener(60, new Action<byte[]>(this.OnMsgFrameFood), true);
		NetManager.AddListener(61, new Action<byte[]>(this.OnMsgFrameGear), true);
		NetManager.AddListener(66, new Action<byte[]>(this.OnMsgFrameGearUpdate), true);
		NetManager.AddListener(81, new Action<byte[]>(this.OnMsgFrameUpdateSkillTimeClip), true);
		NetManager.AddListener(62, new Action<byte[]>(this.OnMsgFrameEntity), true);
		NetManager.AddListener(63, new Action<byte[]>(this.OnMsgFrameRemoveIDS), true);
		NetManager.AddListener(64, new Action<byte[]>(this.OnMsgFrameEntityAdd), true);
		NetManager.AddListener(65, new Action<byte[]>(this.OnMsgFrameEntityDel), true);
		NetManager.AddListener(112, new Action<byte[]>(this.OnMsgKillNotify), false);
		NetManager.AddListener(113, new Action<byte[]>(this.OnMsgFirstKillNotify), false);
		NetManager.AddListener(67, new Action<byte[]>(this.OnMsgFrameMove), true);
		NetManager.AddListener(68, new Action<byte[]>(this.OnMsgFrameRotate), true);
		NetManager.AddListener(69, new Action<byte[]>(this.OnMsgUpdateEntitySpeedNew), true);
		NetManager.AddListener(72, new Action<byte[]>(this.OnMsgUpdateEntityTurnSmoothTime), true);
		NetManager.AddListener(73, new Action<byte[]>(this.OnMsgEnterCameraView), true);
		NetManager.AddListener(74, new Action<byte[]>(this.OnMsgLeaveCameraView), true);
		NetManager.AddListener(55, new Action<byte[]>(this.OnMsgUpdateRotateCenter), true);
		NetManager.AddListener(56, new Action<byte[]>(this.OnMsgUpdateCoreBlockInfo), true);
		NetManager.AddListener(57, new Action<byte[]>(this.OnMsgSyncAccelerateCD), true);
		NetManager.AddListener(39, new Action<byte[]>(this.OnMsgAccelerateStart), false);
		NetManager.AddListener(52, new Action<byte[]>(this.OnMsgFrameAccelerateFinish), true);
		// Ping and server-time replies are registered with AddImmediatelyHandle on this NetManager
		// instance rather than with the static NetManager.AddListener. Their handlers post UI
		// updates through ThreadCommunicationServer.RunAction.
		this.m_NetManager.AddImmediatelyHandle(101, new Action<byte[]>(this.OnMsgPing), false);
		this.m_NetManager.AddImmediatelyHandle(103, new Action<byte[]>(this.OnMsgServerTimeResp), true);
		NetManager.AddListener(104, new Action<byte[]>(this.OnMsgServerTimeFixResp), true);
		NetManager.AddListener(70, new Action<byte[]>(this.OnMsgUpdateEntityProtectState), true);
		NetManager.AddListener(71, new Action<byte[]>(this.OnMsgUpdateEntityKillDeathInfo), true);
		NetManager.AddListener(76, new Action<byte[]>(this.OnMsgEntityBlockInfo8), true);
		NetManager.AddListener(77, new Action<byte[]>(this.OnMsgEntityBlockInfo16), true);
		NetManager.AddListener(75, new Action<byte[]>(this.OnMsgMVP), true);
		NetManager.AddListener(79, new Action<byte[]>(this.OnMsgSteelGearUpdatePosition), true);
		NetManager.AddListener(116, new Action<byte[]>(this.OnMsgDebug), true);

		//释放技能
		NetManager.AddListener(131, new Action<byte[]>(this.OnMsgFireSkill), true);

		//添加技能buff
		NetManager.AddListener(132, new Action<byte[]>(this.OnMsgAddSkillBuff), true);

		NetManager.AddListener(133, new Action<byte[]>(this.OnMsgRemoveSkillBuff), true);

		//Battle 信息通知
		NetManager.AddListener(135, new Action<byte[]>(this.OnMsgBattleInfoNotify), true);
		
		//子弹生成
		NetManager.AddListener(80, new Action<byte[]>(this.OnMsgFrameBullet), true);

		//增加卫星
		NetManager.AddListener(82, new Action<byte[]>(this.OnMsgSatelliteAdd), true);

		NetManager.AddListener(83, new Action<byte[]>(this.OnMsgSatellateDrableAway), true);
	}
	/// <summary>
	/// Mirrors AddMsgListener, one message ID at a time.
	/// </summary>
	private void RemoveMsgListener()
	{
		NetManager.RemoveListener(22, new Action<byte[]>(this.OnMsgStartGame));
		NetManager.RemoveListener(41, new Action<byte[]>(this.OnMsgGameOver));
		NetManager.RemoveListener(30, new Action<byte[]>(this.OnMsgMainDie));
		NetManager.RemoveListener(81, new Action<byte[]>(this.OnMsgFrameUpdateSkillTimeClip));
		NetManager.RemoveListener(53, new Action<byte[]>(this.GenerateFoods));
		NetManager.RemoveListener(54, new Action<byte[]>(this.GenerateGear));
		NetManager.RemoveListener(60, new Action<byte[]>(this.OnMsgFrameFood));
		NetManager.RemoveListener(61, new Action<byte[]>(this.OnMsgFrameGear));
		NetManager.RemoveListener(66, new Action<byte[]>(this.OnMsgFrameGearUpdate));
		NetManager.RemoveListener(62, new Action<byte[]>(this.OnMsgFrameEntity));
		NetManager.RemoveListener(63, new Action<byte[]>(this.OnMsgFrameRemoveIDS));
		NetManager.RemoveListener(64, new Action<byte[]>(this.OnMsgFrameEntityAdd));
		NetManager.RemoveListener(65, new Action<byte[]>(this.OnMsgFrameEntityDel));
		NetManager.RemoveListener(112, new Action<byte[]>(this.OnMsgKillNotify));
		NetManager.RemoveListener(113, new Action<byte[]>(this.OnMsgFirstKillNotify));
		NetManager.RemoveListener(55, new Action<byte[]>(this.OnMsgUpdateRotateCenter));
		NetManager.RemoveListener(56, new Action<byte[]>(this.OnMsgUpdateCoreBlockInfo));
		NetManager.RemoveListener(67, new Action<byte[]>(this.OnMsgFrameMove));
		NetManager.RemoveListener(68, new Action<byte[]>(this.OnMsgFrameRotate));
		NetManager.RemoveListener(69, new Action<byte[]>(this.OnMsgUpdateEntitySpeedNew));
		NetManager.RemoveListener(72, new Action<byte[]>(this.OnMsgUpdateEntityTurnSmoothTime));
		NetManager.RemoveListener(73, new Action<byte[]>(this.OnMsgEnterCameraView));
		NetManager.RemoveListener(74, new Action<byte[]>(this.OnMsgLeaveCameraView));
		NetManager.RemoveListener(57, new Action<byte[]>(this.OnMsgSyncAccelerateCD));
		NetManager.RemoveListener(39, new Action<byte[]>(this.OnMsgAccelerateStart));
		NetManager.RemoveListener(52, new Action<byte[]>(this.OnMsgFrameAccelerateFinish));
		// The immediate handles are only removed while m_NetManager is still set.
		if (this.m_NetManager != null)
		{
			this.m_NetManager.RemoveImmediatelyHandle(101, new Action<byte[]>(this.OnMsgPing));
			this.m_NetManager.RemoveImmediatelyHandle(103, new Action<byte[]>(this.OnMsgServerTimeResp));
		}
		NetManager.RemoveListener(104, new Action<byte[]>(this.OnMsgServerTimeFixResp));
		NetManager.RemoveListener(70, new Action<byte[]>(this.OnMsgUpdateEntityProtectState));
		NetManager.RemoveListener(71, new Action<byte[]>(this.OnMsgUpdateEntityKillDeathInfo));
		NetManager.RemoveListener(76, new Action<byte[]>(this.OnMsgEntityBlockInfo8));
		NetManager.RemoveListener(77, new Action<byte[]>(this.OnMsgEntityBlockInfo16));
		NetManager.RemoveListener(75, new Action<byte[]>(this.OnMsgMVP));
		NetManager.RemoveListener(79, new Action<byte[]>(this.OnMsgSteelGearUpdatePosition));
		NetManager.RemoveListener(116, new Action<byte[]>(this.OnMsgDebug));
		
		//释放技能
		NetManager.RemoveListener(131, new Action<byte[]>(this.OnMsgFireSkill));

		//添加技能buff
		NetManager.RemoveListener(132, new Action<byte[]>(this.OnMsgAddSkillBuff));

		NetManager.RemoveListener(133, new Action<byte[]>(this.OnMsgRemoveSkillBuff));

		//Battle信息通知
		NetManager.RemoveListener(135, new Action<byte[]>(this.OnMsgBattleInfoNotify));
		
		//子弹生成
		NetManager.RemoveListener(80, new Action<byte[]>(this.OnMsgFrameBullet));

		//增加卫星
		NetManager.RemoveListener(82, new Action<byte[]>(this.OnMsgSatelliteAdd));

		NetManager.RemoveListener(83, new Action<byte[]>(this.OnMsgSatellateDrableAway));
	}
	/// <summary>
	/// Starts a room from the server's start message. A nonzero code returns at once and leaves the
	/// previous RoomData and settings in place.
	/// </summary>
	private void OnMsgStartGame(byte[] data)
	{
		UnityEngine.Debug.Log("Battle.OnMsgStartGame");
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_StartGame msg = Serializer.Deserialize<MSG.SC_StartGame>(memoryStream);
		if (msg.code != 0u)
		{
			return;
		}
		// A fresh RoomData each game, so kill and death counts and the random generator start
		// over.
		this.m_RoomData = new RoomData();
		Singleton<ModelManager>.Instance.MainPlayerEntityID = msg.entityId;
		this.m_RoomData.mapWidth = msg.mapWidth;
		this.m_RoomData.mapHeight = msg.mapHeight;
		MySceneManager.SetMapSize(0f, 0f, msg.mapWidth, msg.mapHeight);
		this.m_RoomData.roomdID = msg.roomId;
		// Seeds the generator, then discards msg.skip draws so that its position matches the
		// server's. With skip 3, the next GetRandom returns the fourth value of that seed's
		// sequence.
		this.m_RoomData.random = new LCGRandom(msg.seed);
		for (int i = 0; i < msg.skip; i++)
		{
			this.m_RoomData.random.GetRandom();
		}
		if (this.m_IsDebugForRandom)
		{
			UnityEngine.Debug.LogError(string.Format("当前随机数种子:{0} 随机次数:{1}", this.m_RoomData.random.Seed, this.m_RoomData.random.Count));
		}
		// Room type and block generation type are cast directly from the message's integers to the
		// enums.
		this.m_BattleType = (BattleType)msg.roomType;
		this.m_RoomData.battleStartTime = (long)msg.startTime;
		this.m_RoomData.battleEndTime = msg.endTime;
		this.m_BlockGenerateType = (BlockGenerateType)msg.generateType;
		// Steel-gear timings and the maximum single block size are global config values,
		// overwritten for each game.
		SystemConfig.SteelGearDisappearTime = msg.hardGearDisTimeSec;
		SystemConfig.SteelGearAppearTime = msg.hardGearNewTimeSec;
		SystemConfig.MaxSingleBlockSize = (int)msg.maxPartSize;
		// Started last, after the map size is set, because the minimap divides positions by it.
		this.StartMiniMapLoop();
	}
	/// <summary>
	/// Runs one last rank update so the final standings reach the UI and the guides. It then flags
	/// the game as over and stops every battle coroutine. The handlers stay registered until
	/// Release.
	/// </summary>
	private void OnMsgGameOver(byte[] data)
	{
		this.UpdateRankListImp();
		this.m_IsGameOver = true;
		this.Stop();
	}
	/// <summary>
	/// Resets battle UI for the main player's death: hides ice bullets, clears cooldowns, clears
	/// the skill and move forbidden marks and hides name labels.
	/// </summary>
	private void OnMsgMainDie(byte[] data)
	{
		UIBattleManager.Instance.SetIceBulletHide(true);
		UIBattleManager.Instance.ClearCD();
		UIBattleManager.Instance.ShowSkillForbiden(false);
		Joystick.Instance.ShowMoveButtonForbiden(false);

		UIBattleManager.Instance.ShowNameRoot(false);
	}
	/// <summary>
	/// Passes the server's accelerate cooldown for an entity directly to ModelManager.
	/// </summary>
	private void OnMsgSyncAccelerateCD(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Sync_Spray_CD msg = Serializer.Deserialize<MSG.SC_Sync_Spray_CD>(memoryStream);
		Singleton<ModelManager>.Instance.SetAccelerationCDTime(msg.entityId, msg.cd);
	}
	/// <summary>
	/// Deserializes the center update and hands it to OnMsgEntityUpdateRotateCenter.
	/// </summary>
	private void OnMsgUpdateRotateCenter(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Update_Center msg = Serializer.Deserialize<MSG.SC_Update_Center>(memoryStream);
		this.OnMsgEntityUpdateRotateCenter(msg);
	}
	/// <summary>
	/// Decodes a packed batch of foods: a UInt16 count, then for each food a variable 24-bit ID,
	/// position, angle, target position, skin and move flag, read in exactly this order. Each food
	/// goes into a FoodBatchManager batch, not into its own model. A read error is logged, and
	/// foods decoded before it stay created.
	/// </summary>
	private void OnMsgFrameFood(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.FoodInfo entity = new BattleMSG.FoodInfo
				{
					entityId = bytesStream.ReadVariantUInt24(),
					posX = bytesStream.ReadUInt16(),
					posY = bytesStream.ReadUInt16(),
					angle = bytesStream.ReadInt32(),
					toPosX = bytesStream.ReadUInt16(),
					toPosY = bytesStream.ReadUInt16(),
					skinId = bytesStream.ReadUInt16(),
					isMoveToTarget = bytesStream.ReadInt16()
				};
				// Foods with isMoveToTarget 1 tween from pos to toPos; all others are placed at
				// pos.
				this.CreateFoodByBatch(ref entity);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Uses the same framing as the food batch, with gear fields: size, skin, protect time and
	/// count, and an entity type byte. A read error is logged and ends the batch.
	/// </summary>
	private void OnMsgFrameGear(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.GearInfo gearInfo = default(BattleMSG.GearInfo);
				gearInfo.entityId = bytesStream.ReadVariantUInt24();
				gearInfo.posX = bytesStream.ReadUInt16();
				gearInfo.posY = bytesStream.ReadUInt16();
				gearInfo.size = bytesStream.ReadUInt16();
				gearInfo.skinId = bytesStream.ReadUInt16();
				// protectTime must be read to advance the stream, although CreateGear does not use
				// it.
				gearInfo.protectTime = bytesStream.ReadUInt32();
				gearInfo.protectCount = bytesStream.ReadInt16();
				gearInfo.entityType = bytesStream.ReadByte();
				this.CreateGear(ref gearInfo);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Decodes bullets. Start and end positions are signed 16-bit, flyTime is in milliseconds and
	/// protectCount is a single byte. CreateBullet builds each one as a square gear-type model.
	/// </summary>
	private void OnMsgFrameBullet(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.BulletInfo bulletInfo = default(BattleMSG.BulletInfo);
				bulletInfo.entityId = bytesStream.ReadVariantUInt24();
				bulletInfo.flyTime = bytesStream.ReadUInt32();
				bulletInfo.startPosX = bytesStream.ReadInt16();
				bulletInfo.startPosY = bytesStream.ReadInt16();
				bulletInfo.endPosX = bytesStream.ReadInt16();
				bulletInfo.endPosY = bytesStream.ReadInt16();
				bulletInfo.size = bytesStream.ReadUInt16();
				bulletInfo.skinID = bytesStream.ReadUInt16();
				bulletInfo.protectCount = bytesStream.ReadByte();
				this.CreateBullet(bulletInfo);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Decodes full entity snapshots for players and moving foods. The field order is the wire
	/// layout: block count and x,y pairs, skin, length-prefixed name, movement and rotation state,
	/// team, rotation centers, effect IDs, hero and a length-prefixed portrait. Any reordering
	/// misreads every later field and every later entity in the batch.
	/// </summary>
	private void OnMsgFrameEntity(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.Entity entity = default(BattleMSG.Entity);
				entity.entityId = bytesStream.ReadVariantUInt24();
				entity.blocksLength = bytesStream.ReadUInt16();
				// blocksLength also sets the starting block count of the rank row in CreateEntity.
				entity.blocks = new BattleMSG.EntityBlock[(int)entity.blocksLength];
				for (int j = 0; j < (int)entity.blocksLength; j++)
				{
					entity.blocks[j].x = bytesStream.ReadInt16();
					entity.blocks[j].y = bytesStream.ReadInt16();
				}
				entity.skinId = bytesStream.ReadUInt16();
				entity.roleNameLength = bytesStream.ReadUInt16();
				// The UInt16 read just before each string gives the length that ReadUTF8String
				// consumes.
				entity.roleName = bytesStream.ReadUTF8String((int)entity.roleNameLength);
				entity.protectTime = bytesStream.ReadUInt32();
				entity.entityType = bytesStream.ReadByte();
				entity.moveTime = bytesStream.ReadUInt32();
				entity.startPosX = bytesStream.ReadUInt16();
				entity.startPosY = bytesStream.ReadUInt16();
				entity.startSpeedX = bytesStream.ReadInt16();
				entity.startSpeedY = bytesStream.ReadInt16();
				entity.targetSpeedX = bytesStream.ReadInt16();
				entity.targetSpeedY = bytesStream.ReadInt16();
				entity.rotTime = bytesStream.ReadUInt32();
				entity.rotate = bytesStream.ReadInt16();
				entity.startAngle = bytesStream.ReadInt32();
				entity.teamID = bytesStream.ReadUInt32();
				entity.teamNameLength = bytesStream.ReadUInt16();
				entity.teamName = bytesStream.ReadUTF8String((int)entity.teamNameLength);
				entity.firstBlockPosX = bytesStream.ReadInt16();
				entity.firstBlockPosY = bytesStream.ReadInt16();
				entity.rotateCenterX = bytesStream.ReadInt16();
				entity.rotateCenterY = bytesStream.ReadInt16();
				entity.godMode = bytesStream.ReadByte();
				entity.turnDuration = bytesStream.ReadInt16();
				entity.baseMoveSpeed = bytesStream.ReadUInt16();
				entity.baseRotateSpeed = bytesStream.ReadUInt16();
				entity.haloEffectID = bytesStream.ReadUInt16();
				entity.moveEffectID = bytesStream.ReadUInt16();
				entity.killEffectID = bytesStream.ReadUInt16();
				entity.heroID = bytesStream.ReadUInt16();
				entity.IconLen = bytesStream.ReadUInt16();
				entity.portrait = bytesStream.ReadUTF8String((int)entity.IconLen);
				this.CreateEntity(entity);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Removes each listed entity: its model, its rank row, and the main player logic if it is the
	/// main player.
	/// </summary>
	private void OnMsgFrameRemoveIDS(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				uint entityId = bytesStream.ReadVariantUInt24();
				this.RemoveEntity(entityId);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Kill and first-kill notices both just play the kill effect between killer and victim.
	/// </summary>
	private void OnMsgKillNotify(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_kill_ntf msg = Serializer.Deserialize<MSG.SC_kill_ntf>(memoryStream);
			Singleton<ModelManager>.Instance.PlayKillEffect(msg.killerEid, msg.deadEid);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	private void OnMsgFirstKillNotify(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_First_Kill_ntf msg = Serializer.Deserialize<MSG.SC_First_Kill_ntf>(memoryStream);
			Singleton<ModelManager>.Instance.PlayKillEffect(msg.killerEid, msg.deadEid);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Adds cells to existing entities. Each cell is an Int16 x,y pair, and the rank row grows by
	/// the number of cells, so three cells raise blockNum by 3.
	/// </summary>
	private void OnMsgFrameEntityAdd(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				uint entityId = bytesStream.ReadVariantUInt24();
				ushort blockCount = bytesStream.ReadUInt16();
				LinkedList<Vector2> addedBlocks = new LinkedList<Vector2>();
				for (int j = 0; j < blockCount; j++)
				{
					addedBlocks.AddLast(new Vector2(bytesStream.ReadInt16(), bytesStream.ReadInt16()));
				}
				Singleton<ModelManager>.Instance.AddAndDeleteBlocks(entityId, addedBlocks, null);
				// Runs after the model update; UpdateRankItem ignores entities with no rank row,
				// such as moving food.
				this.UpdateRankItem(entityId, addedBlocks.Count);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Decodes block losses. Each removed block is x, y and a size byte, expanded into size×size
	/// unit cells. After the cells comes the data used to scatter food from them: first food ID,
	/// body angle, local and world rotation centers, seed and food percentage.
	/// </summary>
	private void OnMsgFrameEntityDel(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.EntityUpdate entityUpdate;
				entityUpdate = default(BattleMSG.EntityUpdate);
				entityUpdate.entityId = bytesStream.ReadVariantUInt24();
				entityUpdate.delLength = bytesStream.ReadUInt16();
				// The capacity is only a starting size. A block larger than 1 adds size squared
				// cells.
				entityUpdate.delList = new BetterList<BattleMSG.GeneratedBlock>((int)(entityUpdate.delLength * 2));
				for (int j = 0; j < (int)entityUpdate.delLength; j++)
				{
					short x = bytesStream.ReadInt16();
					short y = bytesStream.ReadInt16();
					short size = bytesStream.ReadByte();
					// A block at (4,7) with size 2 becomes cells (4,7), (4,8), (5,7) and (5,8),
					// each tagged with size 2.
					for (short dx = 0; dx < size; dx += 1)
					{
						for (short dy = 0; dy < size; dy += 1)
						{
							BattleMSG.GeneratedBlock item = default(BattleMSG.GeneratedBlock);
							item.x = (short)(x + dx);
							item.y = (short)(y + dy);
							item.size = size;
							entityUpdate.delList.Add(item);
						}
					}
				}
				// startEntityId is the first food ID for this drop; RemoveEntityBlocks hands out
				// consecutive IDs from it.
				entityUpdate.startEntityId = bytesStream.ReadVariantUInt24();
				entityUpdate.angle = bytesStream.ReadInt32();
				entityUpdate.centerX = bytesStream.ReadInt16();
				entityUpdate.centerY = bytesStream.ReadInt16();
				entityUpdate.rotateCenterX = bytesStream.ReadInt16();
				entityUpdate.rotateCenterY = bytesStream.ReadInt16();
				entityUpdate.seed = bytesStream.ReadUInt32();
				entityUpdate.foodRate = bytesStream.ReadByte();
				this.RemoveEntityBlocks(ref entityUpdate);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// An existing gear only gets a new protect count here, which is passed to ModelManager to play
	/// the gear effect.
	/// </summary>
	private void OnMsgFrameGearUpdate(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.GearInfo gearInfo = default(BattleMSG.GearInfo);
				gearInfo.entityId = bytesStream.ReadVariantUInt24();
				gearInfo.protectCount = bytesStream.ReadInt16();
				Singleton<ModelManager>.Instance.PlayerGearEffect(gearInfo.entityId, (int)gearInfo.protectCount);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Shows the accelerate cooldown in every case; cd is in milliseconds, so 1500 shows as 1.5
	/// seconds.
	/// </summary>
	private void OnMsgAccelerateStart(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Spray msg = Serializer.Deserialize<MSG.SC_Spray>(memoryStream);
			if (msg.isTriggerByCastSkill)
			{
				// Only a cast-triggered message starts acceleration on the main player and greys
				// the skill button.
				Singleton<ModelManager>.Instance.AccelerateStart(Singleton<ModelManager>.Instance.MainPlayerEntityID);
				UIBattleManager.Instance.SetSkillButtonGray(true);
			}
			UIBattleManager.Instance.SetAccelerateCD(msg.cd * 0.001f);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Unpacks a single move record, not a batch, applies only its velocity, ends acceleration for
	/// that entity, and re-enables the skill button when the entity is the main player.
	/// </summary>
	private void OnMsgFrameAccelerateFinish(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			BattleMSG.SC_Sync_Move msg = default(BattleMSG.SC_Sync_Move);
			msg.entityId = bytesStream.ReadVariantUInt24();
			msg.posX = bytesStream.ReadUInt16();
			msg.posY = bytesStream.ReadUInt16();
			msg.velX = bytesStream.ReadInt16();
			msg.velY = bytesStream.ReadInt16();
			msg.stime = bytesStream.ReadUInt32();
			msg.startVexX = bytesStream.ReadInt16();
			msg.startVexY = bytesStream.ReadInt16();
			// Passing true leaves the position alone and sets only the current velocity.
			this.OnMsgEntityMove(ref msg, true);
			Singleton<ModelManager>.Instance.AccelerateFinish(msg.entityId);
			if (msg.entityId == Singleton<ModelManager>.Instance.MainPlayerEntityID)
			{
				UIBattleManager.Instance.SetSkillButtonGray(false);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Applies a batch of move syncs.
	/// </summary>
	private void OnMsgFrameMove(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.SC_Sync_Move msg = default(BattleMSG.SC_Sync_Move);
				msg.entityId = bytesStream.ReadVariantUInt24();
				msg.posX = bytesStream.ReadUInt16();
				msg.posY = bytesStream.ReadUInt16();
				msg.velX = bytesStream.ReadInt16();
				msg.velY = bytesStream.ReadInt16();
				msg.stime = bytesStream.ReadUInt32();
				msg.startVexX = bytesStream.ReadInt16();
				msg.startVexY = bytesStream.ReadInt16();
				ModelUnit modelUnit = Singleton<ModelManager>.Instance.GetModelUnit(msg.entityId);
				// Only non-main entities get m_bStoped set here: true for zero velocity, false
				// otherwise. The main player's flag is not touched by this handler.
				if (!modelUnit.IsMainPlayer())
				{
					if ((msg.velX == 0 && msg.velY == 0))
                    {
						modelUnit.m_bStoped = true;
					}
                    else
                    {
						modelUnit.m_bStoped = false;
					}
				}
				this.OnMsgEntityMove(ref msg, false);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Applies a batch of rotation syncs. Rotation speed, angle and first block position are
	/// fixed-point values scaled in OnMsgEntityRotate.
	/// </summary>
	private void OnMsgFrameRotate(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				BattleMSG.SC_Sync_Rotate msg = default(BattleMSG.SC_Sync_Rotate);
				msg.entityId = bytesStream.ReadVariantUInt24();
				msg.rotate = bytesStream.ReadInt16();
				msg.angle = bytesStream.ReadInt32();
				msg.stime = bytesStream.ReadUInt32();
				msg.firstBlockPosX = bytesStream.ReadInt16();
				msg.firstBlockPosY = bytesStream.ReadInt16();
				this.OnMsgEntityRotate(msg.entityId, msg.firstBlockPosX, msg.firstBlockPosY, msg.rotate, msg.angle, msg.stime);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Sets rotation speed, rotation root and angle at server time stime. For the main player it
	/// first enters the fix-rotate state, then logs when server and client disagree on whether it
	/// is rotating at all. A zero against nonzero mismatch is reported; two different nonzero
	/// speeds are not.
	/// </summary>
	private void OnMsgEntityRotate(uint entityID, int firstBlockPosX, int firstBlockPosY, int rotate, int angle, long stime)
	{
		if (entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			Singleton<ModelManager>.Instance.SetFixRotateState(entityID);
			float modelRotationVelocity = Singleton<ModelManager>.Instance.GetModelRotationVelocity(entityID);
			if (modelRotationVelocity == 0f && rotate != 0 || (modelRotationVelocity != 0f && rotate == 0))
			{
				UnityEngine.Debug.LogErrorFormat("Battle.OnMsgEntityRotate:Server {0}, Client {1}", new object[]
				{
					(float)rotate * SystemConfig.FloatIntRate,
					modelRotationVelocity
				});
			}
		}
		// Speed and root are set before the angle, so SetModelRotation works with the new rotation
		// state.
		Singleton<ModelManager>.Instance.SetModelRotationVelocity(entityID, (float)rotate * SystemConfig.FloatIntRate);
		Singleton<ModelManager>.Instance.SetRotationRootPosition(entityID, (float)firstBlockPosX * SystemConfig.FloatIntRate, (float)firstBlockPosY * SystemConfig.FloatIntRate);
		Singleton<ModelManager>.Instance.SetModelRotation(entityID, (float)angle * SystemConfig.FloatIntRate, stime, true);
	}
	/// <summary>
	/// The core block position arrives in fixed-point and is scaled before it goes to ModelManager
	/// along with its size.
	/// </summary>
	private void OnMsgUpdateCoreBlockInfo(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Update_Core_Block msg = Serializer.Deserialize<MSG.SC_Update_Core_Block>(memoryStream);
			Singleton<ModelManager>.Instance.UpdateCoreBlockInfoFromServer(msg.entityId, new Vector2(msg.coreBlockIndexX * SystemConfig.FloatIntRate, msg.coreBlockIndexY * SystemConfig.FloatIntRate), (int)msg.coreBlockSize);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Restarts ice-bullet recharge from the server's saved time and cap. LeftTimeLoopIceBlock
	/// reads the new values on its next tick.
	/// </summary>
	private void OnMsgFrameUpdateSkillTimeClip(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Update_TimeClip msg = Serializer.Deserialize<MSG.SC_Update_TimeClip>(memoryStream);

		m_bStartLoopIceBullet = true;
		m_fSavedTime = msg.savedTimeMS / 1000;
		m_iCurrentMaxIceBulletCount = msg.curMaxSavedCount;
		var kConfig = ConfigManager.GetSkillConfig(1008, true);
		float fEach = kConfig.clip_recover_time_ms / 1000;

		msg.startTimeMS -= msg.savedTimeMS;
	}
	/// <summary>
	/// Applies main player attribute changes by ID: 1 base move speed, 2 base rotation speed, 3
	/// view-area rate, 4 silence, 5 effect circle scale. Unknown IDs are ignored. Each change
	/// applies to the main player.
	/// </summary>
	private void OnMsgUpdateEntitySpeedNew(byte[] data)
	{
		try
		{
            if (data == null)
            {
				return;
            }
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Update_Attribs msg = Serializer.Deserialize<MSG.SC_Update_Attribs>(memoryStream);
			for (int i = 0; i < msg.Attribs.Count; i++)
			{
				MSG.Attrib attrib = msg.Attribs[i];
				if (attrib.attribId == 1)
				{
					uint mainPlayerEntityID = Singleton<ModelManager>.Instance.MainPlayerEntityID;
					float moveSpeed = SystemConfig.FloatIntRate * attrib.attribVlue;
					Singleton<ModelManager>.Instance.UpdateModelBaseSpeed(mainPlayerEntityID, moveSpeed);
					Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
					if (mainPlayerModel != null)
					{
						// Resends the current move direction so the new base speed takes effect
						// immediately, both locally and through the Lua callback when one is
						// registered.
						mainPlayerModel.LocalMoveReq(mainPlayerModel.m_fCurrentMoveDirX, mainPlayerModel.m_fCurrentMoveDirY);
						if (this.m_kFuncMoveReq != null)
						{
							this.m_kFuncMoveReq.call(mainPlayerModel.m_fCurrentMoveDirX, mainPlayerModel.m_fCurrentMoveDirY, true);
						}
					}
				}
				else if (attrib.attribId == 2)
				{
					uint mainPlayerEntityID = Singleton<ModelManager>.Instance.MainPlayerEntityID;
					float modelRotationVelocity = SystemConfig.FloatIntRate * attrib.attribVlue;
					Singleton<ModelManager>.Instance.UpdateModelBaseRotationSpeed(mainPlayerEntityID, modelRotationVelocity);
				}
				else if (attrib.attribId == 3)
				{
					// The value is a percentage: 150 gives a rate of 1.5, which multiplies the
					// camera size by 1.5.
					float viewAreaRate = attrib.attribVlue / 100f;
					this.m_fViewAreaRate = viewAreaRate;
					Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
					if (mainPlayerModel != null)
					{
						float radiusFromRotationCenterToBorder = mainPlayerModel.GetRadiusFromRotationCenterToBorder();
						float orthographicSize = Singleton<LuaBridge>.Instance.GetSceneCameraOrthographicSizeByRadius(radiusFromRotationCenterToBorder);
						// Rate 1 means the expansion ended, so the camera tweens back to the saved
						// size. Any other rate first saves the unscaled size for the current
						// radius, then applies the scaled size.
						if (viewAreaRate == 1f)
						{
							SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraOrthographicSize(SystemConfig.SceneCameraOrthographicTweenDuration, this.m_fViewAreaBeforeExpanded);
						}
						else
						{
							this.m_fViewAreaBeforeExpanded = orthographicSize;
							this.UpdateMainPlayerCameraOrthographicSize(true, viewAreaRate);
						}
					}
				}
				else if (attrib.attribId == 4)
				{
					ModelUnit mainPlayerModelUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
					// A value of 0 silences the main player and disables and greys both the skill
					// and accelerate buttons; any other value restores them.
					mainPlayerModelUnit.m_bSilence = (attrib.attribVlue == 0);
					if (UIBattleManager.Instance != null)
					{
						if (attrib.attribVlue == 0)
						{
							UIBattleManager.Instance.SetSkillButtonInteractive(false);
							UIBattleManager.Instance.SetSkillButtonGray(true);
							UIBattleManager.Instance.SetAccelerateButtonInteractive(false);
							UIBattleManager.Instance.SetAccelerateButtonGray(true);
						}
						else
						{
							UIBattleManager.Instance.SetSkillButtonInteractive(true);
							UIBattleManager.Instance.SetSkillButtonGray(false);
							UIBattleManager.Instance.SetAccelerateButtonInteractive(true);
							UIBattleManager.Instance.SetAccelerateButtonGray(false);
						}
					}
				}
				else if (attrib.attribId == 5)
				{
					// Also a percentage, so 80 gives 0.8.
					this.m_fViewAreaEffectCircleScale = (float)attrib.attribVlue / 100f;
				}
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Turn smoothing time for the main player, scaled from fixed-point.
	/// </summary>
	private void OnMsgUpdateEntityTurnSmoothTime(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Update_Turn_Duration msg = Serializer.Deserialize<MSG.SC_Update_Turn_Duration>(memoryStream);
			Singleton<ModelManager>.Instance.UpdateModelTurnSmoothTime(Singleton<ModelManager>.Instance.MainPlayerEntityID, SystemConfig.FloatIntRate * msg.turnDuration);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	private void OnMsgUpdateEntityProtectState(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Update_God_Mode msg = Serializer.Deserialize<MSG.SC_Update_God_Mode>(memoryStream);
			Singleton<ModelManager>.Instance.UpdateEntityProtectState(msg.entityId, msg.godMode);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Updates the kill and death HUD and stores the counts in RoomData for GetMainPlayerKillCount
	/// and GetMainPlayerDeathCount.
	/// </summary>
	private void OnMsgUpdateEntityKillDeathInfo(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Update_Kill_Info msg = Serializer.Deserialize<MSG.SC_Update_Kill_Info>(memoryStream);
			if (UIBattleManager.Instance != null)
			{
				UIBattleManager.Instance.UpdateKillDeathInfo(msg.killCount, msg.dieCount);
			}
			this.m_RoomData.mainPlayerDeathCount = msg.dieCount;
			this.m_RoomData.mainPlayerKillCount = msg.killCount;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Records the MVP. UpdateRankListUI only passes it to the UI while that entity's model unit
	/// exists.
	/// </summary>
	private void OnMsgMVP(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Sync_Mvp msg = Serializer.Deserialize<MSG.SC_Sync_Mvp>(memoryStream);
			this.m_MVPEntityID = msg.entityId;
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Moves steel gears to server positions, scaled from fixed-point.
	/// </summary>
	private void OnMsgSteelGearUpdatePosition(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			ushort count = bytesStream.ReadUInt16();
			for (int i = 0; i < count; i++)
			{
				uint entityId = bytesStream.ReadVariantUInt24();
				uint posX = bytesStream.ReadUInt16();
				uint posY = bytesStream.ReadUInt16();
				Singleton<ModelManager>.Instance.UpdateSteelGearPosition(entityId, posX * SystemConfig.FloatIntRate, posY * SystemConfig.FloatIntRate);
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Unpacks a food record into world units and passes it to the model-based CreateFood, tagging
	/// the object name with "server".
	/// </summary>
	private void CreateFood(ref BattleMSG.FoodInfo entity)
	{
		this.CreateFood(entity.entityId, (int)entity.skinId, (float)entity.posX * SystemConfig.FloatIntRate, (float)entity.posY * SystemConfig.FloatIntRate, (float)entity.angle * SystemConfig.FloatIntRate, (int)entity.isMoveToTarget == 1, (float)entity.toPosX * SystemConfig.FloatIntRate, (float)entity.toPosY * SystemConfig.FloatIntRate, "server");
	}
	/// <summary>
	/// Creates a single-cell food model. Position, rotation and the optional 0.3 second move to the
	/// target are applied in the callback passed to CreateModel, and that callback addresses the
	/// model by entity ID.
	/// </summary>
	private void CreateFood(uint entityID, int skinID, float posX, float posY, float angle, bool isMoveToTarget, float toPosX, float toPosY, string randomInfo)
	{
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.CreateModelUnit(entityID, EntityType.Food, EntityType.Food);
		if (modelUnit == null)
		{
			return;
		}
		modelUnit.m_SkinID = skinID;
		modelUnit.CreateBlocks(this.m_FoodBlockPositionList);
		// The captured parameters are copies, so the callback uses the values given to this call
		// whenever it runs.
		Action action = delegate
		{
			if (SystemConfig.IsRenameGameObject)
			{
				Singleton<ModelManager>.Instance.SetModelGameObjectName(entityID, string.Format("LocalFood_{0}_{1}", entityID, randomInfo));
			}
			Singleton<ModelManager>.Instance.SetModelPosition(entityID, posX, posY, 0L, false);
			Singleton<ModelManager>.Instance.SetModelRotation(entityID, angle, 0L, false);
			if (isMoveToTarget)
			{
				Singleton<ModelManager>.Instance.MoveModelInDuringTime(entityID, toPosX, toPosY, 0.3f);
			}
		};
		Singleton<ModelManager>.Instance.CreateModel(entityID, action);
	}

	/// <summary>
	/// Adds a food to a shared sprite batch for its skin instead of creating a model. Moving foods
	/// go to the dynamic batch and tween over FoodsTweenTime; static foods go to the regular batch.
	/// BindFoodBatch records which batch holds the entity.
	/// </summary>
	private void CreateFoodByBatch(ref BattleMSG.FoodInfo entity)
	{
		if ((int)entity.isMoveToTarget == 1)
		{
			var foodBatch = Singleton<FoodBatchManager>.Instance.GetDynamicFoodBatch(entity.skinId);
			// z is a random value between 0 and 0.1, so foods in one batch get slightly different
			// depths.
			Vector3 startPos = new Vector3((float)entity.posX * SystemConfig.FloatIntRate, (float)entity.posY * SystemConfig.FloatIntRate, UnityEngine.Random.Range(0, 0.1f));
			Vector3 toPos = new Vector3((float)entity.toPosX * SystemConfig.FloatIntRate, (float)entity.toPosY * SystemConfig.FloatIntRate, startPos.z);
			foodBatch.AddTweenBlock(entity.entityId, startPos, entity.angle * SystemConfig.FloatIntRate, toPos, SystemConfig.FoodsTweenTime, entity.skinId);
			Singleton<FoodBatchManager>.Instance.BindFoodBatch(entity.entityId, foodBatch.ID);
		}
		else
		{
			var foodBatch = Singleton<FoodBatchManager>.Instance.GetFoodBatch(entity.skinId);
			Vector3 toPos = new Vector3((float)entity.posX * SystemConfig.FloatIntRate, (float)entity.posY * SystemConfig.FloatIntRate, UnityEngine.Random.Range(0, 0.1f));
			foodBatch.AddBlock(entity.entityId, toPos, entity.angle * SystemConfig.FloatIntRate, entity.skinId);
			Singleton<FoodBatchManager>.Instance.BindFoodBatch(entity.entityId, foodBatch.ID);
		}
	}

	/// <summary>
	/// Builds a square gear of size×size unit cells at local (0..size-1, 0..size-1); size 2 gives
	/// cells (0,0), (0,1), (1,0) and (1,1). The message's type byte becomes the unit's second
	/// entity type, and the first is always Gear.
	/// </summary>
	private void CreateGear(ref BattleMSG.GearInfo gearInfo)
	{
		// A local copy is taken because a lambda cannot capture a ref parameter, and the callback
		// below needs these values.
		BattleMSG.GearInfo entity = gearInfo;
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.CreateModelUnit(entity.entityId, EntityType.Gear, (EntityType)gearInfo.entityType);
		if (modelUnit == null)
		{
			return;
		}
		LinkedList<Vector2> linkedList = new LinkedList<Vector2>();
		for (int i = 0; i < (int)entity.size; i++)
		{
			for (int j = 0; j < (int)entity.size; j++)
			{
				Vector2 item;
				item = default(Vector2);
				item.x = (float)i;
				item.y = (float)j;
				linkedList.AddLast(item);
			}
		}
		modelUnit.m_SkinID = entity.skinId;
		modelUnit.m_GearProtectCount = entity.protectCount;
		modelUnit.CreateBlocks(linkedList);
		Action action = delegate
		{
			Singleton<ModelManager>.Instance.SetModelPosition(entity.entityId, (float)entity.posX * SystemConfig.FloatIntRate, (float)entity.posY * SystemConfig.FloatIntRate, 0L, false);
			if (SystemConfig.IsRenameGameObject)
			{
				Singleton<ModelManager>.Instance.SetModelGameObjectName(entity.entityId, string.Format("Gear_{0}", entity.entityId));
			}
		};
		Singleton<ModelManager>.Instance.CreateModel(entity.entityId, action);
	}
	/// <summary>
	/// Creates a player or moving-food model from a snapshot. Model setup runs in the callback
	/// passed to CreateModel. The name cache and, for entities other than MoveFood, the rank row
	/// are added immediately, with the row starting at the snapshot's block count.
	/// </summary>
	private void CreateEntity(BattleMSG.Entity entity)
	{
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.CreateEntityModelUnit(entity);
		if (modelUnit == null)
		{
			return;
		}
		Action action = delegate
		{
			if (SystemConfig.IsRenameGameObject)
			{
				if ((EntityType)entity.entityType == EntityType.MoveFood)
				{
					Singleton<ModelManager>.Instance.SetModelGameObjectName(entity.entityId, string.Format("MoveFood_{0}", entity.entityId));
				}
				else
				{
					Singleton<ModelManager>.Instance.SetModelGameObjectName(entity.entityId, string.Format("Player_{0}", entity.entityId));
				}
			}
			Model model = Singleton<ModelManager>.Instance.GetModel(entity.entityId);
			if (model != null)
			{
				// CalcPosition combines the start position, start and target speeds and moveTime
				// into a current position, so an entity that started moving earlier appears where
				// it is now.
				Vector2 position = Singleton<ModelManager>.Instance.CalcPosition(entity.entityId, (float)entity.startPosX * SystemConfig.FloatIntRate, (float)entity.startPosY * SystemConfig.FloatIntRate, (float)entity.startSpeedX * SystemConfig.FloatIntRate, (float)entity.startSpeedY * SystemConfig.FloatIntRate, (float)entity.targetSpeedX * SystemConfig.FloatIntRate, (float)entity.targetSpeedY * SystemConfig.FloatIntRate, entity.moveTime);
				Singleton<ModelManager>.Instance.SetModelPosition(entity.entityId, position.x, position.y, 0L, false);
				Singleton<ModelManager>.Instance.SetModelRotation(entity.entityId, (float)entity.startAngle * SystemConfig.FloatIntRate, 0L, false);
				// The model also gets the same start values, so it keeps extrapolating from the
				// server's movement start rather than from the computed position.
				model.SetPositionMovementVelocity((float)entity.startPosX * SystemConfig.FloatIntRate, (float)entity.startPosY * SystemConfig.FloatIntRate, (float)entity.startSpeedX * SystemConfig.FloatIntRate, (float)entity.startSpeedY * SystemConfig.FloatIntRate, (float)entity.targetSpeedX * SystemConfig.FloatIntRate, (float)entity.targetSpeedY * SystemConfig.FloatIntRate, entity.moveTime, true);
				model.SetRotationVelocity((float)entity.rotate * SystemConfig.FloatIntRate);
				Singleton<ModelManager>.Instance.SetModelRotationCenter(entity.entityId, (float)entity.rotateCenterX * SystemConfig.FloatIntRate, (float)entity.rotateCenterY * SystemConfig.FloatIntRate);
				Singleton<ModelManager>.Instance.SetRotationRootPosition(entity.entityId, (float)entity.firstBlockPosX * SystemConfig.FloatIntRate, (float)entity.firstBlockPosY * SystemConfig.FloatIntRate);
				model.SetRotation((float)entity.startAngle * SystemConfig.FloatIntRate, entity.rotTime, true);
				Singleton<ModelManager>.Instance.UpdateEntityProtectState(entity.entityId);
			}
			// For the main player, the camera is attached, name labels appear one second later and
			// the skill icons are set up.
			if (entity.entityId == Singleton<ModelManager>.Instance.MainPlayerEntityID)
			{
				this.InitMainPlayerLogic();
				ScriptThread.Instance.StartCoroutine(this.AsyncShowName());
				if (UIBattleManager.Instance != null)
				{
					UIBattleManager.Instance.InitSkillIcon();
				}
			}
			// Effects this entity can play are preloaded and recorded for unloading in Release; ID
			// 0 is skipped.
			this.PreLoadEffect(entity.haloEffectID);
			this.PreLoadEffect(entity.moveEffectID);
			this.PreLoadEffect(entity.killEffectID);
			this.PreLoadEffect(modelUnit.m_BattleIdentEffect);
		};
		Singleton<ModelManager>.Instance.CreateModel(entity.entityId, action);
		// Cached outside the callback, so the name and skin are available even before the model
		// setup runs.
		this.CacheEntityInfo(entity.entityId, entity.roleName, entity.skinId);
		if ((EntityType)entity.entityType != EntityType.MoveFood)
		{
			// Each player row starts with a member count of 1.
			Battle.RankItem item = new Battle.RankItem(entity.entityId, entity.roleName, (int)entity.blocksLength, entity.teamID, entity.teamName, 1);
			this.AddRankItem(entity.entityId, item);
		}
	}

	/// <summary>
	/// Waits one second, then shows name labels if the battle UI exists.
	/// </summary>
	public System.Collections.IEnumerator AsyncShowName()
    {
		yield return new WaitForSeconds(1f);
		if (UIBattleManager.Instance != null)
		{
			UIBattleManager.Instance.ShowNameRoot(true);
		}
    }
	/// <summary>
	/// Bullets reuse the gear path: a size×size gear-type unit placed at its start and moved to its
	/// end over flyTime, with an effect played on the model's effect root.
	/// </summary>
	private void CreateBullet(BattleMSG.BulletInfo entity)
	{
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.CreateModelUnit(entity.entityId, EntityType.Gear, EntityType.Gear);
		if (modelUnit == null)
		{
			return;
		}
		LinkedList<Vector2> linkedList = new LinkedList<Vector2>();
		for (int i = 0; i < (int)entity.size; i++)
		{
			for (int j = 0; j < (int)entity.size; j++)
			{
				Vector2 item;
				item = default(Vector2);
				item.x = (float)i;
				item.y = (float)j;
				linkedList.AddLast(item);
			}
		}
		modelUnit.m_SkinID = entity.skinID;
		modelUnit.m_GearProtectCount = entity.protectCount;
		modelUnit.CreateBlocks(linkedList);
		Action action = delegate
		{
			Singleton<ModelManager>.Instance.SetModelPosition(entity.entityId, (float)entity.startPosX * SystemConfig.FloatIntRate, (float)entity.startPosY * SystemConfig.FloatIntRate, 0L, false);
			// flyTime is in milliseconds, so 500 moves the bullet over 0.5 seconds.
			Singleton<ModelManager>.Instance.MoveModelInDuringTime(entity.entityId, (float)entity.endPosX * SystemConfig.FloatIntRate, (float)entity.endPosY * SystemConfig.FloatIntRate, (float)entity.flyTime * 0.001f);
			if (SystemConfig.IsRenameGameObject)
			{
				Singleton<ModelManager>.Instance.SetModelGameObjectName(entity.entityId, string.Format("Bullet_{0}", entity.entityId));
			}

			Model model = Singleton<ModelManager>.Instance.GetModel(entity.entityId);
            model.EffectPlayer.PlayEffect(78, model.EffectRoot, EffectPlayMode.Scene, null);
		};
		Singleton<ModelManager>.Instance.CreateModel(entity.entityId, action);
	}
	/// <summary>
	/// When the main player is removed, its camera link, ID and teammate guide are cleared before
	/// the model is destroyed.
	/// </summary>
	private void RemoveEntity(uint entityID)
	{
		if (entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			this.ClearMainPlayerLogic();
		}
		Singleton<ModelManager>.Instance.DestroyModel(entityID);
		this.RemoveRankItem(entityID);
	}
	/// <summary>
	/// Removes cells from an entity and turns a share of them into food in step with the server.
	/// After reseeding, the first foodCount cells each get the next food ID and a position from
	/// GenerateCollisionFoodsPosition. The first FoodsThresholdForTween foods tween in the dynamic
	/// batch, and the rest appear at their end points. Finally every cell leaves the model and the
	/// rank row shrinks.
	/// </summary>
	private void RemoveEntityBlocks(ref BattleMSG.EntityUpdate entity)
	{
		LinkedList<Vector2> linkedList = new LinkedList<Vector2>();
		if (this.m_IsWriteLogToFile)
		{
			string line = string.Format("开始玩家掉落:随机数种子{0} 开始实体ID:{1}", entity.seed, entity.startEntityId);
			this.WriteLog(line);
		}
		// A zero seed or start ID is only logged; the drop still goes ahead with it.
		if (entity.seed == 0u)
		{
			UnityEngine.Debug.LogError("Battle.RemoveEntityBlocks: 种子ID为0");
		}
		if (entity.startEntityId == 0u)
		{
			UnityEngine.Debug.LogError("Battle.RemoveEntityBlocks: startEntityId为0");
		}
		// Seed and Count are reset before any draw, and every position below depends on starting
		// from this state.
		this.m_RoomData.random.Seed = entity.seed;
		this.m_RoomData.random.Count = 0;
		// The angle arrives in hundredths of a degree. It is scaled by FloatIntRate and then
		// converted to radians.
		float radian = Mathf.Deg2Rad * entity.angle * SystemConfig.FloatIntRate;
		float sinValue = Mathf.Sin(radian);
		float cosValue = Mathf.Cos(radian);
		float localRotateCenterX = (float)entity.centerX * SystemConfig.FloatIntRate;
		float localRotateCenterY = (float)entity.centerY * SystemConfig.FloatIntRate;
		float rotateCenterX = (float)entity.rotateCenterX * SystemConfig.FloatIntRate;
		float rotateCenterY = (float)entity.rotateCenterY * SystemConfig.FloatIntRate;
		// foodRate is a percentage, rounded up: 10 cells at rate 25 give ceil(2.5) = 3 foods. Rate
		// 0 gives none and logs an error.
		int foodCount = Mathf.CeilToInt(entity.delList.Count * (entity.foodRate * 0.01f));
		if (foodCount == 0)
		{
			UnityEngine.Debug.LogErrorFormat("Battle.RemoveEntityBlocks:刷出狗粮数量为0，比例为{0}", new object[]
			{
				(float)entity.foodRate * 0.01f
			});
		}
		// Foods take the dropping entity's skin, or the first food skin when it reports 0.
		int skinID = Singleton<ModelManager>.Instance.GetSkinID(entity.entityId);
		if (skinID == 0)
		{
			skinID = this.m_FoodSkinStartID;
		}
		MultiSpriteFoodBatch kDynamic = Singleton<FoodBatchManager>.Instance.GetDynamicFoodBatch(skinID);
		MultiSpriteFoodBatch foodBatch = null;
		// A large drop, at least half of FoodsBatchMaxNum, gets a new static batch instead of
		// filling the current one.
		if (foodCount >= SystemConfig.FoodsBatchMaxNum * 0.5f)
		{
			foodBatch = Singleton<FoodBatchManager>.Instance.GetNewFoodBatch(skinID);
		}
		else
		{
			foodBatch = Singleton<FoodBatchManager>.Instance.GetFoodBatch(skinID);
		}
		Sprite sprite = null;
		Model model = Singleton<ModelManager>.Instance.GetModel(entity.entityId);
		if(model)
        {
			// When the entity's model exists, its sprite is used for the foods; otherwise the skin
			// ID selects the sprite.
			sprite = model.GetSprite(1);
		}
		for (int i = 0; i < entity.delList.Length; i++)
		{
			BattleMSG.GeneratedBlock generatedBlock = entity.delList[i];
			if (i < foodCount)
			{
				bool isTween = i < SystemConfig.FoodsThresholdForTween;
				// Post-increment, so this food gets the current ID and the next food gets the
				// following one.
				uint foodEntityID = entity.startEntityId++;
				// Called only for the first foodCount blocks. It always makes exactly four random
				// draws, so the random state stays in step with the server.
				Battle.FoodPositionUnit foodPositionUnit = this.GenerateCollisionFoodsPosition((float)generatedBlock.size, (float)generatedBlock.x, (float)generatedBlock.y, localRotateCenterX, localRotateCenterY, rotateCenterX, rotateCenterY, sinValue, cosValue);
				MultiSpriteFoodBatch multiSpriteFoodBatch = (!isTween) ? foodBatch : kDynamic;
				if (isTween)
				{
					Vector3 startPos = new Vector3(foodPositionUnit.startPosX, foodPositionUnit.startPosY, UnityEngine.Random.Range(0f, 0.1f));
					Vector3 toPos = new Vector3(foodPositionUnit.toPosX, foodPositionUnit.toPosY, startPos.z);
					if(sprite != null)
                    {
						multiSpriteFoodBatch.AddTweenBlock(foodEntityID, startPos, foodPositionUnit.angle, toPos, SystemConfig.FoodsTweenTime, sprite);
					}
                    else
                    {
						multiSpriteFoodBatch.AddTweenBlock(foodEntityID, startPos, foodPositionUnit.angle, toPos, SystemConfig.FoodsTweenTime, skinID);
					}
				}
				else
				{
					if(sprite != null)
                    {
						multiSpriteFoodBatch.AddBlock(foodEntityID, new Vector3(foodPositionUnit.toPosX, foodPositionUnit.toPosY, UnityEngine.Random.Range(0f, 0.1f)), foodPositionUnit.angle, sprite);
					}
                    else
                    {
						multiSpriteFoodBatch.AddBlock(foodEntityID, new Vector3(foodPositionUnit.toPosX, foodPositionUnit.toPosY, UnityEngine.Random.Range(0f, 0.1f)), foodPositionUnit.angle, skinID);
					}
				}
				Singleton<FoodBatchManager>.Instance.BindFoodBatch(foodEntityID, multiSpriteFoodBatch.ID);
			}
			// Every cell is removed, including those that produced no food.
			linkedList.AddLast(new Vector2((float)generatedBlock.x, (float)generatedBlock.y));
		}
		// The rank drops by one for each removed cell, and UpdateRankItem keeps the result at 1 or
		// more.
		Singleton<ModelManager>.Instance.AddAndDeleteBlocks(entity.entityId, null, linkedList);
		this.UpdateRankItem(entity.entityId, -linkedList.Count);
		if (this.m_IsWriteLogToFile)
		{
			string line = string.Format("结束玩家掉落:随机数种子{0} 随机次数:{1} 结束时实体id {2}", this.m_RoomData.random.Seed, this.m_RoomData.random.Count, entity.startEntityId);
			this.WriteLog(line);
		}
	}
	/// <summary>
	/// Applies one move sync. Normally the position, start velocity and target velocity at server
	/// time stime are all set. With isOnlySyncMovementVelocity, only the current velocity changes.
	/// The main player enters the fix-position state in both cases.
	/// </summary>
	private void OnMsgEntityMove(ref BattleMSG.SC_Sync_Move msg, bool isOnlySyncMovementVelocity = false)
	{
		// Debug output that compares server and client position and velocity for the main player,
		// enabled by SystemConfig.IsPrintMoveRotatePreprocessingLog.
		if (SystemConfig.IsPrintMoveRotatePreprocessingLog && msg.entityId == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
			if (mainPlayerModel != null)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(string.Format("Move____服务器值__Time:{0}, Pos:{1} 当前速度:{2}", msg.stime, new Vector3((float)msg.posX * SystemConfig.FloatIntRate, (float)msg.posY * SystemConfig.FloatIntRate), new Vector2((float)msg.velX * SystemConfig.FloatIntRate, (float)msg.velY * SystemConfig.FloatIntRate)));
				stringBuilder.AppendLine(string.Format("Move____客户端值__Time:{0}, Pos:{1} 当前速度:{2}，起始速度:{3} 目标速度:{4}", new object[]
				{
					this.GetPassMilliSecondFromBatteStart(),
					mainPlayerModel.transform.position,
					mainPlayerModel.m_MovementVelocity,
					mainPlayerModel.m_StartMoveVelocity,
					mainPlayerModel.m_TaregMoveVelocity
				}));
				Vector3 offset = new Vector3((float)msg.posX * SystemConfig.FloatIntRate, (float)msg.posY * SystemConfig.FloatIntRate) - mainPlayerModel.transform.position;
				offset.z = 0f;
				stringBuilder.AppendLine(string.Format("客户端服务器位置相差:{0}", offset.ToString("f3")));
				stringBuilder.AppendLine();
				UnityEngine.Debug.LogErrorFormat(stringBuilder.ToString(), new object[0]);
			}
		}
		if (msg.entityId == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			Singleton<ModelManager>.Instance.SetFixPositionState(msg.entityId);
		}
		// The full sync passes startVexX/Y as the start velocity and velX/Y as the target
		// velocity.
		if (!isOnlySyncMovementVelocity)
		{
			Singleton<ModelManager>.Instance.SetModelPositionMovementVelocity(msg.entityId, (float)msg.posX * SystemConfig.FloatIntRate, (float)msg.posY * SystemConfig.FloatIntRate, (float)msg.startVexX * SystemConfig.FloatIntRate, (float)msg.startVexY * SystemConfig.FloatIntRate, (float)msg.velX * SystemConfig.FloatIntRate, (float)msg.velY * SystemConfig.FloatIntRate, msg.stime, true);
		}
		else
		{
			Singleton<ModelManager>.Instance.SetModelMovementVelocity(msg.entityId, (float)msg.velX * SystemConfig.FloatIntRate, (float)msg.velY * SystemConfig.FloatIntRate);
		}
	}
	/// <summary>
	/// Runs the same mismatch check as OnMsgEntityRotate, then sets the rotation center, root and
	/// angle. Unlike that method, it passes false for the last argument of SetModelRotation and
	/// leaves the rotation speed unchanged.
	/// </summary>
	private void OnMsgEntityUpdateRotateCenter(MSG.SC_Update_Center msg)
	{
		if (msg.entityId == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			Singleton<ModelManager>.Instance.SetFixRotateState(msg.entityId);
			float modelRotationVelocity = Singleton<ModelManager>.Instance.GetModelRotationVelocity(msg.entityId);
			if (modelRotationVelocity == 0f && msg.rotate != 0 || (modelRotationVelocity != 0f && msg.rotate == 0))
			{
				UnityEngine.Debug.LogErrorFormat("Battle.OnMsgEntityUpdateRotateCenter:Server {0}, Client {1}", new object[]
				{
					(float)msg.rotate * SystemConfig.FloatIntRate,
					modelRotationVelocity
				});
			}
		}
		Singleton<ModelManager>.Instance.SetModelRotationCenter(msg.entityId, (float)msg.rotateCenterX * SystemConfig.FloatIntRate, (float)msg.rotateCenterY * SystemConfig.FloatIntRate);
		Singleton<ModelManager>.Instance.SetRotationRootPosition(msg.entityId, (float)msg.firstBlockPosX * SystemConfig.FloatIntRate, (float)msg.firstBlockPosY * SystemConfig.FloatIntRate);
		Singleton<ModelManager>.Instance.SetModelRotation(msg.entityId, (float)msg.angle * SystemConfig.FloatIntRate, msg.stime, false);
	}
	/// <summary>
	/// Rebuilds an entity's merged block layout from the server, using byte coordinates. Each entry
	/// yields size×size cell positions plus one BlockUnitInfo scaled by size and centred on those
	/// cells.
	/// </summary>
	private void OnMsgEntityBlockInfo8(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			List<Vector2> blockPositions = new List<Vector2>();
			uint entityId = bytesStream.ReadVariantUInt24();
			ushort count = bytesStream.ReadUInt16();
			LinkedList<BlockUnitInfo> blockInfos = new LinkedList<BlockUnitInfo>();
			for (int i = 0; i < count; i++)
			{
				short x = bytesStream.ReadByte();
				short y = bytesStream.ReadByte();
				short size = bytesStream.ReadByte();
				for (int j = 0; j < size; j++)
				{
					for (int k = 0; k < size; k++)
					{
						blockPositions.Add(new Vector2(x + j, y + k));
					}
				}
				BlockUnitInfo blockUnitInfo = new BlockUnitInfo();
				blockUnitInfo.position = new Vector3(x, y);
				blockUnitInfo.scale = new Vector3(size, size, 1f);
				// Shifts the block to the middle of its cells: size 3 at (2,5) gives scale (3,3,1)
				// and position (3,6,0), the centre of cells 2..4 by 5..7. Size 1 stays unshifted.
				blockUnitInfo.position += (blockUnitInfo.scale - Vector3.one) * 0.5f;
				blockInfos.AddLast(blockUnitInfo);
			}
			Singleton<ModelManager>.Instance.CombineBlockByServer(entityId, blockPositions, blockInfos);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Same as OnMsgEntityBlockInfo8 but with signed 16-bit coordinates, for positions outside the
	/// byte range.
	/// </summary>
	private void OnMsgEntityBlockInfo16(byte[] data)
	{
		BytesStream bytesStream = new BytesStream(data);
		try
		{
			List<Vector2> blockPositions = new List<Vector2>();
			uint entityId = bytesStream.ReadVariantUInt24();
			ushort count = bytesStream.ReadUInt16();
			LinkedList<BlockUnitInfo> blockInfos = new LinkedList<BlockUnitInfo>();
			for (int i = 0; i < count; i++)
			{
				short x = bytesStream.ReadInt16();
				short y = bytesStream.ReadInt16();
				short size = bytesStream.ReadByte();
				for (int j = 0; j < size; j++)
				{
					for (int k = 0; k < size; k++)
					{
						blockPositions.Add(new Vector2(x + j, y + k));
					}
				}
				BlockUnitInfo blockUnitInfo = new BlockUnitInfo();
				blockUnitInfo.position = new Vector3(x, y);
				blockUnitInfo.scale = new Vector3(size, size, 1f);
				blockUnitInfo.position += (blockUnitInfo.scale - Vector3.one) * 0.5f;
				blockInfos.AddLast(blockUnitInfo);
			}
			Singleton<ModelManager>.Instance.CombineBlockByServer(entityId, blockPositions, blockInfos);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Attaches the scene camera to the main player, sets the starting camera size, applies the
	/// size for the current body radius and starts the teammate guide. Without a model, the camera
	/// is detached instead.
	/// </summary>
	private void InitMainPlayerLogic()
	{
		Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
		if (mainPlayerModel != null)
		{
			SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraParent(mainPlayerModel.transform, true);
			if (SystemConfig.IsRenameGameObject)
			{
				mainPlayerModel.transform.name = string.Format("MainPlayer_{0}", Singleton<ModelManager>.Instance.MainPlayerEntityID);
			}
		}
		else
		{
			SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraParent(null, true);
		}
		float sceneCameraOrthographicStartSize = Singleton<LuaBridge>.Instance.GetSceneCameraOrthographicStartSize();
		SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraOrthographicSize(SystemConfig.SceneCameraOrthographicTweenDuration, sceneCameraOrthographicStartSize);
		// Not forced, so it only changes the size when the radius differs from the last one
		// recorded.
		this.UpdateMainPlayerCameraOrthographicSize(false, 0f);
		this.StartPlayerPositionGuide();
	}
	/// <summary>
	/// Detaches the camera, sets the main player ID to 0 so IsMainPlayerExist returns false, and
	/// stops the teammate guide.
	/// </summary>
	private void ClearMainPlayerLogic()
	{
		SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraParent(null, false);
		Singleton<ModelManager>.Instance.MainPlayerEntityID = 0u;
		this.StopPlayerPositionGuide();
	}
	/// <summary>
	/// Rank from the last sort, or 0 when the main player has no row. In team battles,
	/// UpdateRankListUI overwrites this rank with the team's rank.
	/// </summary>
	public int GetMainPlayerRank()
	{
		if (this.m_DictRankItem.ContainsKey(Singleton<ModelManager>.Instance.MainPlayerEntityID))
		{
			return this.m_DictRankItem[Singleton<ModelManager>.Instance.MainPlayerEntityID].rank;
		}
		return 0;
	}
	public int GetMainPlayerBlockNum()
	{
		if (this.m_DictRankItem.ContainsKey(Singleton<ModelManager>.Instance.MainPlayerEntityID))
		{
			return this.m_DictRankItem[Singleton<ModelManager>.Instance.MainPlayerEntityID].blockNum;
		}
		return 0;
	}
	public uint GetMainPlayerEntityID()
	{
		return Singleton<ModelManager>.Instance.MainPlayerEntityID;
	}
	/// <summary>
	/// Sets camera size to the Lua-computed size for the main player's radius, multiplied by
	/// m_fViewAreaRate. With bScaleWithRate it always applies. Otherwise it applies only when the
	/// radius changed since the last call, so the once-a-second rank refresh does not re-tween an
	/// unchanged camera.
	/// </summary>
	private void UpdateMainPlayerCameraOrthographicSize(bool bScaleWithRate, float fRate)
	{
		Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
		if (mainPlayerModel != null)
		{
			float radiusFromRotationCenterToBorder = mainPlayerModel.GetRadiusFromRotationCenterToBorder();
			// The radius used for this size is stored, so the next unforced call compares against
			// it.
			if (bScaleWithRate)
			{
				float size = Singleton<LuaBridge>.Instance.GetSceneCameraOrthographicSizeByRadius(radiusFromRotationCenterToBorder);
				size *= this.m_fViewAreaRate;
				SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraOrthographicSize(SystemConfig.SceneCameraOrthographicTweenDuration, size);
				this.m_MainPlayerViewRadius = radiusFromRotationCenterToBorder;
			}
			else if (radiusFromRotationCenterToBorder != this.m_MainPlayerViewRadius)
			{
				float size = Singleton<LuaBridge>.Instance.GetSceneCameraOrthographicSizeByRadius(radiusFromRotationCenterToBorder);
				size *= this.m_fViewAreaRate;
				SingletonMonoBehaviour<CameraManager>.Instance.SetSceneCameraOrthographicSize(SystemConfig.SceneCameraOrthographicTweenDuration, size);
				this.m_MainPlayerViewRadius = radiusFromRotationCenterToBorder;
			}
		}
	}
	public Vector2 GetMainPlayerPosition()
	{
		return this.GetPlayerPosition(Singleton<ModelManager>.Instance.MainPlayerEntityID);
	}
	/// <summary>
	/// World position of any entity's model, or zero when it has no model.
	/// </summary>
	public Vector2 GetPlayerPosition(uint entityID)
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(entityID);
		if (model != null)
		{
			return (Vector2)model.transform.position;
		}
		return Vector2.zero;
	}
	public Vector2 GetMainPlayerVelocity()
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (model != null)
		{
			return model.m_MovementVelocity;
		}
		return Vector2.zero;
	}
	/// <summary>
	/// While the model is turning, returns the velocity at the start of the turn; otherwise returns
	/// the current velocity.
	/// </summary>
	public Vector2 GetMainPlayerStartVelocity()
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (model != null)
		{
			if (model.m_IsTurning)
			{
				return model.m_StartMoveVelocity;
			}
			return model.m_MovementVelocity;
		}
		return Vector2.zero;
	}
	public Vector2 GetMainPlayerTargetVelocity()
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (model != null)
		{
			return model.m_TaregMoveVelocity;
		}
		return Vector2.zero;
	}
	public float GetMainPlayerRotateVelocity()
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (model != null)
		{
			return model.m_RotationVelocity;
		}
		return 0f;
	}
	public float GetMainPlayerAngle()
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (model != null)
		{
			return model.Angle;
		}
		return 0f;
	}
	public float GetMainPlayerBaseMoveSpeed()
	{
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.GetModelUnit(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (modelUnit != null)
		{
			return modelUnit.m_BaseMoveSpeed;
		}
		return 0f;
	}
	public bool IsMainPlayerExist()
	{
		return Singleton<ModelManager>.Instance.MainPlayerEntityID != 0u;
	}
	/// <summary>
	/// True while the model is correcting position or rotation from the server, and also when there
	/// is no main player model.
	/// </summary>
	public bool IsMainPlayerFixPosition()
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (model != null)
		{
			return model.m_IsFixingPosition || model.m_IsFixingRotate;
		}
		return true;
	}
	public Vector2 GetMainPlayerRotationRootPosition()
	{
		return Singleton<ModelManager>.Instance.GetModelRotation(Singleton<ModelManager>.Instance.MainPlayerEntityID);
	}
	public void MainPlayerLocalMoveReq(float dirX, float dirY)
	{
		Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
		if (mainPlayerModel)
		{
			mainPlayerModel.LocalMoveReq(dirX, dirY);
		}
	}
	public void MainPlayerLocalRotateReq(float dir)
	{
		Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
		if (mainPlayerModel)
		{
			mainPlayerModel.LocalRotateReq(dir);
		}
	}
	/// <summary>
	/// Adds or overwrites the cached name and skin, so a repeated snapshot updates the existing
	/// entry.
	/// </summary>
	private void CacheEntityInfo(uint entityID, string entityName, int skinID)
	{
		if (!this.m_DictEntityNameSkinID.ContainsKey(entityID))
		{
			this.m_DictEntityNameSkinID.Add(entityID, new EntityNameSkinID());
		}
		this.m_DictEntityNameSkinID[entityID].name = entityName;
		this.m_DictEntityNameSkinID[entityID].skinID = skinID;
	}
	public string GetEntityName(uint entityID)
	{
		if (this.m_DictEntityNameSkinID.ContainsKey(entityID))
		{
			return this.m_DictEntityNameSkinID[entityID].name;
		}
		return string.Empty;
	}
	/// <summary>
	/// True when the main player's skill ID matches the skill whose recharge config
	/// LeftTimeLoopIceBlock loads.
	/// </summary>
	public bool IsIceSkill()
	{
		var kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
		if (kUnit.m_SkillID == 1008)
		{
			return true;
		}
		return false;
	}
	public int GetIceBulletCount()
	{
		return this.m_iNowIceBulletCount;
	}
	public int GetEntitySkinID(uint entityID)
	{
		if (this.m_DictEntityNameSkinID.ContainsKey(entityID))
		{
			return this.m_DictEntityNameSkinID[entityID].skinID;
		}
		return 0;
	}
	public int GetMainPlayerSkinID()
	{
		return this.GetEntitySkinID(Singleton<ModelManager>.Instance.MainPlayerEntityID);
	}

	/// <summary>
	/// Team battles include the practice team mode; IsShowMiniMap applies the same test.
	/// </summary>
	public bool IsTeamBattle()
	{
		return this.m_BattleType == BattleType.TeamBattle || this.m_BattleType == BattleType.Practice_TeamBattle;
	}
	/// <summary>
	/// Rank and block total of the main player's team row. Each call runs a fresh team sort.
	/// </summary>
	public int GetMainPlayerTeamRank()
	{
		Battle.RankItem mainPlayerTeamRankItem = this.GetMainPlayerTeamRankItem();
		if (mainPlayerTeamRankItem != null)
		{
			return mainPlayerTeamRankItem.rank;
		}
		return 0;
	}
	public int GetMainPlayerTeamBlockNum()
	{
		Battle.RankItem mainPlayerTeamRankItem = this.GetMainPlayerTeamRankItem();
		if (mainPlayerTeamRankItem != null)
		{
			return mainPlayerTeamRankItem.blockNum;
		}
		return 0;
	}
	public string GetMainPlayerTeamName()
	{
		Battle.RankItem rankItem = this.GetRankItem(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (rankItem != null)
		{
			return rankItem.teamName;
		}
		return string.Empty;
	}
	public uint GetMainPlayerTeamID()
	{
		Battle.RankItem rankItem = this.GetRankItem(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (rankItem != null)
		{
			return rankItem.teamID;
		}
		return 0u;
	}
	public string GetPlayerTeamName(uint entityID)
	{
		Battle.RankItem rankItem = this.GetRankItem(entityID);
		if (rankItem != null)
		{
			return rankItem.teamName;
		}
		return null;
	}
	/// <summary>
	/// False when either entity has no rank row, so an entity without a row never counts as a
	/// teammate.
	/// </summary>
	public bool IsSameTeamWithMainPlayer(uint entityID)
	{
		Battle.RankItem mainPlayerItem = this.GetRankItem(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		Battle.RankItem otherItem = this.GetRankItem(entityID);
		return mainPlayerItem != null && otherItem != null && mainPlayerItem.teamID == otherItem.teamID;
	}
	/// <summary>
	/// Entity IDs that share the main player's team, including the main player; empty when the main
	/// player has no row.
	/// </summary>
	public List<uint> GetMainPlayerTeam()
	{
		List<uint> list = new List<uint>();
		Battle.RankItem rankItem = this.GetRankItem(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (rankItem != null)
		{
			Dictionary<uint, Battle.RankItem>.Enumerator enumerator = this.m_DictRankItem.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Battle.RankItem value = enumerator.Current.Value;
				if (value.teamID == rankItem.teamID)
				{
					list.Add(value.entityID);
				}
			}
		}
		return list;
	}
	/// <summary>
	/// Team battles only. The loop runs every frame until StopPlayerPositionGuide.
	/// </summary>
	private void StartPlayerPositionGuide()
	{
		if (!this.IsTeamBattle())
		{
			return;
		}
		this.m_CoroutinePlayerPositionGuide = this.PlayerPositionGuideLoop();
		ScriptThread.Start(this.m_CoroutinePlayerPositionGuide);
	}
	private void StopPlayerPositionGuide()
	{
		if (!this.IsTeamBattle())
		{
			return;
		}
		if (this.m_CoroutinePlayerPositionGuide != null)
		{
			ScriptThread.Stop(this.m_CoroutinePlayerPositionGuide);
			this.m_CoroutinePlayerPositionGuide = null;
		}
	}
	/// <summary>
	/// Each frame, goes through every ranked entity on the main player's team that has a loaded
	/// model. If its block bounds overlap the camera view, its guide is hidden. Otherwise the guide
	/// is placed at the point MathTools.CalcScreenIntersectionWithOrthCamera computes from its
	/// position, the camera position and the view rect.
	/// </summary>
	private System.Collections.IEnumerator PlayerPositionGuideLoop()
	{
		while (true)
		{
			Model mainPlayer = Singleton<ModelManager>.Instance.GetMainPlayerModel();
			if (mainPlayer != null)
			{
				Vector3 cameraPosition = SingletonMonoBehaviour<CameraManager>.Instance.GetSceneCameraPosition();
				Rect cameraRect = SingletonMonoBehaviour<CameraManager>.Instance.GetSceneCameraViewRect();
				Dictionary<uint, Battle.RankItem>.Enumerator enumerator = this.m_DictRankItem.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Battle.RankItem value = enumerator.Current.Value;
					if (value.teamID == mainPlayer.m_TeamID)
					{
						Model model = Singleton<ModelManager>.Instance.GetModel(value.entityID);
						if (model != null)
						{
							// Overlaps with true allows rects with negative width or height to
							// still compare correctly.
							bool inView = cameraRect.Overlaps(model.BlockBorderRectInGlobalWorld, true);
							if (inView)
							{
								model.HidePosGuide();
							}
							else
							{
								Vector3 screenPos = MathTools.CalcScreenIntersectionWithOrthCamera(model.transform.position, cameraPosition, cameraRect, 0.05f);
								model.ShowPosGuide(screenPos, Model.PosGuideType.TeamBattle_Teammate);
							}
						}
					}
				}
			}
			yield return null;
		}
	}
	/// <summary>
	/// Team-battle version of the top-two markers, which only updates the minimap and shows no
	/// in-world guides. If top 1 is below the threshold, both markers hide. Otherwise each of the
	/// top two is marked unless it is the main player. A list with fewer than two entries leaves
	/// the markers as they were.
	/// </summary>
	private void TeamBattleTop1Top2PositionGuideLoop(List<Battle.RankItem> list)
	{
		if (list.Count < 2)
		{
			return;
		}
		Battle.RankItem top1Item = list[0];
		Battle.RankItem top2Item = list[1];
		if (top1Item.blockNum < SystemConfig.Top1Top2PositionGuideThreshold)
		{
			this.ShowHideMiniMapTop1Pos(false, 0u);
			this.ShowHideMiniMapTop2Pos(false, 0u);
			return;
		}
		if (top1Item.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			this.ShowHideMiniMapTop1Pos(false, top1Item.entityID);
			this.ShowHideMiniMapTop2Pos(true, top2Item.entityID);
		}
		else if (top2Item.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			this.ShowHideMiniMapTop1Pos(true, top1Item.entityID);
			this.ShowHideMiniMapTop2Pos(false, top2Item.entityID);
		}
		else
		{
			this.ShowHideMiniMapTop1Pos(true, top1Item.entityID);
			this.ShowHideMiniMapTop2Pos(true, top2Item.entityID);
		}
	}
	/// <summary>
	/// Single-battle guides toward the two biggest players. If top 1 has fewer blocks than
	/// Top1Top2PositionGuideThreshold, nothing shows. Otherwise a main player in first place sees a
	/// guide toward top 2 when top 2 also meets the threshold, and everyone else sees a guide
	/// toward top 1. The minimap marks whichever of the two is not the main player.
	/// </summary>
	private void Top1Top2PositionGuideLoop(List<Battle.RankItem> list)
	{
		if (list.Count < 2)
		{
			return;
		}
		Battle.RankItem top1Item = list[0];
		Battle.RankItem top2Item = list[1];
		// Guides from the previous pass are hidden first, so an entity that dropped out of the top
		// two loses its guide.
		Singleton<ModelManager>.Instance.HidePosGuide(this.m_LastTop1EntityID);
		Singleton<ModelManager>.Instance.HidePosGuide(this.m_LastTop2EntityID);
		this.m_LastTop1EntityID = 0u;
		this.m_LastTop2EntityID = 0u;
		if (top1Item.blockNum < SystemConfig.Top1Top2PositionGuideThreshold)
		{
			Singleton<ModelManager>.Instance.HidePosGuide(top1Item.entityID);
			Singleton<ModelManager>.Instance.HidePosGuide(top2Item.entityID);
			this.ShowHideMiniMapTop1Pos(false, 0u);
			this.ShowHideMiniMapTop2Pos(false, 0u);
			return;
		}
		Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
		// With no main player model, the method returns before recording the new top two, so the
		// last IDs stay 0.
		if (mainPlayerModel == null)
		{
			return;
		}
		Vector3 cameraPosition = SingletonMonoBehaviour<CameraManager>.Instance.GetSceneCameraPosition();
		Rect cameraRect = SingletonMonoBehaviour<CameraManager>.Instance.GetSceneCameraViewRect();
		Model top1Model = Singleton<ModelManager>.Instance.GetModel(top1Item.entityID);
		Model top2Model = Singleton<ModelManager>.Instance.GetModel(top2Item.entityID);
		// The main player in first place gets no guide to itself.
		if (top1Item.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			if (top2Item.blockNum >= SystemConfig.Top1Top2PositionGuideThreshold)
			{
				Singleton<ModelManager>.Instance.HidePosGuide(top1Item.entityID);
				// A runner-up with no model loaded here has no guide to show.
				bool hideGuide = top2Model == null || cameraRect.Overlaps(top2Model.BlockBorderRectInGlobalWorld, true);
				if (hideGuide)
				{
					Singleton<ModelManager>.Instance.HidePosGuide(top2Item.entityID);
				}
				else
				{
					Vector3 screenPos = MathTools.CalcScreenIntersectionWithOrthCamera(top2Model.transform.position, cameraPosition, cameraRect, 0.05f);
					top2Model.ShowPosGuide(screenPos, Model.PosGuideType.SingleBattle_Top2);
				}
			}
			else
			{
				Singleton<ModelManager>.Instance.HidePosGuide(top1Item.entityID);
				Singleton<ModelManager>.Instance.HidePosGuide(top2Item.entityID);
			}
		}
		else
		{
			bool hideGuide = top1Model == null || cameraRect.Overlaps(top1Model.BlockBorderRectInGlobalWorld, true);
			if (hideGuide)
			{
				Singleton<ModelManager>.Instance.HidePosGuide(top1Item.entityID);
			}
			else
			{
				Vector3 screenPos = MathTools.CalcScreenIntersectionWithOrthCamera(top1Model.transform.position, cameraPosition, cameraRect, 0.05f);
				top1Model.ShowPosGuide(screenPos, Model.PosGuideType.SingleBattle_Top1);
			}
		}
		// Recorded so the next pass hides these guides first.
		this.m_LastTop1EntityID = top1Item.entityID;
		this.m_LastTop2EntityID = top2Item.entityID;
		if (top1Item.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			this.ShowHideMiniMapTop1Pos(false, top1Item.entityID);
			this.ShowHideMiniMapTop2Pos(true, top2Item.entityID);
		}
		else if (top2Item.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
		{
			this.ShowHideMiniMapTop1Pos(true, top1Item.entityID);
			this.ShowHideMiniMapTop2Pos(false, top2Item.entityID);
		}
		else
		{
			this.ShowHideMiniMapTop1Pos(true, top1Item.entityID);
			this.ShowHideMiniMapTop2Pos(true, top2Item.entityID);
		}
	}
	/// <summary>
	/// False when the entity has no model.
	/// </summary>
	private bool IsPlayerInRect(uint entityID, Rect cameraRect)
	{
		Model model = Singleton<ModelManager>.Instance.GetModel(entityID);
		if (model != null)
		{
			return cameraRect.Overlaps(model.BlockBorderRectInGlobalWorld, true);
		}
		return false;
	}
	public bool IsShowMiniMap()
	{
		return this.m_BattleType == BattleType.Practice_TeamBattle || this.m_BattleType == BattleType.TeamBattle;
	}
	/// <summary>
	/// Shows the minimap and starts its loop only in team battles; in other modes the minimap is
	/// hidden and no loop starts.
	/// </summary>
	private void StartMiniMapLoop()
	{
		if (this.IsShowMiniMap())
		{
			if (UIBattleManager.Instance != null)
			{
				UIBattleManager.Instance.ShowMiniMap();
			}
		}
		else
		{
			if (UIBattleManager.Instance != null)
			{
				UIBattleManager.Instance.HideMiniMap();
			}
			return;
		}
		// A loop that is already running is not started a second time.
		if (this.m_CoroutineMiniMapLoop != null)
		{
			return;
		}
		this.m_CoroutineMiniMapLoop = this.MiniMapLoop();
		ScriptThread.Start(this.m_CoroutineMiniMapLoop);
	}
	/// <summary>
	/// Resets the teammate count, so the next loop starts with no slots to hide.
	/// </summary>
	private void StopMiniMapLoop()
	{
		if (this.m_CoroutineMiniMapLoop != null)
		{
			ScriptThread.Stop(this.m_CoroutineMiniMapLoop);
			this.m_CoroutineMiniMapLoop = null;
		}
		this.m_TeammateCount = 0;
	}
	/// <summary>
	/// Every half second, places the main player, teammates and steel gears on the minimap in
	/// coordinates normalized by map size: (50,25) on a 100×100 map becomes (0.5,0.25). Teammates
	/// and gears fill slots from 0 upward.
	/// </summary>
	private System.Collections.IEnumerator MiniMapLoop()
	{
		while (true)
		{
			if (UIBattleManager.Instance != null)
			{
				int teammateCount = 0;
				List<uint> list = this.GetMainPlayerTeam();
				for (int i = 0; i < list.Count; i++)
				{
					uint entityID = list[i];
					Vector2 playerPosition = this.GetPlayerPosition(entityID);
					playerPosition.x /= (float)this.m_RoomData.mapWidth;
					playerPosition.y /= (float)this.m_RoomData.mapHeight;
					if (Singleton<ModelManager>.Instance.MainPlayerEntityID == entityID)
					{
						UIBattleManager.Instance.SetMiniMapMainPlayerPos(playerPosition.x, playerPosition.y);
					}
					else
					{
						UIBattleManager.Instance.SetMiniMapTeammatePos(teammateCount++, playerPosition.x, playerPosition.y);
					}
				}
				// Slots used last time but not now are hidden, so going from 3 teammates to 1
				// hides slots 1 and 2. Steel-gear slots are handled the same way below.
				if (this.m_TeammateCount > teammateCount)
				{
					for (int j = teammateCount; j < this.m_TeammateCount; j++)
					{
						UIBattleManager.Instance.HideMiniMapTeammatePos(j);
					}
				}
				this.m_TeammateCount = teammateCount;
				int steelGearCount = 0;
				List<Model> steelGearList = Singleton<ModelManager>.Instance.GetSteelGearList();
				for (int k = 0; k < steelGearList.Count; k++)
				{
					Model model = steelGearList[k];
					Vector2 mapPosition = model.transform.position;
					mapPosition.x /= (float)this.m_RoomData.mapWidth;
					mapPosition.y /= (float)this.m_RoomData.mapHeight;
					UIBattleManager.Instance.SetMiniMapSteelGearPos(steelGearCount++, mapPosition.x, mapPosition.y);
				}
				if (this.m_SteelGearCount > steelGearCount)
				{
					for (int l = steelGearCount; l < this.m_SteelGearCount; l++)
					{
						UIBattleManager.Instance.HideMiniMapSteelGearPos(l);
					}
				}
				this.m_SteelGearCount = steelGearCount;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	/// <summary>
	/// Normalizes the entity's position by map size. When hiding, entityID is not used.
	/// </summary>
	private void ShowHideMiniMapTop1Pos(bool isShow, uint entityID)
	{
		if (UIBattleManager.Instance != null)
		{
			if (isShow)
			{
				Vector2 playerPosition = this.GetPlayerPosition(entityID);
				playerPosition.x /= (float)this.m_RoomData.mapWidth;
				playerPosition.y /= (float)this.m_RoomData.mapHeight;
				UIBattleManager.Instance.SetMiniMapTop1Pos(playerPosition.x, playerPosition.y);
			}
			else
			{
				UIBattleManager.Instance.HideMiniMapTop1Pos();
			}
		}
	}
	private void ShowHideMiniMapTop2Pos(bool isShow, uint entityID)
	{
		if (UIBattleManager.Instance != null)
		{
			if (isShow)
			{
				Vector2 playerPosition = this.GetPlayerPosition(entityID);
				playerPosition.x /= (float)this.m_RoomData.mapWidth;
				playerPosition.y /= (float)this.m_RoomData.mapHeight;
				UIBattleManager.Instance.SetMiniMapTop2Pos(playerPosition.x, playerPosition.y);
			}
			else
			{
				UIBattleManager.Instance.HideMiniMapTop2Pos();
			}
		}
	}

	/// <summary>
	/// Shows a team notice at a map point. Gather, Danger and Attack each select a sound and a text
	/// ID; any other type leaves both at 0. The text is TeamNotifyTextFormat filled with the main
	/// player's team name, the sender's cached name and the localized text, in that order.
	/// </summary>
	private void OnMsgBattleInfoNotify(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Battle_Info_Notify msg = Serializer.Deserialize<MSG.SC_Battle_Info_Notify>(memoryStream);
		MSG.Battle_Info_Notify content = msg.content;
		BattleInfoNotifyType type = (BattleInfoNotifyType)content.type;
		float posX = content.posX * SystemConfig.FloatIntRate;
		float posY = content.posY * SystemConfig.FloatIntRate;
		// Normalized to the minimap's 0..1 range, the same way MiniMapLoop normalizes positions.
		float x = posX / this.m_RoomData.mapWidth;
		float y = posY / this.m_RoomData.mapHeight;
		int soundID = 0;
		int textID = 0;
		switch (type)
		{
		case BattleInfoNotifyType.Gather:
			soundID = SystemConfig.TeamNotifySoundGather;
			textID = SystemConfig.TextIDTeamNotifyGather;
			break;
		case BattleInfoNotifyType.Danger:
			soundID = SystemConfig.TeamNotifySoundRetreat;
			textID = SystemConfig.TextIDTeamNotifyDanger;
			break;
		case BattleInfoNotifyType.Attack:
			soundID = SystemConfig.TeamNotifySoundAttack;
			textID = SystemConfig.TextIDTeamNotifyAttack;
			break;
		}
		Singleton<LuaBridge>.Instance.PlaySceneSound(soundID);
		string mainPlayerTeamName = this.GetMainPlayerTeamName();
		string entityName = this.GetEntityName(content.entityID);
		string languageText = Singleton<LuaBridge>.Instance.GetLanguageText(textID);
		string text = string.Format(SystemConfig.TeamNotifyTextFormat, mainPlayerTeamName, entityName, languageText);
		if (UIBattleManager.Instance != null)
		{
			UIBattleManager.Instance.ShowBattleInfoNotify(x, y, type, text);
		}
	}
	/// <summary>
	/// A duplicate entity ID is logged and the existing row is kept. A new row marks the list dirty
	/// and sets name label visibility from its starting block count.
	/// </summary>
	private void AddRankItem(uint entityID, Battle.RankItem item)
	{
		if (this.m_DictRankItem.ContainsKey(entityID))
		{
			UnityEngine.Debug.LogError(string.Format("Battle.AddRankItem:EntityID {0} 重复", entityID));
			return;
		}
		this.m_DictRankItem.Add(entityID, item);
		this.m_IsRankListDirty = true;
		this.ShowOrHideName(entityID, item.blockNum);
	}
	private void RemoveRankItem(uint entityID)
	{
		if (this.m_DictRankItem.ContainsKey(entityID))
		{
			this.m_DictRankItem.Remove(entityID);
			this.m_IsRankListDirty = true;
		}
	}
	private Battle.RankItem GetRankItem(uint entityID)
	{
		if (this.m_DictRankItem.ContainsKey(entityID))
		{
			return this.m_DictRankItem[entityID];
		}
		return null;
	}
	/// <summary>
	/// Adds changeNum to an existing row and clamps the result at 1: 3 blocks minus 5 gives -2,
	/// which is stored as 1. Unknown IDs are ignored. The name label is then shown or hidden for
	/// the new count.
	/// </summary>
	private void UpdateRankItem(uint entityID, int changeNum)
	{
		if (this.m_DictRankItem.ContainsKey(entityID))
		{
			this.m_DictRankItem[entityID].blockNum += changeNum;
			if (this.m_DictRankItem[entityID].blockNum <= 0)
			{
				this.m_DictRankItem[entityID].blockNum = 1;
			}
			this.m_IsRankListDirty = true;
			this.ShowOrHideName(entityID, this.m_DictRankItem[entityID].blockNum);
		}
	}
	private void StartUpdateRankListLoop()
	{
		this.m_CoroutineUpdateRankList = this.UpdateRankListLoop();
		ScriptThread.Start(this.m_CoroutineUpdateRankList);
	}
	private void StopUpdateRankListLoop()
	{
		if (this.m_CoroutineUpdateRankList != null)
		{
			ScriptThread.Stop(this.m_CoroutineUpdateRankList);
			this.m_CoroutineUpdateRankList = null;
		}
	}
	/// <summary>
	/// Runs once a second whether or not anything changed; UpdateRankListImp checks the dirty flag.
	/// </summary>
	private System.Collections.IEnumerator UpdateRankListLoop()
	{
		while (true)
		{
			this.UpdateRankListImp();
			yield return new WaitForSeconds(1f);
		}
	}
	/// <summary>
	/// When the list is dirty, sorts it, sends it to the UI, updates the guides and refreshes the
	/// camera size, then fires m_ActionRankListUpdateNotify. Exceptions are caught and logged here,
	/// so the calling loop keeps running.
	/// </summary>
	private void UpdateRankListImp()
	{
		try
		{
			if (this.m_IsRankListDirty)
			{
				// Team battles show team rows in the list but drive the top-two markers from
				// individual player rows.
				if (this.IsTeamBattle())
				{
					List<Battle.RankItem> teamBattleSortedRankList = this.GetTeamBattleSortedRankList();
					List<Battle.RankItem> singleBattleSortedRankList = this.GetSingleBattleSortedRankList();
					this.UpdateRankListUI(teamBattleSortedRankList);
					this.TeamBattleTop1Top2PositionGuideLoop(singleBattleSortedRankList);
				}
				else
				{
					List<Battle.RankItem> singleBattleSortedRankList = this.GetSingleBattleSortedRankList();
					this.UpdateRankListUI(singleBattleSortedRankList);
					this.Top1Top2PositionGuideLoop(singleBattleSortedRankList);
				}
				// Camera size follows body size, so it is rechecked whenever block counts change.
				this.UpdateMainPlayerCameraOrthographicSize(false, 0f);
				if (this.m_ActionRankListUpdateNotify != null)
				{
					this.m_ActionRankListUpdateNotify();
				}
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
    /// <summary>
    /// Copies every row, sorts by blockNum in descending order, and writes ranks 1..n onto the
    /// shared RankItem objects. List.Sort is not stable, so counts 25, 40, 25 give rank 1 to the 40
    /// and ranks 2 and 3 to the two 25s in either order.
    /// </summary>
    private List<Battle.RankItem> GetSingleBattleSortedRankList()
	{
		Comparison<Battle.RankItem> sort = delegate (Battle.RankItem x, Battle.RankItem y)
		{
			if (x.blockNum > y.blockNum)
			{
				return -1;
			}
			if (x.blockNum == y.blockNum)
			{
				return 0;
			}
			return 1;
		};
		List<Battle.RankItem> list = new List<Battle.RankItem>(this.m_DictRankItem.Values);
		list.Sort(sort);
		for (int i = 0; i < list.Count; i++)
		{
			list[i].rank = i + 1;
		}
		return list;
	}
    /// <summary>
    /// Folds player rows into one new row per teamID, summing blocks and counting members: members
    /// with 40 and 25 blocks give a team row of 65 with count 2. Team rows have entityID 0 and are
    /// rebuilt on each call, so their ranks exist only in the returned list.
    /// </summary>
    private List<Battle.RankItem> GetTeamBattleSortedRankList()
	{
		Dictionary<uint, Battle.RankItem> teamItems = new Dictionary<uint, Battle.RankItem>();
		Dictionary<uint, Battle.RankItem>.Enumerator enumerator = this.m_DictRankItem.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Battle.RankItem value = enumerator.Current.Value;
			if (!teamItems.ContainsKey(value.teamID))
			{
				teamItems.Add(value.teamID, new Battle.RankItem(0u, value.teamName, value.blockNum, value.teamID, value.teamName, 1));
			}
			else
			{
				teamItems[value.teamID].blockNum += value.blockNum;
				teamItems[value.teamID].teamMemberCount++;
			}
		}
		Comparison<Battle.RankItem> sort = delegate (Battle.RankItem x, Battle.RankItem y)
		{
			if (x.blockNum > y.blockNum)
			{
				return -1;
			}
			if (x.blockNum == y.blockNum)
			{
				return 0;
			}
			return 1;
		};
		List<Battle.RankItem> list = new List<Battle.RankItem>(teamItems.Values);
		list.Sort(sort);
		for (int i = 0; i < list.Count; i++)
		{
			Battle.RankItem rankItem = list[i];
			rankItem.rank = i + 1;
			// Display name built from TeamBattleRankListItemNameFormat with the team name and
			// member count.
			rankItem.name = string.Format(SystemConfig.TeamBattleRankListItemNameFormat, rankItem.teamName, rankItem.teamMemberCount);
		}
		return list;
	}
	/// <summary>
	/// Finds the main player's team by the model's m_TeamID rather than by the rank row's teamID.
	/// Returns null without a main player model.
	/// </summary>
	private Battle.RankItem GetMainPlayerTeamRankItem()
	{
		Model mainPlayerModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
		if (mainPlayerModel == null)
		{
			return null;
		}
		List<Battle.RankItem> teamBattleSortedRankList = this.GetTeamBattleSortedRankList();
		for (int i = 0; i < teamBattleSortedRankList.Count; i++)
		{
			Battle.RankItem rankItem = teamBattleSortedRankList[i];
			if (rankItem.teamID == mainPlayerModel.m_TeamID)
			{
				return rankItem;
			}
		}
		return null;
	}
	/// <summary>
	/// Toggles collapse and refreshes immediately instead of waiting for the loop.
	/// </summary>
	public void CollapseRankList()
	{
		this.m_RankCollapse = !this.m_RankCollapse;
		this.m_IsRankListDirty = true;
		this.UpdateRankListImp();
	}
	/// <summary>
	/// Sends the list, the main player's row and the MVP to the battle UI, then rechecks the skill
	/// and accelerate buttons.
	/// </summary>
	private void UpdateRankListUI(List<Battle.RankItem> list)
	{
		if (UIBattleManager.Instance != null)
		{
			Battle.RankItem mainPlayerItem = null;
			this.m_DictRankItem.TryGetValue(Singleton<ModelManager>.Instance.MainPlayerEntityID, out mainPlayerItem);
			if (this.IsTeamBattle() && mainPlayerItem != null)
			{
				Battle.RankItem teamItem = null;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].teamID == mainPlayerItem.teamID)
					{
						teamItem = list[i];
						break;
					}
				}
				if (teamItem != null)
				{
					// Overwrites the main player's own row, so GetMainPlayerRank reports the
					// team's standing in team battles.
					mainPlayerItem.rank = teamItem.rank;
				}
				else
				{
					UnityEngine.Debug.LogError("Battle.UpdateRankListUI: mainPlayerItem is null");
				}
			}
			// The MVP is only passed while its model unit exists; otherwise 0 is sent.
			if (Singleton<ModelManager>.Instance.IsModelUnitExsit(this.m_MVPEntityID))
			{
				UIBattleManager.Instance.UpdateRankList((!this.m_RankCollapse) ? list : this.m_EmptyRankList, mainPlayerItem, this.m_MVPEntityID);
			}
			else
			{
				UIBattleManager.Instance.UpdateRankList((!this.m_RankCollapse) ? list : this.m_EmptyRankList, mainPlayerItem, 0u);
			}
			this.UpdateSkillBtnState();
		}
	}
	public void ClearRankList()
	{
		if (UIBattleManager.Instance != null)
		{
			UIBattleManager.Instance.ClearRankList();
		}
	}
	/// <summary>
	/// The buttons are usable only with at least m_AccelerateBlockNumThreshold blocks and no spawn
	/// protection; with a threshold of 30, 29 blocks disables them. Without a main player unit,
	/// both buttons are disabled.
	/// </summary>
	private void UpdateSkillBtnState()
	{
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
		if (modelUnit != null)
		{
			bool canUse = false;
			Model.FlagBornProtect protectState = (Model.FlagBornProtect)modelUnit.m_ProtectState;
			if (modelUnit.BlockNum >= this.m_AccelerateBlockNumThreshold && protectState == Model.FlagBornProtect.NotProtect)
			{
				canUse = true;
			}
			else
			{
				canUse = false;
			}
			UIBattleManager.Instance.UpdateSkillBtnState(canUse);
			this.UpdateAccelerateBtnState(canUse);
		}
		else
		{
			UIBattleManager.Instance.UpdateSkillBtnState(false);
			this.UpdateAccelerateBtnState(false);
		}
	}
	/// <summary>
	/// Fills the ping budget before the first send.
	/// </summary>
	private void StartPingLoop()
	{
		this.m_CurrentPingCount = this.m_TotalPingCount;
		this.m_CoroutinePingLoop = this.PingLoopImp();
		ScriptThread.Start(this.m_CoroutinePingLoop);
	}
	private void StopPingLoop()
	{
		if (this.m_CoroutinePingLoop != null)
		{
			ScriptThread.Stop(this.m_CoroutinePingLoop);
			this.m_CoroutinePingLoop = null;
		}
	}
	/// <summary>
	/// After half a second, sends a ping stamped with client game time every m_PingInterval
	/// seconds. Each send arms a one-second timer that reports 500 ms if no reply arrives, and uses
	/// up one unit of the budget. With a budget of 3 and no replies, the fourth send drives the
	/// count to -1 and calls NetManager.Timeout.
	/// </summary>
	private System.Collections.IEnumerator PingLoopImp()
	{
		yield return new WaitForSeconds(0.5f);
		while (true)
		{
			try
			{
				if (this.m_NetManager != null)
				{
					MemoryStream memoryStream = new MemoryStream();
					MSG.CS_Ping msg = new MSG.CS_Ping
					{
						ctime = TimeManager.Instance.GetPassMilliSecondFromGameStart()
					};
					Serializer.Serialize(memoryStream, msg);
					// GetBuffer returns the whole backing array, and Position limits the send to
					// the bytes actually written.
					this.m_NetManager.SendBuffer(100, memoryStream.GetBuffer(), (int)memoryStream.Position, false, false);
					Action onTimeout = delegate()
					{
						this.UpdatePingNum(500f);
						this.m_PingRespTimerID = 0u;
					};
					this.m_PingRespTimerID = GlobalThreadTimerManager.AddTimer(onTimeout, 1f, false);
					this.m_CurrentPingCount--;
					// After two sends without a reply, the count is 1 and total minus count is 2,
					// which raises the net exception flag. A reply clears it.
					if (this.m_TotalPingCount - this.m_CurrentPingCount > 1)
					{
						this.m_IsNetException = true;
					}
					if (this.m_CurrentPingCount < 0)
					{
						this.m_NetManager.Timeout();
					}
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
			}
			yield return new WaitForSeconds(this.m_PingInterval);
		}
	}
	/// <summary>
	/// A reply cancels the pending timeout, refills the budget and clears the net exception flag.
	/// </summary>
	private void OnMsgPing(byte[] data)
	{
		if (this.m_PingRespTimerID != 0u)
		{
			GlobalThreadTimerManager.RemoveTimer(this.m_PingRespTimerID);
			this.m_PingRespTimerID = 0u;
		}
		this.m_CurrentPingCount = this.m_TotalPingCount;
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Ping msg = Serializer.Deserialize<MSG.SC_Ping>(memoryStream);
		if (msg.ctime == 0u)
		{
			msg.ctime = TimeManager.Instance.GetPassMilliSecondFromGameStart();
		}
		// Ping is half the round trip: a ping sent at 1000 ms and answered at 1080 ms gives 40. A
		// zero ctime is replaced by the current time, which reports 0.
		float roundTrip = TimeManager.Instance.GetPassMilliSecondFromGameStart() - msg.ctime;
		float ping = roundTrip * 0.5f;
		this.UpdatePingNum(ping);
		this.m_IsNetException = false;
	}
	/// <summary>
	/// UI writes are posted through ThreadCommunicationServer.RunAction rather than done inline;
	/// callers include the immediate-handle reply path and a GlobalThreadTimerManager callback. The
	/// debug FPS panel gets the value rounded up.
	/// </summary>
	private void UpdatePingNum(float ping)
	{
		if (UIBattleManager.Instance != null)
		{
			Action action = delegate
			{
				UIBattleManager.Instance.UpdatePingNum((int)ping);
			};
			ThreadCommunicationServer.RunAction(action);
		}
		if (SingletonMonoBehaviour<DebugFPSUI>.HasInstance())
		{
			Action action = delegate
			{
				SingletonMonoBehaviour<DebugFPSUI>.Instance.BattleServerPing = Mathf.Ceil(ping);
			};
			ThreadCommunicationServer.RunAction(action);
		}
	}
	private void ResetPingCount()
	{
		this.m_CurrentPingCount = this.m_TotalPingCount;
	}
	private void StartLeftTimeLoop()
	{
		this.m_CoroutineLeftTimeLoop = this.LeftTimeLoop();
		ScriptThread.Start(this.m_CoroutineLeftTimeLoop);
	}
	private void StopLeftTimeLoop()
	{
		if (this.m_CoroutineLeftTimeLoop != null)
		{
			ScriptThread.Stop(this.m_CoroutineLeftTimeLoop);
			this.m_CoroutineLeftTimeLoop = null;
		}
	}
	private void StartLeftTimeLoopIceBlock()
	{
		this.m_kCoroutineLeftTimeLoopIceBlock = this.LeftTimeLoopIceBlock();
		ScriptThread.Start(this.m_kCoroutineLeftTimeLoopIceBlock);
	}
	private void StopLeftTimeLoopIceBlock()
	{
		if (this.m_kCoroutineLeftTimeLoopIceBlock != null)
		{
			ScriptThread.Stop(this.m_kCoroutineLeftTimeLoopIceBlock);
			this.m_kCoroutineLeftTimeLoopIceBlock = null;
		}
	}

	/// <summary>
	/// While m_bStartLoopIceBullet is true, ticks ice-bullet recharge every 0.1 s: saved time grows
	/// by 0.1, the count is saved time divided by the per-bullet time fEach and rounded down, and
	/// progress is the fractional remainder. While stopped, the outer loop waits one frame at a
	/// time.
	/// </summary>
	private System.Collections.IEnumerator LeftTimeLoopIceBlock()
	{
		float fInterval = 0.1f;
		var kConfig = ConfigManager.GetSkillConfig(1008, true);
		float fEach = kConfig.clip_recover_time_ms / 1000;
		while (true)
		{
			while (m_bStartLoopIceBullet)
			{
				m_fSavedTime += fInterval;
				m_iNowIceBulletCount = (int)(m_fSavedTime / fEach);
				float fProgress = (m_fSavedTime % fEach) / fEach;
				// Reaching a nonzero cap stops ticking and shows full progress until
				// OnMsgFrameUpdateSkillTimeClip restarts the loop. With fEach 2 and saved time
				// 4.3, the count is 2, progress is 0.15 and the CD text shows 2.
				if (m_iCurrentMaxIceBulletCount != 0 && m_iCurrentMaxIceBulletCount == m_iNowIceBulletCount)
				{
					m_bStartLoopIceBullet = false;
					fProgress = 1.0f;
				}
				else
				{
					m_bStartLoopIceBullet = true;
				}
				if (UIBattleManager.Instance != null)
				{
					UIBattleManager.Instance.SetIceBulletProgress(fProgress);
				}

				if (UIBattleManager.Instance != null)
				{
					int iTime = (int)fEach - ((int)(m_fSavedTime % fEach));
					UIBattleManager.Instance.SetIceBulletCDTime(iTime, m_iNowIceBulletCount);
				}


				if (UIBattleManager.Instance != null)
				{
					UIBattleManager.Instance.SetIceBulletCount(m_iNowIceBulletCount);
				}

				yield return new WaitForSeconds(fInterval);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Once a second, after m_RoomData exists, sends the remaining time to battleEndTime, clamped
	/// at 0, to the timer UI and to m_LeftTimeCountAction. Before that it does nothing.
	/// </summary>
	private System.Collections.IEnumerator LeftTimeLoop()
	{
		while (true)
		{
			if (this.m_RoomData != null)
			{
				long intervalFromBattleServerNow = (long)TimeManager.Instance.GetIntervalFromBattleServerNow(this.m_RoomData.battleEndTime);
				if (intervalFromBattleServerNow < 0L)
				{
					intervalFromBattleServerNow = 0L;
				}
				if (UIBattleManager.Instance != null)
				{
					UIBattleManager.Instance.UpdateBattleTime((int)intervalFromBattleServerNow);
				}
				if (this.m_LeftTimeCountAction != null)
				{
					this.m_LeftTimeCountAction((float)intervalFromBattleServerNow);
				}
			}
			yield return new WaitForSeconds(1f);
		}
	}
	/// <summary>
	/// Name labels appear only from ShowNameBlockNumThreshold blocks upward.
	/// </summary>
	private void ShowOrHideName(uint entityID, int blockNum)
	{
		if (blockNum < SystemConfig.ShowNameBlockNumThreshold)
		{
			Singleton<ModelManager>.Instance.HidePlayerName(entityID);
		}
		else
		{
			Singleton<ModelManager>.Instance.ShowPlayerName(entityID, this.m_NameResPath, "PlayerNameRoot");
		}
	}
	public Battle.RoomData GetRoomData()
	{
		return this.m_RoomData;
	}
	/// <summary>
	/// Returns 0 before the first successful start-game message.
	/// </summary>
	public uint GetRoomID()
	{
		if (this.m_RoomData != null)
		{
			return this.m_RoomData.roomdID;
		}
		return 0u;
	}
	/// <summary>
	/// Places a wave of food locally from the server's seed instead of receiving each food. For
	/// each of msg.count foods, it takes the next consecutive entity ID and draws, in order, an
	/// angle, an x integer and fraction, a y integer and fraction, and a skin. Changing the draws
	/// or their order makes local food differ from the server's.
	/// </summary>
	private void GenerateFoods(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Flush_Food msg = Serializer.Deserialize<MSG.SC_Flush_Food>(memoryStream);
		if (this.m_IsWriteLogToFile)
		{
			string line = string.Format("开始食物刷新:随机数种子{0} 开始实体ID:{1}", msg.seed, msg.startEntityId);
			this.WriteLog(line);
		}
		int skinCount = this.m_FoodSkinEndID - this.m_FoodSkinStartID;
		if (skinCount == 0)
		{
			UnityEngine.Debug.LogError("Battle.GenerateFoods:皮肤配置错误");
		}
		this.m_RoomData.random.Seed = msg.seed;
		this.m_RoomData.random.Count = 0;
		for (int i = 0; i < (int)msg.count; i++)
		{
			uint entityID;
			// Assignment expression: entityID gets the current start ID and msg.startEntityId
			// moves on by one, so IDs run start, start+1 and so on.
			msg.startEntityId = (entityID = msg.startEntityId) + 1u;
			// For a non-negative draw the angle falls in 0..358.
			float angle = (float)((int)(this.m_RoomData.random.GetRandom() % 359L));
			// For a non-negative draw, the integer part runs from 0 to mapWidth - 2 before the
			// GetRandom01 fraction is added; on a 100-wide map a draw of 250 gives 250 % 99 = 52.
			double x = (double)((ulong)(this.m_RoomData.random.GetRandom() % (long)((ulong)(this.m_RoomData.mapWidth - 1u))) + this.m_RoomData.random.GetRandom01());
			double y = (double)((ulong)(this.m_RoomData.random.GetRandom() % (long)((ulong)(this.m_RoomData.mapHeight - 1u))) + this.m_RoomData.random.GetRandom01());
			// The skin is drawn from the half-open range [m_FoodSkinStartID, m_FoodSkinEndID). If
			// start equals end, skinCount is 0 and this modulo throws after the error log above.
			int skinID = (int)(this.m_RoomData.random.GetRandom() % (long)skinCount + (long)this.m_FoodSkinStartID);
			// Packed into the same integer FoodInfo layout as server-sent food, with positions and
			// angle multiplied by 100 and truncated. isMoveToTarget 0 places the food without a
			// tween.
			BattleMSG.FoodInfo entity = new BattleMSG.FoodInfo
			{
				entityId = entityID,
				posX = (ushort)(x * 100.0),
				posY = (ushort)(y * 100.0),
				angle = (int)(angle * 100f),
				skinId = (ushort)skinID,
				isMoveToTarget = 0
			};
			this.CreateFoodByBatch(ref entity);
			if (this.m_IsDebugForRandom)
			{
				UnityEngine.Debug.LogError(string.Format("当前随机数种子:{0} 随机次数:{1}", this.m_RoomData.random.Seed, this.m_RoomData.random.Count));
			}
			if (this.m_IsWriteLogToFile)
			{
				string line = string.Format("当前实体ID:{0} 随机数种子:{1} 随机次数:{2} 位置:{3}_{4} 角度:{5}", new object[]
				{
					entityID,
					this.m_RoomData.random.Seed,
					this.m_RoomData.random.Count,
					x,
					y,
					angle
				});
				this.WriteLog(line);
			}
		}
		if (this.m_IsWriteLogToFile)
		{
			string line = string.Format("结束食物刷新:随机数种子{0} 随机次数:{1}", this.m_RoomData.random.Seed, this.m_RoomData.random.Count);
			this.WriteLog(line);
		}
	}
	private void GenerateCollisionFoods()
	{
	}
	/// <summary>
	/// Rotates the cell's offset from the local rotation center by the body angle, then adds the
	/// world rotation center to get the food's start point. At 90 degrees (sin 1, cos 0) a local
	/// offset of (2,0) starts at the center plus (0,2). The draws come in a fixed order: angle, X
	/// offset, Y offset, then one GetRandom01 each for X and Y.
	/// </summary>
	private Battle.FoodPositionUnit GenerateCollisionFoodsPosition(float blockSize, float blockX, float blockY, float localRotateCenterX, float localRotateCenterY, float rotateCenterX, float rotateCenterY, float sinValue, float cosValue)
	{
		float localX = blockX - localRotateCenterX;
		float localY = blockY - localRotateCenterY;
		float startX = localX * cosValue - localY * sinValue + rotateCenterX;
		float startY = localY * cosValue + localX * sinValue + rotateCenterY;
		float angle = (float)((int)(this.m_RoomData.random.GetRandom() % 359L));
		// For non-negative draws, offsets run from 3 to blockSize + 7, and even values are negated
		// below. A size-1 cell therefore moves by 3, 5 or 7 in the positive direction, or by 4, 6
		// or 8 in the negative direction.
		long offsetX = this.m_RoomData.random.GetRandom() % (long)((ulong)blockSize + 5uL) + 3L;
		long offsetY = this.m_RoomData.random.GetRandom() % (long)((ulong)blockSize + 5uL) + 3L;
		if (offsetX % 2L == 0L)
		{
			offsetX = -offsetX;
		}
		if (offsetY % 2L == 0L)
		{
			offsetY = -offsetY;
		}
		float toX = startX + offsetX + (float)this.m_RoomData.random.GetRandom01();
		float toY = startY + offsetY + (float)this.m_RoomData.random.GetRandom01();
		// The target is clamped to 0..mapWidth and 0..mapHeight; the start point is not clamped.
		if (toX > this.m_RoomData.mapWidth)
		{
			toX = this.m_RoomData.mapWidth;
		}
		if (toX < 0f)
		{
			toX = 0f;
		}
		if (toY > this.m_RoomData.mapHeight)
		{
			toY = this.m_RoomData.mapHeight;
		}
		if (toY < 0f)
		{
			toY = 0f;
		}
		return new Battle.FoodPositionUnit
		{
			startPosX = startX,
			startPosY = startY,
			toPosX = toX,
			toPosY = toY,
			angle = angle
		};
	}
	/// <summary>
	/// Sends a debug request with an empty text.
	/// </summary>
	[DoNotToLua]
	public void SendDebugMsg()
	{
		MSG.CS_Debug msg = new MSG.CS_Debug
		{
			msg = string.Empty
		};
		MemoryStream memoryStream = new MemoryStream();
		Serializer.Serialize(memoryStream, msg);
		if (this.m_NetManager != null)
		{
			this.m_NetManager.SendBuffer(115, memoryStream.GetBuffer(), (int)memoryStream.Position, true, false);
		}
	}
	/// <summary>
	/// Logs the server's debug text at error level.
	/// </summary>
	public void OnMsgDebug(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Debug msg = Serializer.Deserialize<MSG.SC_Debug>(memoryStream);
		UnityEngine.Debug.LogError(msg.msg);
	}
	/// <summary>
	/// Adds one skill-sprayed food to the dynamic batch for the bullet's skin, tweening from the
	/// unit's start to its target over FoodsTweenTime. OnMsgSkillSprayFoods does not set the angle,
	/// so spray foods use 0.
	/// </summary>
	private void NewFoodSpray(uint sourceEntityID, uint foodEntityID, uint bulletSkinID, Battle.FoodPositionUnit unit)
	{
		int skinID = (int)bulletSkinID;
		MultiSpriteFoodBatch dynamicFoodBatch = Singleton<FoodBatchManager>.Instance.GetDynamicFoodBatch(skinID);

		Sprite sprite = null;
		Model model = Singleton<ModelManager>.Instance.GetModel(sourceEntityID);
		if (model)
        {
			sprite = model.GetSprite(1);
		}

		MultiSpriteFoodBatch foodBatch = dynamicFoodBatch;
		Vector3 startPos = new Vector3(unit.startPosX, unit.startPosY, UnityEngine.Random.Range(0, 0.1f));
		Vector3 toPos = new Vector3(unit.toPosX, unit.toPosY, startPos.z);

		foodBatch.AddTweenBlock(foodEntityID, startPos, unit.angle, toPos, SystemConfig.FoodsTweenTime, skinID);
		Singleton<FoodBatchManager>.Instance.BindFoodBatch(foodEntityID, foodBatch.ID);
	}
	/// <summary>
	/// Adds a food using the source entity's skin, falling back to the first food skin when it
	/// reports 0. Moving foods tween in the dynamic batch and others go into the static batch. The
	/// source model's sprite is used when the model exists.
	/// </summary>
	private void NewFood(uint sourceEntityID, uint foodEntityID, uint bulletSkinID, Battle.FoodPositionUnit unit, bool isMoveToTarget)
	{
		int skinID = Singleton<ModelManager>.Instance.GetSkinID(sourceEntityID);
		if (skinID == 0)
		{
			skinID = this.m_FoodSkinStartID;
		}
		MultiSpriteFoodBatch dynamicFoodBatch = Singleton<FoodBatchManager>.Instance.GetDynamicFoodBatch(skinID);
		MultiSpriteFoodBatch staticFoodBatch = Singleton<FoodBatchManager>.Instance.GetFoodBatch(skinID);

		Sprite sprite = null;
		Model model = Singleton<ModelManager>.Instance.GetModel(sourceEntityID);
		if (model)
		{
			sprite = model.GetSprite(1);
		}

		MultiSpriteFoodBatch foodBatch = ((!isMoveToTarget) ? staticFoodBatch : dynamicFoodBatch);
		if (isMoveToTarget)
		{
			Vector3 startPos = new Vector3(unit.startPosX, unit.startPosY, UnityEngine.Random.Range(0, 0.1f));
			Vector3 toPos = new Vector3(unit.toPosX, unit.toPosY, startPos.z);
			
			if(sprite != null)
            {
				foodBatch.AddTweenBlock(foodEntityID, startPos, unit.angle, toPos, SystemConfig.FoodsTweenTime, sprite);
			}
            else
            {
				foodBatch.AddTweenBlock(foodEntityID, startPos, unit.angle, toPos, SystemConfig.FoodsTweenTime, skinID);
			}
		}
		else
		{
			if (sprite != null)
			{
				foodBatch.AddBlock(foodEntityID, new Vector3(unit.toPosX, unit.toPosY, UnityEngine.Random.Range(0, 0.1f)), unit.angle, sprite);
			}
			else
            {
				foodBatch.AddBlock(foodEntityID, new Vector3(unit.toPosX, unit.toPosY, UnityEngine.Random.Range(0, 0.1f)), unit.angle, skinID);
			}
			
		}
		Singleton<FoodBatchManager>.Instance.BindFoodBatch(foodEntityID, foodBatch.ID);
	}
	private void GenerateGear(byte[] data)
	{
		UnityEngine.Debug.LogError("Battle.GenerateGear:!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
	}
	/// <summary>
	/// Brings a re-entering entity up to date before showing it: position computed from its
	/// movement start, then angle, movement, and rotation through OnMsgEntityRotate, and only then
	/// EnterCameraView.
	/// </summary>
	private void OnMsgEnterCameraView(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Entity_Into_Fov msg = Serializer.Deserialize<MSG.SC_Entity_Into_Fov>(memoryStream);
			Vector2 vector = Singleton<ModelManager>.Instance.CalcPosition(msg.entityId, msg.startPosX * SystemConfig.FloatIntRate, msg.startPosY * SystemConfig.FloatIntRate, msg.startSpeedX * SystemConfig.FloatIntRate, msg.startSpeedY * SystemConfig.FloatIntRate, msg.targetSpeedX * SystemConfig.FloatIntRate, msg.targetSpeedY * SystemConfig.FloatIntRate, msg.moveTime);
			Singleton<ModelManager>.Instance.SetModelPosition(msg.entityId, vector.x, vector.y, 0L, false);
			Singleton<ModelManager>.Instance.SetModelRotation(msg.entityId, msg.startAngle * SystemConfig.FloatIntRate, 0L, false);
			Singleton<ModelManager>.Instance.SetModelPositionMovementVelocity(msg.entityId, msg.startPosX * SystemConfig.FloatIntRate, msg.startPosY * SystemConfig.FloatIntRate, msg.startSpeedX * SystemConfig.FloatIntRate, msg.startSpeedY * SystemConfig.FloatIntRate, msg.targetSpeedX * SystemConfig.FloatIntRate, msg.targetSpeedY * SystemConfig.FloatIntRate, msg.moveTime, true);
			this.OnMsgEntityRotate(msg.entityId, msg.firstBlockPosX, msg.firstBlockPosY, msg.rotate, msg.startAngle, msg.rotTime);
			Singleton<ModelManager>.Instance.EnterCameraView(msg.entityId);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	private void OnMsgLeaveCameraView(byte[] data)
	{
		try
		{
			MemoryStream memoryStream = new MemoryStream(data);
			MSG.SC_Entity_Leave_Fov msg = Serializer.Deserialize<MSG.SC_Entity_Leave_Fov>(memoryStream);
			Singleton<ModelManager>.Instance.LeaveCameraView(msg.entityId);
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}
	/// <summary>
	/// Starts a short burst of time requests on ScriptThread.
	/// </summary>
	public void ServerTimeReq()
	{
		ScriptThread.Start(this.CoServerTimeReq());
	}
	/// <summary>
	/// Three requests half a second apart give OnMsgServerTimeResp several round trips, and it
	/// keeps the shortest.
	/// </summary>
	private System.Collections.IEnumerator CoServerTimeReq()
	{
		this.ServerTimeReqImp();
		yield return new WaitForSeconds(0.5f);
		this.ServerTimeReqImp();
		yield return new WaitForSeconds(0.5f);
		this.ServerTimeReqImp();
		yield break;
	}
	/// <summary>
	/// ctime is the local clock encoded with DateTime.ToBinary; OnMsgServerTimeResp decodes the
	/// returned value with FromBinary to measure the round trip.
	/// </summary>
	private void ServerTimeReqImp()
	{
		MSG.CS_Time_Req msg = new MSG.CS_Time_Req
		{
			ctime = DateTime.Now.ToBinary()
		};
		MemoryStream memoryStream = new MemoryStream();
		Serializer.Serialize(memoryStream, msg);
		if (this.m_NetManager != null)
		{
			this.m_NetManager.SendBuffer(102, memoryStream.GetBuffer(), (int)memoryStream.Position, true, false);
		}
	}
	/// <summary>
	/// Estimates one-way delay as half the round trip and only accepts a reply that beats the best
	/// delay so far. Round trips of 120, 80 and 200 ms give delays of 60 (taken), 40 (taken) and
	/// 100 (ignored). An accepted reply sets battle server time to the server stamp plus that
	/// delay.
	/// </summary>
	private void OnMsgServerTimeResp(byte[] data)
	{
		MemoryStream stream = new MemoryStream(data);
		MSG.SC_Time_Ack msg = Serializer.Deserialize<MSG.SC_Time_Ack>(stream);
		DateTime dateTime = DateTime.FromBinary(msg.ctime);
		TimeSpan ts = DateTime.Now - dateTime;
		double delay = ts.TotalMilliseconds * 0.5;
		if (this.m_TimeOffset > delay)
		{
			this.m_TimeOffset = delay;
			DateTime serverDateTime = TimeManager.ParseServerMilliSecond(msg.stime);
			serverDateTime = serverDateTime.AddMilliseconds(delay);
			TimeManager.Instance.SetCurrentBattleServerDateTime(serverDateTime);
		}
		Action action = delegate
		{
			UnityEngine.Debug.LogFormat("Battle.OnMsgServerTimeResp:时间补偿{0}ms", new object[]
			{
				ts.TotalMilliseconds * 0.5
			});
		};
		// The log line is posted through ThreadCommunicationServer, like the ping UI updates.
		ThreadCommunicationServer.RunAction(action);
	}
	/// <summary>
	/// A fix response starts a new burst of time requests.
	/// </summary>
	private void OnMsgServerTimeFixResp(byte[] data)
	{
		this.ServerTimeReq();
	}
	/// <summary>
	/// Negates the interval from the battle server's now to battleStartTime; OnMsgSatelliteAdd uses
	/// the result as elapsed battle milliseconds. Returns 0 before the room exists.
	/// </summary>
	public double GetPassMilliSecondFromBatteStart()
	{
		double result = 0.0;
		if (this.m_RoomData != null)
		{
			result = TimeManager.Instance.GetIntervalMilliSecondFromBattleServerNow(this.m_RoomData.battleStartTime) * -1.0;
		}
		return result;
	}
	/// <summary>
	/// Requires m_RoomData. Turns a battle-relative time into a server time and measures it from
	/// now.
	/// </summary>
	public double CalcIntervalMilliSecondWithBatteServerNow(long passMilliSecond)
	{
		long serverTime = this.m_RoomData.battleStartTime + passMilliSecond;
		return TimeManager.Instance.GetIntervalMilliSecondFromBattleServerNow(serverTime);
	}
	/// <summary>
	/// Battle-relative milliseconds to absolute server milliseconds; requires m_RoomData.
	/// </summary>
	public long CalcBattleServerTimeByPassMilliSecond(long passMilliSecond)
	{
		return this.m_RoomData.battleStartTime + passMilliSecond;
	}
	/// <summary>
	/// Opens a log file under MyFileUtil.SDCardDir, named from the current local time to the
	/// second.
	/// </summary>
	private void InitLog()
	{
		string path = string.Format("{0}{1:yyyy_MM_dd_HH_mm_ss}.txt", MyFileUtil.SDCardDir, DateTime.Now);
		this.m_LogWriter = new StreamWriter(path);
	}
	private void ReleaseLog()
	{
		if (this.m_LogWriter != null)
		{
			this.m_LogWriter.Close();
			this.m_LogWriter = null;
		}
	}
	/// <summary>
	/// Flushes after every line, so the file holds everything written so far.
	/// </summary>
	private void WriteLog(string str)
	{
		if (this.m_LogWriter != null)
		{
			this.m_LogWriter.WriteLine(str);
			this.m_LogWriter.Flush();
		}
	}
	/// <summary>
	/// Fires UpdateAccelerateState only when the state actually changes.
	/// </summary>
	private void UpdateAccelerateBtnState(bool canAccelerate)
	{
		if (this.m_CanAccelerateState == canAccelerate)
		{
			return;
		}
		this.m_CanAccelerateState = canAccelerate;
		if (this.UpdateAccelerateState != null)
		{
			this.UpdateAccelerateState(canAccelerate);
		}
	}
	public bool IsMainPlayerAccelerating()
	{
		ModelUnit modelUnit = Singleton<ModelManager>.Instance.GetModelUnit(Singleton<ModelManager>.Instance.MainPlayerEntityID);
		if (modelUnit != null)
		{
			return modelUnit.m_IsAccelerate;
		}
		return false;
	}
	/// <summary>
	/// Plays a cast's attack effect, sprays food when the cast carries spray parameters, and sets
	/// the skill cooldown when the caster is the main player.
	/// </summary>
	private void OnMsgFireSkill(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Cast_Skill msg = Serializer.Deserialize<MSG.SC_Cast_Skill>(memoryStream);

        int iEffectID = ConfigManager.GetSkillAttackEffectID(msg.skillID);
        UnityEngine.Debug.Log("OnMsgFireSkill==================================== " + msg.skillID + "  " + iEffectID);
        if (iEffectID > 0)
        {
			Action<GameObject> fun = null;

			// The placement callback depends on the effect ID. 84 is centred on screen and scaled
			// to the caster's effect bounds. 85 sits at the attack point at unit scale. Any other
			// ID sits at the attack point scaled to the bounds. The last two are rotated by
			// GetVector2AngleWithXAxis of the vector from caster to attack point.
			if(iEffectID == 84)
            {
				fun = delegate (GameObject go)
				{
					var fWidth = Screen.width / 2;
                    var fHeight = Screen.height / 2;
					var pos = new Vector3(fWidth, fHeight, 0);
					var worldPos = SingletonMonoBehaviour<CameraManager>.Instance.SceneCamera.ScreenToWorldPoint(pos);
					go.transform.position = worldPos;
					go.transform.localScale = Singleton<ModelManager>.Instance.GetEffectBoundSize(msg.entityID);
					Model.PlaySoundWhenMainPlayer(go, msg.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID);
				};
			}
			else if(iEffectID == 85)
            {
				fun = delegate (GameObject go)
				{
					float fAttackPosx = (float)msg.attackPosX * SystemConfig.FloatIntRate;
					float fAttackPosy = (float)msg.attackPosY * SystemConfig.FloatIntRate;

					go.transform.position = new Vector3(fAttackPosx, fAttackPosy);
					go.transform.localScale = new Vector3(1f, 1f, 1f);
					var pos = go.transform.position - Singleton<ModelManager>.Instance.GetModelPosition(msg.entityID);
					var fAngle = MathTools.GetVector2AngleWithXAxis(pos);
					go.transform.localRotation = Quaternion.Euler(0, 0, fAngle);
					Model.PlaySoundWhenMainPlayer(go, msg.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID);
				};
			}
			else
            {
				fun = delegate (GameObject go)
				{
					go.transform.position = new Vector3(msg.attackPosX * SystemConfig.FloatIntRate, msg.attackPosY * SystemConfig.FloatIntRate);
					go.transform.localScale = Singleton<ModelManager>.Instance.GetEffectBoundSize(msg.entityID);
					var pos = go.transform.position - Singleton<ModelManager>.Instance.GetModelPosition(msg.entityID);
					var fAngle = MathTools.GetVector2AngleWithXAxis(pos);
					go.transform.localRotation = Quaternion.Euler(0, 0, fAngle);
					Model.PlaySoundWhenMainPlayer(go, msg.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID);
				};
			}
			// Effect IDs of 0 or less skip the effect entirely.
			SingletonMonoBehaviour<EffectMgr>.Instance.PlayEffect(iEffectID, fun);
        }

		// Spray parameters are optional, and food is scattered only when they are present.
		if(msg.sprayFoodPara != null)
        {
			OnMsgSkillSprayFoods(msg.entityID, msg.sprayFoodPara);
		}

		// Only the main player's own cast starts the cooldown UI.
		if(msg.entityID == Singleton<ModelManager>.Instance.MainPlayerEntityID)
        {
			PlayFireSkillEffect(msg.skillID);
        }
	}

	/// <summary>
	/// Sets the skill cooldown from config for every skill except the one whose recharge
	/// LeftTimeLoopIceBlock handles. The main player's largest block scale picks the blockParams
	/// entry, and that entry selects the skill parameter config whose cd, in milliseconds, is shown
	/// in seconds.
	/// </summary>
	private void PlayFireSkillEffect(uint argSkillID)
	{
		if (argSkillID != 1008u)
		{
			var kCfg = ConfigManager.GetSkillConfig(argSkillID, true);
			Model kModel = Singleton<ModelManager>.Instance.GetMainPlayerModel();
			var kMaxInfo = kModel.MaxBlockInfo;
			// The index is clamped to the last entry: with 4 entries, a scale of 6 uses index 3.
			uint uiBlockTag = (uint)kMaxInfo.scale.x;
			if(uiBlockTag >= kCfg.blockParams.Length)
            {
				uiBlockTag = (uint)(kCfg.blockParams.Length - 1);
            }
			int iSkillParam = kCfg.blockParams[uiBlockTag];

			var kSkillParamCfg = ConfigManager.GetSkillParamConfig((uint)iSkillParam, true);
			float fCD = kSkillParamCfg.cd * 0.001f;
			UIBattleManager.Instance.SetSkillCD(fCD);
		}
	}
	/// <summary>
	/// Returns 0 without a main player unit.
	/// </summary>
	public uint GetMainPlayerSkillID()
	{
		ModelUnit kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
		if (kUnit != null)
		{
			return kUnit.GetSkillID();
		}
		return 0;
	}

	/// <summary>
	/// Logs each of the main player's satellites with its start angle and ID.
	/// </summary>
	public void DDDD()
    {
		ModelUnit kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
		for (int i = 0; i < kUnit.m_kListSatelliteInfo.Count; ++i)
        {
			ModelUnit.SatelliteInfo info = kUnit.m_kListSatelliteInfo[i];
			UnityEngine.Debug.Log("IIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIIII " + info.m_fStartAngle + " ID:  " + info.m_iID);
		}
	}
	/// <summary>
	/// Adds satellites to their master units, advancing each start angle by the time since the
	/// server's stamp. The master's rotation speed is overwritten by each satellite in the list.
	/// </summary>
	public void OnMsgSatelliteAdd(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_SatelliteAddList msg = Serializer.Deserialize<MSG.SC_SatelliteAddList>(memoryStream);
		
		for (int i=0;i<msg.satellteList.Count;i++)
        {
			var satelliteInfo = msg.satellteList[i];

			ModelUnit.SatelliteInfo info = new ModelUnit.SatelliteInfo();
			ModelUnit unit = Singleton<ModelManager>.Instance.GetModelUnit(satelliteInfo.masterID);
			UnityEngine.Debug.Log("adddddddddd:::::::::::::::::::::: " + satelliteInfo.eid + "  " + satelliteInfo.masterID + "  " + unit.GetHashCode()) ;
			unit.m_fSatellateRotateSpeed = satelliteInfo.rotSpeed / 100f;
			info.m_iID = satelliteInfo.eid; 
			info.m_iCfgId = satelliteInfo.cfgId;
			info.m_iMasterId = satelliteInfo.masterID;
			info.m_iRoteSpeed = satelliteInfo.rotSpeed;
			// startAngle and rotSpeed are in hundredths: 9000 and 4500 with 2000 ms elapsed give
			// 90 + 45 × 2 = 180 degrees.
			float timeElapsed = (float)(GetPassMilliSecondFromBatteStart() - satelliteInfo.timeMs);
			info.m_fStartAngle = (float)satelliteInfo.startAngle / 100f + unit.m_fSatellateRotateSpeed * timeElapsed / 1000;
			UnityEngine.Debug.Log("timeElapsedtimeElapsedtimeElapsedtimeElapsed " + timeElapsed + "," + info.m_fStartAngle);
			// The C# remainder keeps the sign, so a negative angle stays negative after this step.
			info.m_fStartAngle = info.m_fStartAngle % 360;
			info.m_iTimeMs = satelliteInfo.timeMs;
			info.Init();
			unit.STAdd(info);
			info.Draw();
		}

	}
	/// <summary>
	/// Marks each listed satellite of the master for destruction; only when the flag is set does it
	/// also start the fade. IDs that are not found are skipped.
	/// </summary>
	public void OnMsgSatellateDrableAway(byte[] data)
	{
		UnityEngine.Debug.Log("drab++++++++++++++++++++++++++++++++++++++  ");
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_SatellteDribbleAway msg = Serializer.Deserialize<MSG.SC_SatellteDribbleAway>(memoryStream);
		bool bIsDrableAway = msg.isDribbleAway;
		uint uiMasterID = msg.masterID;
		ModelUnit unit = Singleton<ModelManager>.Instance.GetModelUnit(uiMasterID);
		for (int i = 0; i < msg.satelliteIdList.Count; ++i)
        {
			uint uiSatelliteID = msg.satelliteIdList[i];
			for (int j = 0; j < unit.m_kListSatelliteInfo.Count; ++j)
            {
				ModelUnit.SatelliteInfo info = unit.m_kListSatelliteInfo[j];
				if(info.m_iID == uiSatelliteID)
                {
					info.m_bShouldFadeOut = bIsDrableAway;
					info.m_bShouldDestroy = true;
                    if (bIsDrableAway)
                    {
						info.StartFadeAnimation();
                    }
				}
            }
		}
	}
	/// <summary>
	/// Adds the buff to each listed entity and, when that entity is the main player, sets the
	/// matching forbidden mark.
	/// </summary>
	private void OnMsgAddSkillBuff(byte[] data)
    {
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Skill_Add_Buff msg = Serializer.Deserialize<MSG.SC_Skill_Add_Buff>(memoryStream);
		for(int i = 0; i < msg.entityIDList.Count; ++i)
        {
			uint uiEntityID = msg.entityIDList[i];
			Singleton<ModelManager>.Instance.AddBuff(uiEntityID, msg.bufferID);
			// These four buffs grey out the skill button for the main player. The group below
			// blocks the move button.
			if (msg.bufferID == 5 || msg.bufferID == 28 || msg.bufferID == 35 || msg.bufferID == 36)
            {
				ModelUnit kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
				if(kUnit.m_EntityID == uiEntityID)
                {
					UIBattleManager.Instance.ShowSkillForbiden(true);
				}
			}
			else if (msg.bufferID == 16 || msg.bufferID == 20 || msg.bufferID == 21 || msg.bufferID == 23)
			{
				ModelUnit kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
				if (kUnit.m_EntityID == uiEntityID)
				{
					Joystick.Instance.ShowMoveButtonForbiden(true);
				}
			}
		}
    }

	/// <summary>
	/// Reverses OnMsgAddSkillBuff: removes the buff and clears the same skill or move forbidden
	/// mark for the main player.
	/// </summary>
	private void OnMsgRemoveSkillBuff(byte[] data)
	{
		MemoryStream memoryStream = new MemoryStream(data);
		MSG.SC_Skill_Remove_Buff msg = Serializer.Deserialize<MSG.SC_Skill_Remove_Buff>(memoryStream);
		for (int i = 0; i < msg.entityIDList.Count; ++i)
		{
			uint uiEntityID = msg.entityIDList[i];
			Singleton<ModelManager>.Instance.RemoveBuff(uiEntityID, msg.bufferID);
			if (msg.bufferID == 5 || msg.bufferID == 28 || msg.bufferID == 35 || msg.bufferID == 36)
			{
				ModelUnit kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
				if (kUnit.m_EntityID == uiEntityID)
				{
					UIBattleManager.Instance.ShowSkillForbiden(false);
				}
			}
			else if (msg.bufferID == 16 || msg.bufferID == 20 || msg.bufferID == 21 || msg.bufferID == 23)
			{
				ModelUnit kUnit = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
				if (kUnit.m_EntityID == uiEntityID)
				{
					Joystick.Instance.ShowMoveButtonForbiden(false);
				}
			}
		}
	}

	/// <summary>
	/// Spreads food from a cast in step with the server. It reseeds the shared generator, then
	/// gives each of foocAmount foods the next consecutive ID, a start at the base point and a
	/// target from GetSkillSprayFoodPosition.
	/// </summary>
	private void OnMsgSkillSprayFoods(uint entityID, MSG.Skill_SprayFood msg)
    {
		this.m_RoomData.random.Seed = msg.seed;
		this.m_RoomData.random.Count = 0;
		float basePosx = msg.basePx * SystemConfig.FloatIntRate;
		float basePosy = msg.basePy * SystemConfig.FloatIntRate;
		float baseAngle = msg.baseAngle * SystemConfig.FloatIntRate;
		float angleRange = msg.angleRange * SystemConfig.FloatIntRate;
		float minR = msg.minR * SystemConfig.FloatIntRate;
		float maxR = msg.maxR * SystemConfig.FloatIntRate;

		uint uiSkinID = msg.skinId;
		for (int i = 0; i < (int)msg.foocAmount; i++)
		{
			uint foodEntityID;
			// Same post-increment pattern as GenerateFoods: this food gets the current ID and the
			// counter moves on.
			msg.startFoodId = (foodEntityID = msg.startFoodId) + 1;

			var toPos = GetSkillSprayFoodPosition(m_RoomData.random, basePosx, basePosy, baseAngle, angleRange, minR, maxR);
			FoodPositionUnit foodPosition = new FoodPositionUnit();
			foodPosition.startPosX = basePosx;
			foodPosition.startPosY = basePosy;

			foodPosition.toPosX = toPos.x;
			foodPosition.toPosY = toPos.y;
			NewFoodSpray(entityID, foodEntityID, msg.skinId, foodPosition);
		}
	}

	/// <summary>
	/// Picks a point in a ring sector around the base, drawing distance first and angle second.
	/// With minR 2, maxR 6, base angle 90, range 60 and draws 0.25 and 0.5, the distance is 3 and
	/// the angle 90, so the target is 3 units straight up from the base. The result is clamped to
	/// the map.
	/// </summary>
	private Vector2 GetSkillSprayFoodPosition(LCGRandom random, float basePx, float basePy, float baseAngle, float angleRange, float minR, float maxR)
    {
		//随机角度 -angleRange/2 + random * angleRange +baseAngle
		//随机半径 minR + random * (maxR - minR)
		//求出xy

		double dRandom = random.GetRandom01();
		
		double dDistance = dRandom * (maxR - minR) + minR;
		double dAngle = baseAngle + random.GetRandom01() * angleRange - angleRange * 0.5f;
		double dBaseAngle = dAngle * Mathf.Deg2Rad;
		double dSin = Math.Sin(dBaseAngle);
		double dCos = Math.Cos(dBaseAngle);

		Vector2 toPos = Vector2.zero;
		toPos.x = (float)(basePx + dCos * dDistance);
		toPos.y = (float)(basePy + dSin * dDistance);

		if (toPos.x > m_RoomData.mapWidth)
		{
			toPos.x = m_RoomData.mapWidth;
		}
		if (toPos.x < 0f)
		{
			toPos.x = 0f;
		}
		if (toPos.y > m_RoomData.mapHeight)
		{
			toPos.y = m_RoomData.mapHeight;
		}
		if (toPos.y < 0f)
		{
			toPos.y = 0f;
		}
		return toPos;
	}
	public uint GetMainPlayerKillCount()
	{
		return this.m_RoomData.mainPlayerKillCount;
	}
	public uint GetMainPlayerDeathCount()
	{
		return this.m_RoomData.mainPlayerDeathCount;
	}
	/// <summary>
	/// Effect ID 0 means no effect, and missing configs are skipped.
	/// </summary>
	private void PreLoadEffect(int effectID)
	{
		if (effectID != 0)
		{
			ConfigManager.EffectConfig effectConfig = ConfigManager.GetEffectConfig(effectID);
			if (effectConfig != null)
			{
				this.PreLoadRes(effectConfig.filePath, null);
			}
		}
	}
	private void UnPreLoadEffect(int effectID)
	{
		if (effectID != 0)
		{
			ConfigManager.EffectConfig effectConfig = ConfigManager.GetEffectConfig(effectID);
			if (effectConfig != null)
			{
				this.UnPreLoadRes(effectConfig.filePath);
			}
		}
	}
	/// <summary>
	/// The path is recorded for UnPreLoadAllRes before the preload finishes, and the preload call
	/// is made on every call, whether or not the path was already recorded.
	/// </summary>
	private void PreLoadRes(string resPath, Action finish)
	{
		if (!this.m_PreloadResSet.Contains(resPath))
		{
			this.m_PreloadResSet.Add(resPath);
		}
		DriverLuaAPI.PreloadResources(resPath, true, finish);
	}
	private void UnPreLoadRes(string resPath)
	{
		DriverLuaAPI.UnPreloadResources(resPath);
	}
	/// <summary>
	/// Unloads every path recorded by PreLoadRes.
	/// </summary>
	private void UnPreLoadAllRes()
	{
		HashSet<string>.Enumerator enumerator = this.m_PreloadResSet.GetEnumerator();
		while (enumerator.MoveNext())
		{
			this.UnPreLoadRes(enumerator.Current);
		}
	}
	/// <summary>
	/// Start and target of one food in world units plus its angle, produced by
	/// GenerateCollisionFoodsPosition and OnMsgSkillSprayFoods.
	/// </summary>
	private class FoodPositionUnit
	{
		public float startPosX;
		public float startPosY;
		public float angle;
		public float toPosX;
		public float toPosY;
	}
}
