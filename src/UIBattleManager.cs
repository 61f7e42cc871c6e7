/*
 * Runs the in-battle HUD. On Start it finds each widget it needs by child name under its own
 * transform and publishes itself through the static Instance. It then sets the kill and death
 * counts, skill buttons, ice-bullet display and minimap visibility from
 * BattleManager.CurrentBattle and the main player's ModelUnit. After that, other code pushes state
 * in through the public methods: rank rows, time left, ping, cooldowns, ice-bullet counters and
 * minimap markers. Cooldowns are the only values it advances itself. SetAccelerateCD or SetSkillCD
 * starts a countdown, and Update ticks it each frame until the button is interactable again. Most
 * methods use the looked-up fields with no null check, so Start must have run before they are
 * called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Framework;
using UnityEngine.UI;



public class UIBattleManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start and set back to null in OnDestroy. It is null before the HUD starts and
    /// after it is destroyed, so callers reaching through it must allow for that.
    /// </summary>
    public static UIBattleManager Instance = null;

    /// <summary>
    /// Gates Update, so cooldown ticking only happens between Start and OnDestroy.
    /// </summary>
    private bool m_bInited = false;

    private UIFixedListHandle m_ListHandle = null;
    private UILuaImageHandle m_SpriteControlWiFi = null;
    private Text m_TextPing = null;
    private Text m_BattleTime = null;
    private Transform m_TextPlayerProtect = null;
    private Text m_TextKillCount = null;
    private Text m_TextDeathCount = null;
    private Transform m_BadNetTips = null;
    private UIMiniMap m_MiniMap = null;
    private Text m_kTextNowIceBulletCount = null;

    private UILuaControlHandle m_RotationRoller = null;
    private GameObject m_kNodeIceBullet = null;
    private UnityEngine.UI.OverrideImage m_kImgIceBulletProgress = null;
    private GameObject m_kIceBulletBg = null;
    private UnityEngine.UI.Text m_kSkillTextCDBullet = null;

    private GameObject m_kGoSkillForbiden = null;
    private GameObject m_kGoAccelerateForbiden = null;

    public Transform m_kFullScreenEffectRoot = null;
    private GameObject m_kNameRoot = null;

    private GameObject m_kGoSkillCDImageBg = null;
    private UnityEngine.UI.OverrideImage m_kGoSkillCDImage = null;
    private UnityEngine.UI.Text m_kTextSkillCD = null;
    private UnityEngine.UI.Button m_kButtonSkill = null;

    private GameObject m_kGoAccelerateCDImageBg = null;
    private UnityEngine.UI.OverrideImage m_kGoAccelerateCDImage = null;
    private UnityEngine.UI.Text m_kTextAccelerateCD = null;
    private UnityEngine.UI.Button m_kButtonAccelerate = null;
    /// <summary>
    /// Accelerate countdown state. While the flag is true, Update adds frame time to the elapsed
    /// value until it reaches the interval set by SetAccelerateCD.
    /// </summary>
    bool m_bShowNowAccelerateCD = false;
    float m_fCDOfAccelerateElapsed = 0.0f;
    float m_fCDOfAccelerateInterval = 0.0f;
    UILuaButtonHandle m_kCompHandlerAccelerate = null;
    UIButtonCoolDown m_kCoolDownBtnOfAccelerate;

    /// <summary>
    /// Skill countdown state, driven the same way as the accelerate fields above but started by
    /// SetSkillCD.
    /// </summary>
    bool m_bShowNowSkillCD = false;
    float m_fCDOfSkillElapsed = 0.0f;
    float m_fCDOfSkillInterval = 0.0f;
    UILuaButtonHandle m_kCompHandlerSkill = null;
    UIButtonCoolDown m_kCoolDownBtnOfSkill = null;

    UILuaImageHandle m_ImageSkillIcon = null;

    /// <summary>
    /// Row text colours: the first is for the player's own row in the rank list, the others for
    /// ranked rows 1 to 3. They are public fields, so Unity lets them be changed in the Inspector.
    /// </summary>
    public Color m_MainPlayerColor = new Color(12.0f / 255.0f, 209.0f / 255.0f, 15.0f / 255.0f);
    public Color m_Rank1stColor = new Color(240.0f / 255.0f, 31.0f / 255.0f, 11.0f / 255.0f);
    public Color m_Rank2ndColor = new Color(253.0f / 255.0f, 143.0f / 255.0f, 2.0f / 255.0f);
    public Color m_Rank3rdColor = new Color(223.0f / 255.0f, 218.0f / 255.0f, 59.0f / 255.0f);

    /// <summary>
    /// Both limits are compared with strict greater-than. With 50 and 250, a ping of 50 is green,
    /// 51 is yellow, 250 is still yellow and 251 is red.
    /// </summary>
    public int m_PingThresholdYellow = 50;
    public int m_PingThresholdRed = 250;

    public Transform FullScreenEffectRoot
    {
        get { return m_kFullScreenEffectRoot; }
        set { m_kFullScreenEffectRoot = value; }
    }

    /// <summary>
    /// Each FindChild result is dereferenced at once, except BadNetTips, so a renamed or missing
    /// child makes Start throw and leaves the later fields unassigned.
    /// </summary>
    void Start()
    {
        m_bInited = true;
        Instance = this;

        m_kGoSkillForbiden = MyUnityTool.FindChild(this.transform, "ImgForbidenSkill").gameObject;
        m_kGoAccelerateForbiden = MyUnityTool.FindChild(this.transform, "ImgForbidenAccelerate").gameObject;

        FullScreenEffectRoot = MyUnityTool.FindChild(this.transform, "RootEffect");
        m_kTextNowIceBulletCount = MyUnityTool.FindChild(this.transform, "TextNowIceBulletCount").GetComponent<Text>();
        m_kNodeIceBullet = MyUnityTool.FindChild(this.transform, "NodeIceBullet").gameObject;
        m_kImgIceBulletProgress = MyUnityTool.FindChild(this.transform, "SkillCDProgressBullet").GetComponent<UnityEngine.UI.OverrideImage>();
        m_kIceBulletBg = MyUnityTool.FindChild(this.transform, "SkillCDBgBullet").gameObject;
        m_kSkillTextCDBullet = MyUnityTool.FindChild(this.transform, "SkillTextCDBullet").GetComponent<UnityEngine.UI.Text>();
        // Stays hidden until SetIceBulletCDTime or SetIceBulletProgress turns it on.
        m_kSkillTextCDBullet.gameObject.SetActive(false);

        m_ListHandle = MyUnityTool.FindChild(this.transform, "RankList").GetComponent<UIFixedListHandle>();
        m_SpriteControlWiFi = MyUnityTool.FindChild(this.transform, "ImageWiFi").GetComponent<UILuaImageHandle>();
        m_TextPing = MyUnityTool.FindChild(this.transform, "TextPing").GetComponent<Text>();
        m_BattleTime = MyUnityTool.FindChild(this.transform, "TextLeftTime").GetComponent<Text>();
        // Left blank until the first UpdateBattleTime call.
        m_BattleTime.text = string.Empty;
        m_TextPlayerProtect = MyUnityTool.FindChild(this.transform, "TextPlayerProtect");
        m_TextKillCount = MyUnityTool.FindChild(this.transform, "TextKillCnt").GetComponent<Text>();
        m_TextKillCount.text = "0";
        m_TextDeathCount = MyUnityTool.FindChild(this.transform, "TextDeadCnt").GetComponent<Text>();
        m_TextDeathCount.text = "0";
        m_BadNetTips = MyUnityTool.FindChild(this.transform, "BadNetTips");
        if (m_BadNetTips != null)
        {
            m_BadNetTips.gameObject.SetActive(false);
        }
        Transform kTransAccelerate = MyUnityTool.FindChild(this.transform, "BtnAccelerate");
        m_kCompHandlerAccelerate = kTransAccelerate.GetComponent<UILuaButtonHandle>();
        m_kGoSkillCDImageBg = MyUnityTool.FindChild(this.transform, "SkillCDBg").gameObject;
        m_kGoSkillCDImage = MyUnityTool.FindChild(this.transform, "SkillCDProgress").GetComponent<UnityEngine.UI.OverrideImage>();
        m_kTextSkillCD = MyUnityTool.FindChild(this.transform, "SkillTextCD").GetComponent<UnityEngine.UI.Text>();
        m_kButtonSkill = MyUnityTool.FindChild(this.transform, "BtnSkill").GetComponent<UnityEngine.UI.Button>();
        // When this runs, the accelerate handler has been found but m_kCompHandlerSkill has not.
        // In either branch of UpdateSkillBtnState, that null check therefore skips the
        // skill-button part here.
        UpdateSkillBtnState(false);
        Transform kTransSkill = MyUnityTool.FindChild(this.transform, "BtnSkill");
        m_kCompHandlerSkill = kTransSkill.GetComponent<UILuaButtonHandle>();
        m_kGoAccelerateCDImageBg = MyUnityTool.FindChild(this.transform, "ImageAccelerateCD").gameObject;
        m_kGoAccelerateCDImage = MyUnityTool.FindChild(this.transform, "image_progress").GetComponent<UnityEngine.UI.OverrideImage>();
        m_kTextAccelerateCD = MyUnityTool.FindChild(this.transform, "TextCDTime").GetComponent<UnityEngine.UI.Text>();
        m_kButtonAccelerate = MyUnityTool.FindChild(this.transform, "BtnAccelerate").GetComponent<UnityEngine.UI.Button>();
        m_ImageSkillIcon = MyUnityTool.FindChild(this.transform, "SkillIcon").GetComponent<UILuaImageHandle>();

        m_MiniMap = MyUnityTool.FindChild(this.transform, "MiniMap").GetComponent<UIMiniMap>();
        
        // The minimap is shown only when a battle exists and asks for it. With no current battle
        // it starts hidden.
        if (BattleManager.CurrentBattle != null)
        {
            if (BattleManager.CurrentBattle.IsShowMiniMap())
            {
                ShowMiniMap();
            }
            else
            {
                HideMiniMap();
            }
        }
        else
        {
            HideMiniMap();
        }

        m_RotationRoller = MyUnityTool.FindChild(this.transform, "RotationRoller").GetComponent<UILuaControlHandle>();

        // Runs last because SetIceBulletHide and InitSkillIcon use the skill handler and
        // ice-bullet node found above.
        Init();
    }
    
    /// <summary>
    /// Searches for the node on every call instead of using a stored field.
    /// </summary>
    public void ShowNameRoot(bool show)
    {
        MyUnityTool.FindChild(this.transform, "PlayerNameRoot").gameObject.SetActive(show);
    }

    /// <summary>
    /// Kill and death counts and the skill icon are set only when a battle with room data exists.
    /// Ice-bullet visibility depends only on the main player's model being present.
    /// </summary>
    void Init()
    {
        if (BattleManager.CurrentBattle != null && BattleManager.CurrentBattle.GetRoomData() != null)
        {
            Battle.RoomData roomData = BattleManager.CurrentBattle.GetRoomData();
            UpdateKillDeathInfo(roomData.mainPlayerKillCount, roomData.mainPlayerDeathCount);
            InitSkillIcon();
        }

        ModelUnit kModle = ModelManager.Instance.GetMainPlayerModelUnit();
        if (kModle != null)
        {
            // The ice-bullet node is shown only for skill ID 1008 while the player is in the
            // NotProtect state. Any other skill or protect state hides it.
            if (kModle.m_SkillID == 1008)
            {
                if (kModle.m_ProtectState == (int)Model.FlagBornProtect.NotProtect)
                {
                    SetIceBulletHide(false);
                }
                else
                {
                    SetIceBulletHide(true);
                }
            }
            else
            {
                SetIceBulletHide(true);
            }
        }
    }

    void OnDestroy()
    {
        m_bInited = false;
        Instance = null;
    }

    /// <summary>
    /// One flag drives both overlays, so the skill and accelerate buttons are always marked
    /// forbidden or allowed together.
    /// </summary>
    public void ShowSkillForbiden(bool argActive)
    {
        m_kGoAccelerateForbiden.SetActive(argActive);
        m_kGoSkillForbiden.SetActive(argActive);
    }

    /// <summary>
    /// Rebuilds the rank list. Ranked rows come first, capped at
    /// SystemConfig.MaxBattleRankListItemNum, and are followed by one row for the main player when
    /// mainPlayerItem is given. For example, with a cap of 10, 12 items and a player item, rows 1
    /// to 10 come from listItem and row 11 is the player's.
    /// </summary>
    public void UpdateRankList(List<Battle.RankItem> listItem, Battle.RankItem mainPlayerItem, UInt32 mvpEntityID)
    {
        string resName = ConfigManager.GetResPath("BattleRankListItem");
        int rankCount = listItem.Count;

        if (rankCount > SystemConfig.MaxBattleRankListItemNum)
        {
            rankCount = SystemConfig.MaxBattleRankListItemNum;
        }

        // The player's own row, after the ranked rows; with no item of the player's it never shows.
        int mainRow = rankCount + 1;
        if (mainPlayerItem != null)
        {
            // Adds the player's row to the count passed to Create. Without a player item, no index
            // ever reaches mainRow.
            ++rankCount;
        }

        // Read once here and captured by the render callback. This needs a current battle, which
        // this method does not check.
        bool isTeam = BattleManager.CurrentBattle.IsTeamBattle();
        // Called by the list handle for each row. The index starts at 1, since ranked rows read
        // listItem[index - 1].
        Action<int, Transform> OnItemRender = (int index, Transform tran) =>
        {
            Battle.RankItem item = null;

            if (index < mainRow)
            {
                item = listItem[index - 1];
            }
            else if (index == mainRow)
            {
                item = mainPlayerItem;
            }

            // Any row without an item, such as a null entry in listItem, is hidden instead of
            // drawn.
            if (item == null)
            {
                tran.gameObject.SetActive(false);
                return;
            }

            OverrideImage imageRank = MyUnityTool.FindChild(tran, "ImageRank").GetComponent<OverrideImage>();

            // Ranked rows with rank 1 to 3 get a trophy sprite from the row's SpriteContainer. Any
            // other rank of 3 or less falls to the default case and hides the image.
            if (item.rank <= 3 && index != mainRow)
            {
                imageRank.gameObject.SetActive(true);
                SpriteContainer container = imageRank.GetComponent<SpriteContainer>();

                switch (item.rank)
                {
                    case 1:
                        imageRank.sprite = container.GetSprite("first");
                        break;
                    case 2:
                        imageRank.sprite = container.GetSprite("second");
                        break;
                    case 3:
                        imageRank.sprite = container.GetSprite("third");
                        break;
                    default:
                        imageRank.gameObject.SetActive(false);
                        break;
                }

                // The MVP sprite replaces the trophy. An mvpEntityID of 0 never matches, so 0
                // means no MVP row.
                if (item.entityID == mvpEntityID && mvpEntityID != 0)
                {
                    imageRank.sprite = container.GetSprite("mvp");
                }

                imageRank.SetNativeSize();
            }
            else if (index != mainRow && item.entityID == mvpEntityID && mvpEntityID != 0)
            {
                // Ranked rows below third place show the icon only when they are the MVP.
                imageRank.gameObject.SetActive(true);
                SpriteContainer container = imageRank.GetComponent<SpriteContainer>();
                imageRank.sprite = container.GetSprite("mvp");
                imageRank.SetNativeSize();
            }
            else
            {
                imageRank.gameObject.SetActive(false);
            }

            Text textRank = MyUnityTool.FindChild(tran, "TextRank").GetComponent<Text>();
            Text textMass = MyUnityTool.FindChild(tran, "TextMass").GetComponent<Text>();
            Text textName = MyUnityTool.FindChild(tran, "TextName").GetComponent<Text>();
            Transform tranCuttingLine = MyUnityTool.FindChild(tran, "ImageCuttingLine");

            // Rank, mass and name are always written. Colour and visibility below decide which of
            // them the player actually sees.
            textRank.text = item.rank.ToString();
            textMass.text = item.blockNum.ToString() ;
            textName.text = item.name;
           
            if (index < mainRow)
            {
                tranCuttingLine.gameObject.SetActive(false);
                // In team battles, teammates of the main player are coloured green ahead of the
                // rank colours. The transparent-rank step below still applies, so a teammate in
                // second place gets green name and mass but no visible rank number.
                if(isTeam && mainPlayerItem != null && item.teamID == mainPlayerItem.teamID)
                {
                    textRank.color = Color.green;
                    textName.color = Color.green;
                    textMass.color = Color.green;
                }
                else if (item.rank == 1)
                {
                    textRank.color = m_Rank1stColor;
                    textName.color = m_Rank1stColor;
                    textMass.color = m_Rank1stColor;
                }
                else if (item.rank == 2)
                {
                    textRank.color = m_Rank2ndColor;
                    textName.color = m_Rank2ndColor;
                    textMass.color = m_Rank2ndColor;
                }
                else if (item.rank == 3)
                {
                    textRank.color = m_Rank3rdColor;
                    textName.color = m_Rank3rdColor;
                    textMass.color = m_Rank3rdColor;
                }
                else
                {
                    textRank.color = Color.white;
                    textName.color = Color.white;
                    textMass.color = Color.white;
                }
                    
                // 名次带奖杯或为MVP时隐藏数字
                if(item.rank <= 3)
                {
                    textRank.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                }

                if (index != mainRow && item.entityID == mvpEntityID && mvpEntityID != 0)
                {
                    textRank.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                }

                // For ranked rows, mass is hidden whenever a battle is current. Only the player's
                // own row shows it.
                if (BattleManager.CurrentBattle != null)
                {
                    textMass.gameObject.SetActive(false);
                }
            }
            // 倒数第一行,玩家自己
            else if (index == mainRow)
            {
                // The divider appears only when at least one ranked row sits above the player's
                // row, since mainRow is 1 when the ranked part is empty.
                tranCuttingLine.gameObject.SetActive(mainRow > 1);
                textRank.color = m_MainPlayerColor;
                textName.color = m_MainPlayerColor;
                textMass.color = m_MainPlayerColor;

                textMass.gameObject.SetActive(true);
            }
        };

        // The row count includes the player's row when present. Rows are filled through the
        // callback, not here.
        m_ListHandle.Create(resName, rankCount, OnItemRender);
    }

    public void ClearRankList()
    {
        m_ListHandle.Clear();
    }

    /// <summary>
    /// Splits whole seconds into minutes and seconds, each padded to two digits. For example, 125
    /// becomes "02:05" and 3600 becomes "60:00".
    /// </summary>
    public void UpdateBattleTime(int leftTime)
    {
        int minute = leftTime / 60;
        int second = leftTime % 60;
        m_BattleTime.text = string.Format("{0:D2}:{1:D2}", minute, second);
    }

    /// <summary>
    /// Icon and text colour always follow the thresholds. The bad-network tip is only switched
    /// while the battle is still running.
    /// </summary>
    public void UpdatePingNum(int pingNum)
    {
        if (pingNum > m_PingThresholdRed)
        {
            m_SpriteControlWiFi.SetSprite("red");
            m_TextPing.color = Color.red;
        }
        else if (pingNum > m_PingThresholdYellow)
        {
            m_SpriteControlWiFi.SetSprite("yellow");
            m_TextPing.color = Color.yellow;
        }
        else
        {
            m_SpriteControlWiFi.SetSprite("green");
            m_TextPing.color = Color.green;
        }

        m_TextPing.text = string.Format("{0}ms", pingNum);
        // After m_IsGameOver is set, or with no current battle, the tip keeps whatever state it
        // last had.
        if (BattleManager.CurrentBattle != null && !BattleManager.CurrentBattle.m_IsGameOver)
        {
            if (pingNum > m_PingThresholdRed)
            {
                if (m_BadNetTips != null)
                {
                    m_BadNetTips.gameObject.SetActive(true);
                }
            }
            else
            {
                if (m_BadNetTips != null)
                {
                    m_BadNetTips.gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Enables or greys the button the main player's skill uses. The accelerate button is used for
    /// accelerate skills and the skill button otherwise. With no player model, both buttons are
    /// set.
    /// </summary>
    public void UpdateSkillBtnState(bool argCanClick)
    {
        ModelUnit kModle = ModelManager.Instance.GetMainPlayerModelUnit();
        if (kModle != null)
        {
            ModelUnit kMainPlayerModle = ModelManager.Instance.GetMainPlayerModelUnit();
            if (kModle.IsAccelerateSkill())
            {
                if (m_kCompHandlerAccelerate != null)
                {
                    // While the player is silenced, the accelerate button is left as it is.
                    if (!kMainPlayerModle.m_bSilence)
                    {
                        SetAccelerateButtonInteractive(argCanClick);
                        SetAccelerateButtonGray(!argCanClick);
                    }
                }
            }
            else
            {
                if (null != m_kCompHandlerSkill)
                {
                    // For skill 1008, the ice-bullet node is hidden when the button cannot be
                    // clicked. Through SetIceBulletHide, that also sets the skill button's grey
                    // state.
                    if (kMainPlayerModle != null && kMainPlayerModle.m_SkillID == 1008)
                    {
                        SetIceBulletHide(!argCanClick);
                    }
                   
                    // For skill 1003, or while silenced, the skill button's interactivity and grey
                    // state are not changed here.
                    if (kMainPlayerModle.m_SkillID != 1003 && !kMainPlayerModle.m_bSilence)
                    {
                        SetSkillButtonInteractive(argCanClick);
                        SetSkillButtonGray(!argCanClick);
                    }
                }
            }
        }
        else
        {
            // With no player model, there is no skill type to choose by, so both buttons get the
            // same state.
            if (m_kCompHandlerAccelerate != null)
            {
                SetAccelerateButtonInteractive(argCanClick);
                SetAccelerateButtonGray(!argCanClick);
            }

            if (m_kCompHandlerSkill != null)
            {
                SetSkillButtonInteractive(argCanClick);
                SetSkillButtonGray(!argCanClick);
            }
        }
    }

    /// <summary>
    /// Each label is written only if it was found. The counts are shown as plain unsigned numbers.
    /// </summary>
    public void UpdateKillDeathInfo(uint killCount, uint deathCount)
    {
        if (m_TextKillCount != null)
        {
            m_TextKillCount.text = killCount.ToString();
        }

        if (m_TextDeathCount != null)
        {
            m_TextDeathCount.text = deathCount.ToString();
        }
    }

    /// <summary>
    /// A positive value starts or restarts the accelerate countdown from zero and locks the button.
    /// Zero or a negative value stops it and unlocks the button at once.
    /// </summary>
    public void SetAccelerateCD(float argCD)
    {
        if(argCD > 0)
        {
            m_fCDOfAccelerateElapsed = 0.0f;
            m_bShowNowAccelerateCD = true;
            m_fCDOfAccelerateInterval = argCD;
            m_kGoAccelerateCDImage.gameObject.SetActive(true);
            m_kGoAccelerateCDImageBg.SetActive(true);
            m_kTextAccelerateCD.gameObject.SetActive(true);
            m_kButtonAccelerate.interactable = false;
        }
        else
        {
            m_bShowNowAccelerateCD = false;
            m_kGoAccelerateCDImage.gameObject.SetActive(false);
            m_kGoAccelerateCDImageBg.SetActive(false);
            m_kTextAccelerateCD.gameObject.SetActive(false);
            m_kButtonAccelerate.interactable = true;

        }
    }

    /// <summary>
    /// Same contract as SetAccelerateCD, for the skill button and its countdown.
    /// </summary>
    public void SetSkillCD(float argCD)
    {
        if (argCD > 0)
        {
            m_fCDOfSkillElapsed = 0.0f;
            m_bShowNowSkillCD = true;
            m_fCDOfSkillInterval = argCD;
            m_kGoSkillCDImage.gameObject.SetActive(true);
            m_kGoSkillCDImageBg.SetActive(true);
            m_kTextSkillCD.gameObject.SetActive(true);
            m_kButtonSkill.interactable = false;
        }
        else
        {
            m_bShowNowSkillCD = false;
            m_kGoSkillCDImage.gameObject.SetActive(false);
            m_kGoSkillCDImageBg.SetActive(false);
            m_kTextSkillCD.gameObject.SetActive(false);
            m_kButtonSkill.interactable = true;
        }
    }

    /// <summary>
    /// Plays the configured skill-ready effect, anchored to the accelerate button's own transform.
    /// </summary>
    void OnAcceleratePreparedEffect()
    {
        m_kCompHandlerAccelerate.PlayUIEffect(SystemConfig.SkillReadyEffectID, m_kCompHandlerAccelerate.transform);
    }

    /// <summary>
    /// Same skill-ready effect, anchored to the skill button's transform.
    /// </summary>
    void OnSkillPreparedEffect()
    {
        m_kCompHandlerSkill.PlayUIEffect(SystemConfig.SkillReadyEffectID, m_kCompHandlerSkill.transform);
    }

    /// <summary>
    /// Stops one countdown only, the accelerate one if running, otherwise the skill one. Unlike the
    /// natural end in Update, it leaves that button non-interactable.
    /// </summary>
    public void ClearCD()
    {
        if (m_bShowNowAccelerateCD)
        {
            m_fCDOfAccelerateElapsed = 0.0f;
            m_bShowNowAccelerateCD = false;                    
            m_kGoAccelerateCDImage.gameObject.SetActive(false);
            m_kGoAccelerateCDImageBg.SetActive(false);
            m_kTextAccelerateCD.gameObject.SetActive(false);
            m_kButtonAccelerate.interactable = false;
        }
        else if (m_bShowNowSkillCD)
        {
            m_fCDOfSkillElapsed = 0.0f;
            m_bShowNowSkillCD = false;
            m_kGoSkillCDImage.gameObject.SetActive(false);
            m_kGoSkillCDImageBg.SetActive(false);
            m_kTextSkillCD.gameObject.SetActive(false);
            m_kButtonSkill.interactable = false;
        }
    }

    /// <summary>
    /// Ticks at most one countdown per frame, using the frame's delta time.
    /// </summary>
    public void Update()
    {
        if (m_bInited == true)
        {
            float fDeltaTime = UnityEngine.Time.deltaTime;
            // The else-if means the skill countdown does not advance while an accelerate countdown
            // runs. The skill timer resumes from where it stopped once the accelerate one ends.
            if (m_bShowNowAccelerateCD)
            {
                m_fCDOfAccelerateElapsed += fDeltaTime;
                if (m_fCDOfAccelerateElapsed >= m_fCDOfAccelerateInterval)
                {
                    m_fCDOfAccelerateElapsed = 0.0f;
                    m_bShowNowAccelerateCD = false;                    
                    m_kGoAccelerateCDImage.gameObject.SetActive(false);
                    m_kGoAccelerateCDImageBg.SetActive(false);
                    m_kTextAccelerateCD.gameObject.SetActive(false);
                    m_kButtonAccelerate.interactable = true;
                }
                // Shows whole seconds left, rounded up, and the elapsed fraction. For example,
                // with an interval of 5 and 1.3 elapsed, the text is "4s" and the fill is 0.26.
                m_kTextAccelerateCD.text = UnityEngine.Mathf.Ceil(m_fCDOfAccelerateInterval - m_fCDOfAccelerateElapsed).ToString() + "s";
                m_kGoAccelerateCDImage.fillAmount = m_fCDOfAccelerateElapsed / m_fCDOfAccelerateInterval;
            }else if(m_bShowNowSkillCD)
            {
                m_fCDOfSkillElapsed += fDeltaTime;
                if (m_fCDOfSkillElapsed >= m_fCDOfSkillInterval)
                {
                    m_fCDOfSkillElapsed = 0.0f;
                    m_bShowNowSkillCD = false;
                    m_kGoSkillCDImage.gameObject.SetActive(false);
                    m_kGoSkillCDImageBg.SetActive(false);
                    m_kTextSkillCD.gameObject.SetActive(false);
                    m_kButtonSkill.interactable = true;
                }
                // Same rounding and fill as the accelerate countdown. The interval is always
                // positive here, because SetSkillCD only starts a countdown for values above zero.
                m_kTextSkillCD.text = UnityEngine.Mathf.Ceil(m_fCDOfSkillInterval - m_fCDOfSkillElapsed).ToString() + "s";
                m_kGoSkillCDImage.fillAmount = m_fCDOfSkillElapsed / m_fCDOfSkillInterval;
            }
        }
    }

    /// <summary>
    /// The minimap methods from here on pass their arguments straight to UIMiniMap, indexes
    /// included, without range checks.
    /// </summary>
    public void ShowMiniMap()
    {
        m_MiniMap.ShowHideMiniMap(true);
    }

    public void HideMiniMap()
    {
        m_MiniMap.ShowHideMiniMap(false);
    }

    public void SetMiniMapMainPlayerPos(float x, float y)
    {
        m_MiniMap.SetMainPlayerPos(x, y);
    }

    public void SetMiniMapTeammatePos(int index, float x, float y)
    {
        m_MiniMap.SetTeammatePos(index, x, y);
    }

    public void HideMiniMapTeammatePos(int index)
    {
        m_MiniMap.HideTeammatePos(index);
    }

    public void SetMiniMapSteelGearPos(int index, float x, float y)
    {
        m_MiniMap.SetSteelGearPos(index, x, y);
    }

    public void HideMiniMapSteelGearPos(int index)
    {
        m_MiniMap.HideSteelGearPos(index);
    }

    public void SetMiniMapTop1Pos(float x, float y)
    {
        m_MiniMap.SetTop1Pos(x, y);
    }

    public void SetMiniMapTop2Pos(float x, float y)
    {
        m_MiniMap.SetTop2Pos(x, y);
    }

    public void HideMiniMapTop1Pos()
    {
        m_MiniMap.HideTop1Pos();
    }

    public void HideMiniMapTop2Pos()
    {
        m_MiniMap.HideTop2Pos();
    }

    /// <summary>
    /// Plays the configured notify effect at the given minimap position, then shows the text for
    /// the notification type.
    /// </summary>
    public void ShowBattleInfoNotify(float posX, float posY,
        BattleInfoNotifyType type, string tips)
    {
        m_MiniMap.ShowNotifyPosEffect(SystemConfig.MiniMapNotifyEffectID, posX, posY);
        m_MiniMap.ShowNotifyText(type, tips);
    }

    /// <summary>
    /// Direction and speed are passed unchanged to the rotation control, which keeps rotating until
    /// StopRotationRoller.
    /// </summary>
    public void StartRotationRoller(Vector3 dir, float speed)
    {
        m_RotationRoller.StartRotating(dir, speed);
    }

    public void StopRotationRoller()
    {
        m_RotationRoller.StopRotating();
    }
    private void InitSkillButtonIcon(string spritePath)
    {
        m_ImageSkillIcon.Image = spritePath;
    }
    /// <summary>
    /// Hiding the node un-greys the skill button, and showing it greys the button. For example,
    /// SetIceBulletHide(false) shows the counter and greys the skill button.
    /// </summary>
    public void SetIceBulletHide(bool hide)
    {
        m_kNodeIceBullet.SetActive(!hide);
        m_kCompHandlerSkill.SetGray(!hide);
    }
    public void SetIceBulletCount(int count)
    {
        m_kTextNowIceBulletCount.text = count.ToString();
    }
    /// <summary>
    /// The cooldown background and seconds label are shown only when no bullets are left. The
    /// seconds value is always written, even while hidden.
    /// </summary>
    public void SetIceBulletCDTime(int seconds,int count)
    {
        if (count == 0)
        {
            m_kIceBulletBg.SetActive(true);
            m_kSkillTextCDBullet.gameObject.SetActive(true);
        }
        else
        {
            m_kIceBulletBg.SetActive(false);
            m_kSkillTextCDBullet.gameObject.SetActive(false);
        }
        m_kSkillTextCDBullet.text = seconds.ToString();
    }
    /// <summary>
    /// The fill is inverted from progress. For example, a percent of 0.25 gives a fill of 0.75. At
    /// 1 or more, the whole cooldown display is hidden.
    /// </summary>
    public void SetIceBulletProgress(float percent)
    {
        m_kImgIceBulletProgress.fillAmount = 1-percent;
        if (percent >= 1.0f)
        {
            m_kIceBulletBg.SetActive(false);
            m_kImgIceBulletProgress.gameObject.SetActive(false);
            m_kSkillTextCDBullet.gameObject.SetActive(false);
        }
        else
        {
            m_kIceBulletBg.SetActive(true);
            m_kImgIceBulletProgress.gameObject.SetActive(true);
            m_kSkillTextCDBullet.gameObject.SetActive(true);
        }
    }
    public void SetSkillButtonActive(bool active)
    {
        m_kCompHandlerSkill.gameObject.SetActive(active);
    }

    public void SetAccelerateButtonActive(bool active)
    {
        m_kCompHandlerAccelerate.gameObject.SetActive(active);
    }

    public void SetAccelerateButtonGray(bool isGray)
    {
        m_kCompHandlerAccelerate.SetGray(isGray);
    }

    public void SetSkillButtonGray(bool gray)
    {
        m_kCompHandlerSkill.SetGray(gray);
    }

    public void SetSkillButtonInteractive(bool interactive)
    {
        m_kCompHandlerSkill.Interactable = interactive;
    }

    public void SetAccelerateButtonInteractive(bool interactive)
    {
        m_kCompHandlerAccelerate.Interactable = interactive;
    }
    /// <summary>
    /// Chooses which of the two buttons is visible from the main player's skill type and sets the
    /// skill icon. It does nothing when there is no player model.
    /// </summary>
    public void InitSkillIcon()
    {
        ModelUnit currentModle = Singleton<ModelManager>.Instance.GetMainPlayerModelUnit();
        if (currentModle == null)
        {
            return;
        }

        if (currentModle.IsAccelerateSkill())
        {
            SetSkillButtonActive(false);
            SetAccelerateButtonActive(true);
        }
        else
        {
            // The config is fetched before the ice-bullet branch and its icon path is used after
            // it. This relies on GetSkillConfig returning a config for the player's skill ID.
            ConfigManager.SkillConfig skillConfig = ConfigManager.GetSkillConfig(currentModle.m_SkillID, true);
            if (currentModle.m_SkillID == 1008)
            {
                ModelUnit kModelUnit = ModelManager.Instance.GetMainPlayerModelUnit();
                if (kModelUnit.m_ProtectState == (int)Model.FlagBornProtect.NotProtect)
                {
                    // Same protect-state rule as Init. Here only the skill button is greyed and
                    // its interactivity is left alone.
                    m_kNodeIceBullet.gameObject.SetActive(true);
                    SetSkillButtonGray(true);
                }
                else
                {
                    m_kNodeIceBullet.gameObject.SetActive(false);
                }
            }
            else
            {
                m_kNodeIceBullet.gameObject.SetActive(false);
            }
            InitSkillButtonIcon(skillConfig.iconPath);
            // For skill 1003, the skill button's visibility is left unchanged. Every other
            // non-accelerate skill makes it visible.
            if (currentModle.m_SkillID == 1003)
            {
            }
            else
            {
                SetSkillButtonActive(true);
            }

            // For any non-accelerate skill, the accelerate button is hidden, so only one of the
            // two buttons is shown at a time.
            SetAccelerateButtonActive(false);
        }
    }
}
