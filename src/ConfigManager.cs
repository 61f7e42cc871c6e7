/*
 * Holds the game's configuration tables, which Lua pushes in through SLua. Each Set method walks a
 * LuaTable of rows, converts the fields into a small config object and stores it in a static
 * dictionary. Lua numbers arrive boxed as double, so they are cast through double before becoming
 * int, uint or float. The Get methods look those dictionaries up and return null when the key is
 * absent, most of them logging an error. All state is static and shared, and a Set call only adds
 * or overwrites entries, so a getter sees data only after the matching Set has run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using SLua;

[CustomLuaClass]
public class ConfigManager
{
    #region 皮肤配置
    [DoNotToLua]
    public class SkinBlockSpriteConfig
    {
        /// <summary>
        /// Acts as a size threshold: GetSkinSpriteName returns the first entry whose blockSize is
        /// at least the requested size.
        /// </summary>
        public int blockSize;
        public string spriteName;
    }
    [DoNotToLua]
    public class SkinConfig
    {
        public string atlasName;//皮肤所在图集名称
        public string coreSpriteName;//水晶图名称
        public int animationID;
        public string animationBgSpriteName;
        /// <summary>
        /// Filled in the order spriteName1, spriteName2 and so on, and every lookup below depends
        /// on that order.
        /// </summary>
        public List<SkinBlockSpriteConfig> listBlock = new List<SkinBlockSpriteConfig>();
    }
    private static Dictionary<string, string> m_DictResPathConfig = new Dictionary<string, string>();
    /// <summary>
    /// Null means not resolved yet; see the getter below for when it stays null.
    /// </summary>
    private static string m_ModelPath = null;
    private static Dictionary<int, SkinConfig> m_DictSkinConfig = new Dictionary<int, SkinConfig>();

    public static string ModelPath
    {
        get
        {
            // GetResPath returns null for an unknown key, so until "ModelPath" has been loaded the
            // cache stays null and the lookup is retried on every read.
            if(m_ModelPath == null)
            {
                m_ModelPath = GetResPath("ModelPath");
            }

            return m_ModelPath;
        }
    }
    #endregion


    #region 特效配置

    public class EffectConfig
    {
        public string filePath;
        public string parentPath;
        public float delayTime;
        public float duration;
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localRotation = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public EffectLoopMode loopMode;
        public float loopTime;
    }

    private static Dictionary<int, EffectConfig> m_DictEffectCfg = new Dictionary<int, EffectConfig>();

    #endregion

    #region 动画配置
    public class AnimationConfig
    {
        public int animationThreshold;
        public string animationResPath;
        public bool isFollowRotation;
    }

    private static Dictionary<int, AnimationConfig> m_DictAnimationCfg = new Dictionary<int, AnimationConfig>();
    #endregion

    #region buff系统
    public class BuffConfig
    {
        public int effectID;
        public string showbufficon;
        /// <summary>
        /// This default holds only for instances built outside SetBuffConfig, which always
        /// overwrites it from duration_ms.
        /// </summary>
        public float duration = 1000;
    }

    private static Dictionary<int, BuffConfig> m_DictBuffCfg = new Dictionary<int, BuffConfig>();
    #endregion

    #region 技能系统
    public class SkillConfig
    {
        public string iconPath;
        public int attackEffectID;
        public int clip_recover_time_ms;
        public int hitEffectID;
        public bool isPassiveSkill;
        //描述文本ID
        public int descriptionTextID;
        /// <summary>
        /// Parsed by SetSkillConfig from the bracketed block_paras string.
        /// </summary>
        public int[] blockParams;
    }
    private static Dictionary<uint, SkillConfig> m_DictSkillCfg = new Dictionary<uint, SkillConfig>();
    #endregion

    #region 技能缓存参数表
    public class SkillParamConfig
    {
        public UInt32 id;
        public float cd;
    };

    private static Dictionary<uint, SkillParamConfig> m_DictSkillParamCfg = new Dictionary<uint, SkillParamConfig>();
    #endregion

    #region 英雄信息表
    public class HeroConfig
    {
        public uint skillID; 
        public uint soundID;
		public uint battleIdentEffect;
    };

    private static Dictionary<uint, HeroConfig> m_DictHeroCfg = new Dictionary<uint, HeroConfig>();
    #endregion

    #region 获取资源路径配置

    public static void SetResPathConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            int idx = (int)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;
            string key = (string)tbl["key"];
            string value = (string)tbl["value"];

            // Storage is keyed by the row's "key" field, not by its index, so a later row with the
            // same key replaces an earlier one.
            m_DictResPathConfig[key] = value;
        }
    }

    /// <summary>
    /// 根据配置表中的配置key获取值
    /// </summary>
    public static string GetResPath(string key)
    {
        // Returns null for an unknown key without logging, unlike most getters in this class.
        if(m_DictResPathConfig.ContainsKey(key))
        {
            return m_DictResPathConfig[key];
        }
        return null;
    }
    #endregion

    #region 皮肤配置

    public static void SetSkinConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            // A Lua number arrives as a boxed double, so it must be unboxed as double before
            // narrowing; a value of 3.0 becomes 3.
            int idx = (int)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;
            string atlasName = (string)tbl["atlasName"];

            SkinConfig config = new SkinConfig();
            config.atlasName = atlasName;

            // Reads up to ten numbered pairs and stops at the first missing spriteName, so a gap
            // ends the list: rows with spriteName1, spriteName2 and spriteName4 produce two
            // blocks.
            for (int i = 1; i <= 10; ++i)
            {
                string key = string.Format("spriteName{0}", i);
                string keySize = string.Format("blockSize{0}", i);

                System.Object spriteNameFromTable = tbl[key];
                if (spriteNameFromTable == null)
                {
                    break;
                }

                string spriteName = (string)tbl[key];
                // The matching blockSize must be present whenever spriteName is, because unboxing
                // a missing value as double throws and aborts the rest of the load.
                int blockSize = (int)((double)tbl[keySize]);

                SkinBlockSpriteConfig blockConfig = new SkinBlockSpriteConfig();
                blockConfig.blockSize = blockSize;
                blockConfig.spriteName = spriteName;

                config.listBlock.Add(blockConfig);
            }

            config.coreSpriteName = (string)tbl["coreSpriteName"];
            config.animationID = (int)((double)tbl["animationID"]);

            // The background sprite is read only when animationID is positive; otherwise it stays
            // null.
            if (config.animationID > 0)
            {
                config.animationBgSpriteName = (string)tbl["animationBgSpriteName"];
            }

            // A row with the same index replaces the existing skin entry.
            m_DictSkinConfig[idx] = config;
        }
    }

    /// <summary>
    /// 根据皮肤ID获取到配置信息
    /// </summary>
    public static SkinConfig GetSkinConfig(int skinID)
    {
        if(m_DictSkinConfig.ContainsKey(skinID))
        {
            return m_DictSkinConfig[skinID];
        }
        return null;
    }

    //获取皮肤资源
    public static string GetSkinResPath(int skinID)
    {
        if(m_DictSkinConfig.ContainsKey(skinID))
        {
            return m_DictSkinConfig[skinID].atlasName;
        }

        Debug.LogErrorFormat("ConfigManager.GetSkinResPath: SkinID {0} 获取资源路径失败", skinID);
        return null;
    }

    //获取皮肤水晶项配置
    public static void GetSkinHeartResPath(int skinID, out string atlasPath, out string spriteName)
    {
        try
        {
            if(m_DictSkinConfig.ContainsKey(skinID))
            {
                // coreSpriteName is expected as "atlas:sprite", so "A:B" gives atlasPath A and
                // spriteName B. With no colon, resArray[1] throws and the catch below logs it.
                string[] resArray = m_DictSkinConfig[skinID].coreSpriteName.Split(":");
                atlasPath = resArray[0];
                spriteName = resArray[1];
                return;
            }

            Debug.LogErrorFormat("ConfigManager.GetSkinHeartResPath: SkinID {0} 获取资源路径失败", skinID);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        // The out parameters must be assigned on every path. This point is reached both for an
        // unknown skin and after a caught exception, and both leave the outputs null.
        atlasPath = null;
        spriteName = null;
    }
    /// <summary>
    /// Scans listBlock in stored order and returns the first sprite whose blockSize is at least the
    /// request. With sizes 2, 4, 8, a request of 5 gives the size-8 sprite. A request of 10 matches
    /// nothing and falls back to the last entry. An unknown skin or an empty list logs an error and
    /// returns null.
    /// </summary>
    public static string GetSkinSpriteName(int skinID, int blockSize)
    {
        if (m_DictSkinConfig.ContainsKey(skinID))
        {
            List<SkinBlockSpriteConfig> listBlock = m_DictSkinConfig[skinID].listBlock;
            for(int i = 0; i < listBlock.Count; ++i)
            {
                SkinBlockSpriteConfig blockItem = listBlock[i];
                if(blockItem.blockSize >= blockSize)
                {
                    return blockItem.spriteName;
                }
            }

            if(listBlock.Count > 0)
            {
                int index = listBlock.Count - 1;
                string subSpriteName = listBlock[index].spriteName;
                return subSpriteName;
            }
        }

        Debug.LogErrorFormat("ConfigManager.GetSkinSpriteName: skinID:{0} blockSize:{1} 配置错误", skinID, blockSize);
        return null;
    }
    /// <summary>
    /// 获取配置的第一项
    /// </summary>
    public static string GetFirstSkinSpriteName(int skinID)
    {
        if (m_DictSkinConfig.ContainsKey(skinID))
        {
            List<SkinBlockSpriteConfig> listBlock = m_DictSkinConfig[skinID].listBlock;
            for (int i = 0; i < listBlock.Count; ++i)
            {
                SkinBlockSpriteConfig blockItem = listBlock[i];
                // Entries with a null or empty sprite name are skipped, so the result is the first
                // usable name rather than simply listBlock[0].
                if(!String.IsNullOrEmpty(blockItem.spriteName))
                {
                    return blockItem.spriteName;
                }
            }
        }

        Debug.LogErrorFormat("ConfigManager.GetSkinSpriteName: skinID:{0} 配置错误", skinID);
        return null;
    }

    /// <summary>
    /// protectCount is used directly as a list index, clamped to the last entry, so with 3 entries
    /// a protectCount of 5 reads index 2. A negative count, or an empty list where clamping yields
    /// -1, is logged before indexing throws. The catch then logs again and the method returns null.
    /// </summary>
    public static string GetGearSpriteName(int skinID, int protectCount)
    {
        try
        {
            if(m_DictSkinConfig.ContainsKey(skinID))
            {
                SkinConfig config = m_DictSkinConfig[skinID];
                int index = protectCount;
                if(index >= config.listBlock.Count)
                {
                    index = config.listBlock.Count - 1;
                }
                if(index < 0)
                {
                    Debug.LogErrorFormat("ConfigManager.GetGearSpriteName:skinID:{0}, protectCount {1}, index:{2}, config list count:{3}", skinID, protectCount, index, config.listBlock.Count);
                }
                return config.listBlock[index].spriteName;
            }

        }
        catch (Exception)
        {
            Debug.LogErrorFormat("ConfigManager.GetGearSpriteName:skinID:{0}, protectCount {1}", skinID, protectCount);
        }
        return null;
    }
    #endregion

    #region 特效配置

    /// <summary>
    /// Every field is read without checks, so each row must carry all of them with the expected
    /// types. A failed cast throws out of the loop, and rows stored before it stay in the
    /// dictionary.
    /// </summary>
    public static void SetEffectConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            int idx = (int)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;

            EffectConfig config = new EffectConfig();
            config.filePath = (string)tbl["filePath"];
            config.delayTime = (float)((double)tbl["delayTime"]);
            config.duration = (float)((double)tbl["duration"]);
            config.parentPath = (string)tbl["parentPath"];
            config.localPosition = (Vector3)tbl["localPosition"];
            config.localRotation = (Vector3)tbl["localRotation"];
            config.localScale = (Vector3)tbl["localScale"];
            // The numeric mode is narrowed to int before the enum conversion, because a boxed
            // double cannot be cast to the enum directly.
            config.loopMode = (EffectLoopMode)((int)((double)tbl["loopMode"]));
            config.loopTime = (float)((double)tbl["loopTime"]);

            m_DictEffectCfg[idx] = config;
        }
    }

    public static EffectConfig GetEffectConfig(int effectID)
    {
        if (m_DictEffectCfg.ContainsKey(effectID))
        {
            return m_DictEffectCfg[effectID];
        }

        Debug.LogErrorFormat("ConfigManager.GetEffectConfig:effect id {0} 配置不存在", effectID);
        return null;
    }

    #endregion
    #region 动画配置

    public static void SetAnimationConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            int idx = (int)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;

            AnimationConfig cfg = new AnimationConfig();
            cfg.animationThreshold = (int)((double)tbl["animationThreshold"]);
            cfg.animationResPath = (string)tbl["animationResPath"];
            // Unboxing needs a real Lua boolean here; a number or a missing value throws.
            cfg.isFollowRotation = (bool)tbl["isFollowRotation"];
            m_DictAnimationCfg[idx] = cfg;
        }
    }

    /// <summary>
    /// Passing showLog as false lets callers probe for optional entries without an error being
    /// logged; the result is null either way.
    /// </summary>
    public static AnimationConfig GetAnimationConfig(int id, bool showLog = true)
    {
        if(m_DictAnimationCfg.ContainsKey(id))
        {
            return m_DictAnimationCfg[id];
        }
        if(showLog)
        {
            Debug.LogErrorFormat("ConfigManager.GetAnimationConfig:id {0} 配置不存在", id);
        }
        
        return null;
    }

    #endregion
    #region buff配置

    public static void SetBuffConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            int idx = (int)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;

            BuffConfig cfg = new BuffConfig();
            // The duration_ms column goes straight into duration, replacing the 1000 default; no
            // unit conversion is applied.
            cfg.duration = (float)((double)tbl["duration_ms"]);
            cfg.effectID = (int)((double)tbl["effectID"]);
            cfg.showbufficon = (string)tbl["show_buff_icon"];
            m_DictBuffCfg[idx] = cfg;
        }
    }

    public static BuffConfig GetBuffConfig(int id, bool showLog = true)
    {
        if (m_DictBuffCfg.ContainsKey(id))
        {
            return m_DictBuffCfg[id];
        }

        if (showLog)
        {
            Debug.LogErrorFormat("ConfigManager.GetBuffConfig:id {0} 配置不存在", id);
        }
        return null;
    }
    #endregion

    #region 技能配置

    public static void SetSkillConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            // Skill keys are stored as uint, so lookups must use the same unsigned ids.
            uint idx = (uint)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;

            SkillConfig cfg = new SkillConfig();
            cfg.descriptionTextID = (int)((double)tbl["description"]);
            cfg.clip_recover_time_ms = (int)((double)tbl["clip_recover_time_ms"]);
            cfg.iconPath = (string)tbl["skillIconName"];
            cfg.attackEffectID = (int)((double)tbl["attackEffectID"]);
            cfg.hitEffectID = (int)((double)tbl["hitEffectID"]);
            cfg.isPassiveSkill = (bool)tbl["isPassiveSkill"];

            //解析技能参数
            string blockParamStr = (string)tbl["block_paras"];
            // block_paras is expected to be wrapped in one character at each end, so "[1,2,3]"
            // becomes "1,2,3" and then {1, 2, 3}. An input of "[]" leaves a single empty element
            // that int.Parse rejects, and a string shorter than two characters makes Substring
            // throw.
            blockParamStr = blockParamStr.Substring(1, blockParamStr.Length - 2);
            string[] arr = blockParamStr.Split(",");
            int len = arr.Length;
            cfg.blockParams = new int[len];
            for (int i = 0; i < len; ++i)
            {
                cfg.blockParams[i] = int.Parse(arr[i]);
            }
            m_DictSkillCfg[idx] = cfg;
        }
    }

    public static SkillConfig GetSkillConfig(uint id, bool showLog = true)
    {
        if (m_DictSkillCfg.ContainsKey(id))
        {
            return m_DictSkillCfg[id];
        }

        if (showLog)
        {
            Debug.LogErrorFormat("ConfigManager.GetSkillConfig:id {0} 配置不存在", id);
        }
        return null;
    }

    /// <summary>
    /// 获取技能的攻击特效ID
    /// </summary>
    public static int GetSkillAttackEffectID(uint skillID)
    {
        // Returns 0 when the skill is unknown, after GetSkillConfig has logged, so callers cannot
        // tell a missing skill from one configured with effect id 0.
        SkillConfig config = GetSkillConfig(skillID);
        if (config != null)
        {
            return config.attackEffectID;
        }
        return 0;
    }

    /// <summary>
    /// 获取技能的特效信息
    /// </summary>
    public static EffectConfig GetSkillAttackEffectConfig(uint skillID)
    {
        SkillConfig skillConfig = GetSkillConfig(skillID);
        if (skillConfig != null)
        {
            // Chains the two lookups, and either stage can log when its entry is missing.
            return GetEffectConfig(skillConfig.attackEffectID);
        }
        return null;
    }
    #endregion

    #region 技能缓存参数表
    public static void SetSkillParamConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            uint idx = (uint)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;

            SkillParamConfig cfg = new SkillParamConfig();
            // The row's own id column is stored separately from the dictionary key idx, and
            // nothing here checks that they match.
            cfg.id = (uint)((double)tbl["id"]);
            // The cd_ms column is copied as is into cd, in milliseconds.
            cfg.cd = (float)((double)tbl["cd_ms"]);
            
            m_DictSkillParamCfg[idx] = cfg;
        }
    }

    public static SkillParamConfig GetSkillParamConfig(uint id, bool showLog = true)
    {
        if (m_DictSkillParamCfg.ContainsKey(id))
        {
            return m_DictSkillParamCfg[id];
        }

        if (showLog)
        {
            Debug.LogErrorFormat("ConfigManager.GetSkillParamConfig:id {0} 配置不存在", id);
        }
        return null;
    }
    #endregion

    #region 英雄信息
    public static void SetHeroConfig(LuaTable table)
    {
        foreach (LuaTable.TablePair data in table)
        {
            uint idx = (uint)((double)data.key);
            LuaTable tbl = (LuaTable)data.value;

            HeroConfig cfg = new HeroConfig();
            // The ActiveskillsId column becomes skillID, as a uint like the skill dictionary's
            // keys.
            cfg.skillID = (uint)((double)tbl["ActiveskillsId"]);
            cfg.soundID = (uint)((double)tbl["soundId"]);
			cfg.battleIdentEffect = (uint)((double)tbl["battle_ident_effect"]);

            m_DictHeroCfg[idx] = cfg;
        }
    }

    public static HeroConfig GetHeroConfig(uint id, bool showLog = true)
    {
        if (m_DictHeroCfg.ContainsKey(id))
        {
            return m_DictHeroCfg[id];
        }

        if (showLog)
        {
            Debug.LogErrorFormat("ConfigManager.GetHeroConfig:id {0} 配置不存在", id);
        }
        return null;
    }
    #endregion
}
