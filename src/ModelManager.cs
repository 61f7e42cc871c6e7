/*
 * Keeps one ModelUnit per entity ID and builds and tears down each unit's Model GameObject, then
 * passes gameplay calls from the rest of the game on to that unit or Model. Setup takes two steps:
 * CreateEntityModelUnit or CreateModelUnit registers the unit, then CreateModel loads the object
 * asynchronously, moving the unit's state from LoadingModel to LoadingSkin to Loaded. A destroy
 * request that arrives mid-load only marks the unit DestroyWhenLoading; the pending load callback
 * later finishes the teardown through DestroyModel. Food objects are recycled through a stack pool
 * that a TickCache coroutine refills and that DestroyFood feeds instead of destroying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModelManager : Singleton<ModelManager>
{
    /// <summary>
    /// Entity ID of the local player, compared against new and queried IDs; DestroyAllModel resets
    /// it to 0, so it must be set again before the next main player's unit is created.
    /// </summary>
    private uint m_MainPlayerEntityID;
    /// <summary>
    /// Entities are added by the two Create...ModelUnit methods and removed by DestroyModel or
    /// DestroyAllModel; an entry stays while its load is in flight so the load callbacks can still
    /// find it.
    /// </summary>
    private Dictionary<uint, ModelUnit> m_DictModelUnit = new Dictionary<uint, ModelUnit>();
    /// <summary>
    /// Handle to the running TickCache coroutine, kept so StopTickCache can stop it; null when
    /// stopped.
    /// </summary>
    private IEnumerator m_CoroutineCache;
    /// <summary>
    /// Last-in, first-out pool of food GameObjects: GetFood pops, DestroyFood pushes, and
    /// DestroyFood destroys instead of pushing once the stack holds more than twice
    /// FoodCacheDefaultSize.
    /// </summary>
    private Stack<GameObject> m_ListFoodCache = new Stack<GameObject>();

    /// <summary>
    /// Returns null for an unknown ID, and most methods below use that null to skip their work
    /// quietly.
    /// </summary>
    public ModelUnit GetModelUnit(uint entityID)
    {
        if (m_DictModelUnit.ContainsKey(entityID))
        {
            return m_DictModelUnit[entityID];
        }
        return null;
    }

    /// <summary>
    /// Null both when the entity is unknown and when its unit exists but the model has not been
    /// attached yet, so callers cannot tell the two cases apart.
    /// </summary>
    public Model GetModel(uint entityID)
    {
        ModelUnit modelUnit = GetModelUnit(entityID);
        if (modelUnit != null)
        {
            return modelUnit.m_Model;
        }
        return null;
    }

    /// <summary>
    /// A duplicate ID is logged and returns null, leaving the existing unit untouched.
    /// </summary>
    public ModelUnit CreateEntityModelUnit(BattleMSG.Entity entity)
    {
        if (m_DictModelUnit.ContainsKey(entity.entityId))
        {
            string strError = string.Format("ModelManager.CreateEntityModelUnit:entityID {0} 创建模型失败, 重复", entity.entityId);
            Debug.LogError(strError);
            return null;
        }

        ModelUnit newModelUnit = new ModelUnit();
        m_DictModelUnit.Add(entity.entityId, newModelUnit);

        newModelUnit.m_EntityID = entity.entityId;
        // m_EntityType is set to MainPlayer only when the ID equals MainPlayerEntityID at this
        // moment, so that ID must be set first; CreateModel uses m_EntityType to choose the
        // parent, while m_RealEntityType keeps the type the server sent.
        newModelUnit.m_EntityType = EntityType.Player;
        if (entity.entityId == Singleton<ModelManager>.Instance.MainPlayerEntityID)
        {
            newModelUnit.m_EntityType = EntityType.MainPlayer;
        }
        newModelUnit.m_RealEntityType = (EntityType)entity.entityType;

        newModelUnit.m_SkinID = entity.skinId;
        newModelUnit.m_RoleName = entity.roleName;
        newModelUnit.m_TeamID = entity.teamID;
        newModelUnit.m_TeamName = entity.teamName;
        Debug.Log("SSSSSSSSSSSSSSSSSSSSSSSSSS: " + entity.baseMoveSpeed);
        // The three timing values are multiplied by SystemConfig.FloatIntRate here;
        // UpdateModelBaseSpeed and the other update methods store their argument as given, so
        // callers must pass already-scaled values there.
        newModelUnit.m_BaseMoveSpeed = entity.baseMoveSpeed * SystemConfig.FloatIntRate;         // 基础移动速度
        newModelUnit.m_BaseRotateSpeed = entity.baseRotateSpeed * SystemConfig.FloatIntRate;    // 基础旋转速度
        newModelUnit.m_TurnSmoothTime = entity.turnDuration * SystemConfig.FloatIntRate;        // 转弯平滑参数
        newModelUnit.m_ProtectState = entity.godMode;                                              // 无敌状态
        newModelUnit.m_HaloEffectID = entity.haloEffectID;               // 光环特效
        newModelUnit.m_MoveEffectID = entity.moveEffectID;               // 移动特效
        newModelUnit.m_KillEffectID = entity.killEffectID;               // 击杀特效
        newModelUnit.m_HeroID = entity.heroID;
        newModelUnit.m_Portrait = entity.portrait;
        // With a hero ID, the skill and identity effect come from the hero config; if the config
        // is null they keep their defaults. With no hero ID, an error is logged only when the
        // server type is Player.
        if (newModelUnit.m_HeroID != 0)
        {
            ConfigManager.HeroConfig heroConfig = ConfigManager.GetHeroConfig(entity.heroID, true);
            if (heroConfig != null)
            {
                newModelUnit.m_SkillID = heroConfig.skillID;
                newModelUnit.m_BattleIdentEffect = (int)heroConfig.battleIdentEffect;

                // Only units whose hero skill ID equals 1009 get a range circle.
                if (newModelUnit.m_SkillID == 1009)
                {
                    newModelUnit.CreateRangeCircle();
                }

                if (newModelUnit.m_BattleIdentEffect == 0)
                {
                    Debug.LogErrorFormat("ModelManager.CreateEntityModelUnit:英雄id {0} 标识特效id为0",
                        newModelUnit.m_HeroID);
                }
            }
        }
        else
        {
            if (newModelUnit.m_RealEntityType == EntityType.Player)
            {
                Debug.LogErrorFormat("ModelManager.CreateEntityModelUnit:entityID {0} 的英雄id为0", 
                    newModelUnit.m_EntityID);
            }
        }

        // Block coordinates are copied in server order; an empty blocks array gives the unit an
        // empty block list.
        LinkedList<Vector2> listBlockPosition = new LinkedList<Vector2>();
        for (int i = 0; i < entity.blocks.Length; i++)
        {
            Vector2 blockPosition = new Vector2();
            blockPosition.x = entity.blocks[i].x;
            blockPosition.y = entity.blocks[i].y;
            listBlockPosition.AddLast(blockPosition);
        }

        newModelUnit.CreateBlocks(listBlockPosition);
        
        return newModelUnit;
    }

    /// <summary>
    /// Registers a unit with only its ID and the two types, with no hero, speed or block data; a
    /// duplicate ID is rejected the same way.
    /// </summary>
    public ModelUnit CreateModelUnit(uint entityID, EntityType entityType, EntityType realEntityType)
    {
        if (m_DictModelUnit.ContainsKey(entityID))
        {
            string strError = string.Format("ModelManager.CreateModelUnit:entityID {0} 创建模型失败, 重复", entityID);
            Debug.LogError(strError);
            return null;
        }

        ModelUnit newModelUnit = new ModelUnit();
        m_DictModelUnit.Add(entityID, newModelUnit);

        newModelUnit.m_EntityID = entityID;
        newModelUnit.m_EntityType = entityType;
        newModelUnit.m_RealEntityType = realEntityType;

        return newModelUnit;
    }

    /// <summary>
    /// Must be called after the unit is registered; for an unknown ID GetModelUnit returns null and
    /// the switch below throws.
    /// </summary>
    public void CreateModel(uint entityID, Action createFinishAction)
    {
        ModelUnit unit = GetModelUnit(entityID);

        // Gear objects share FoodRoot with food; any other type leaves parent null, and
        // SetParent(null) puts the object at the scene root.
        Transform parent = null;
        switch (unit.m_EntityType)
        {
            case EntityType.Player:
                parent = MySceneManager.Instance.PlayerRoot;
                break;
            case EntityType.Food:
                parent = MySceneManager.Instance.FoodRoot;
                break;
            case EntityType.Gear:
                parent = MySceneManager.Instance.FoodRoot;
                break;
            case EntityType.MainPlayer:
                parent = MySceneManager.Instance.PlayerRoot;
                break;
            default:
                break;
        }

        // Last stage, run after the atlas preload. Setting WaitForDestroy before calling
        // DestroyModel sends that call to its default branch, so it removes the entry instead of
        // marking it again.
        Action loadSkinFinish = () =>
        {
            if (unit.state == ModelState.DestroyWhenLoading)
            {
                unit.state = ModelState.WaitForDestroy;

                DestroyModel(entityID);
                return;
            }

            unit.state = ModelState.Loaded;

            if (createFinishAction != null)
            {
                createFinishAction();
            }
        };


        // Runs once a GameObject exists, either popped from the pool or freshly loaded. On a
        // cancelled load the object is destroyed outright, even a pooled food object, and
        // DestroyModel then removes the entry.
        Action<GameObject> createFinished = (playerGo) =>
        {
            if (unit.state == ModelState.DestroyWhenLoading)
            {
                unit.state = ModelState.WaitForDestroy;

                GameObject.Destroy(playerGo);

                DestroyModel(entityID);
                return;
            }

            // The local position is zeroed only to place the object under its parent; the real
            // position comes from later SetPosition or velocity calls.
            playerGo.transform.SetParent(parent);
            playerGo.transform.localPosition = Vector3.zero;

            // A pooled object can already carry a Model from an earlier entity, so an existing
            // component is reused instead of adding a second one.
            Model model = playerGo.GetComponent<Model>();
            if (model == null)
            {
                model = playerGo.AddComponent<Model>();
            }

            // The state becomes LoadingSkin before Init and PreLoadAtlas, so a DestroyModel during
            // the atlas preload is deferred too.
            unit.state = ModelState.LoadingSkin;
            unit.Init(model);
            model.Init(unit);
            model.PreLoadAtlas(loadSkinFinish);
        };

        // Set before the object is requested, so a DestroyModel that arrives while waiting is
        // deferred, and a callback that runs at once from the pool still sees a live unit.
        unit.state = ModelState.LoadingModel;
        
        // Food takes a pooled object if one is free and falls back to loading. All types load the
        // same ConfigManager.ModelPath asset, and the Model set up in createFinished is what makes
        // them differ.
        if (unit.m_EntityType == EntityType.Food)
        {
            GameObject foodGo = GetFood();
            if (foodGo != null)
            {
                createFinished(foodGo);
            }
            else
            {
                SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(ConfigManager.ModelPath,
                    createFinished);
            }
        }
        else
        {
            SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(ConfigManager.ModelPath,
                createFinished);
        }
    }

    /// <summary>
    /// Three outcomes. A unit still loading is only marked DestroyWhenLoading and kept. Any other
    /// unit has its object released and its entry removed. An unknown ID is passed to
    /// FoodBatchManager, and a warning is logged only if that also fails. A second call on a unit
    /// already marked DestroyWhenLoading falls to the default branch and removes it at once.
    /// </summary>
    public void DestroyModel(uint entityID)
    {
        if (m_DictModelUnit.ContainsKey(entityID))
        {
            ModelUnit unit = m_DictModelUnit[entityID];
            switch (unit.state)
            {
                case ModelState.LoadingModel:
                    {
                        unit.state = ModelState.DestroyWhenLoading;
                    }
                    break;
                case ModelState.LoadingSkin:
                    {
                        unit.state = ModelState.DestroyWhenLoading;
                    }
                    break;
                default:
                    {
                        if (unit.m_Model != null)
                        {
                            // The branch uses the Model's own m_EntityType; food objects go back
                            // to the pool through DestroyFood instead of being destroyed.
                            if (unit.m_Model.m_EntityType == EntityType.Food)
                            {
                                DestroyFood(unit.m_Model.gameObject);
                            }
                            else
                            {
                                GameObject.Destroy(unit.m_Model.gameObject);
                            }
                        }
                        m_DictModelUnit.Remove(entityID);
                    }
                    break;
            }
        }
        else
        {
            if (!Singleton<FoodBatchManager>.Instance.DestroyEntity(entityID))
            {
                Debug.LogWarningFormat("ModelManager.DestroyModel:删除实体ID {0}错误", entityID);
            }
        }
    }

    /// <summary>
    /// Tears down every unit that has finished loading. Units still loading (or already marked) are
    /// kept, so their pending callbacks can find them, and marked DestroyWhenLoading, as
    /// DestroyModel does.
    /// </summary>
    public void DestroyAllModel()
    {
        // Units still in flight are gathered here and become the new dictionary, so after the call
        // only those entries remain, each waiting for its load callback to finish the teardown.
        Dictionary<uint, ModelUnit> dictLoadingUnit = new Dictionary<uint, ModelUnit>();
        Dictionary<uint, ModelUnit>.Enumerator enumerator = m_DictModelUnit.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ModelUnit unit = enumerator.Current.Value;
            if (unit.state == ModelState.LoadingModel ||
                unit.state == ModelState.LoadingSkin || unit.state == ModelState.DestroyWhenLoading)
            {
                unit.state = ModelState.DestroyWhenLoading;
                dictLoadingUnit.Add(enumerator.Current.Key, unit);
            }
            else
            {
                if (unit.m_Model != null)
                {
                    if (unit.m_Model.m_EntityType == EntityType.Food)
                    {
                        DestroyFood(unit.m_Model.gameObject);
                    }
                    else
                    {
                        GameObject.Destroy(unit.m_Model.gameObject);
                    }
                }
            }
        }

        // Clear runs after the loop finishes, so the enumerator is never used across a change to
        // the dictionary.
        m_DictModelUnit.Clear();

        if (dictLoadingUnit.Count > 0)
        {
            m_DictModelUnit = dictLoadingUnit;
        }

        // Batched food entities, which this dictionary does not track, are cleared together with
        // the models.
        Singleton<FoodBatchManager>.Instance.Clear();

        Singleton<ModelManager>.Instance.MainPlayerEntityID = 0;
    }

    /// <summary>
    /// True for an unknown ID and for None, DestroyWhenLoading and WaitForDestroy; false only for
    /// LoadingModel, LoadingSkin and Loaded. For example, a unit marked during loading already
    /// counts as deleted even though its entry still exists.
    /// </summary>
    public bool IsModelDeleted(uint entityID)
    {
        if (m_DictModelUnit.ContainsKey(entityID))
        {
            ModelUnit unit = m_DictModelUnit[entityID];
            switch (unit.state)
            {
                case ModelState.None:
                    break;
                case ModelState.LoadingModel:
                    return false;
                case ModelState.LoadingSkin:
                    return false;
                case ModelState.Loaded:
                    return false;
                case ModelState.DestroyWhenLoading:
                    break;
                case ModelState.WaitForDestroy:
                    break;
                default:
                    break;
            }
        }

        return true;
    }

    public bool IsModelUnitExsit(uint entityID)
    {
        return m_DictModelUnit.ContainsKey(entityID);
    }

    /// <summary>
    /// The dead entity's effect comes from the killer: killer ID 0, an unknown killer, or a kill
    /// effect ID of 0 all fall back to SystemConfig.DeathEffectID. Separately, a killer using the
    /// accelerate skill plays an extra effect at its own core block.
    /// </summary>
    public void PlayKillEffect(uint killerEntityID, uint deadEntityID)
    {
        ModelUnit deadEntityModelUnit = GetModelUnit(deadEntityID);
        if (deadEntityModelUnit != null && deadEntityModelUnit.m_Model != null)
        {
            int killEffectID = GetKillEffectID(killerEntityID);
            if (killEffectID == 0)
            {
                deadEntityModelUnit.m_Model.PlayDeathEffect(SystemConfig.DeathEffectID);
            }
            else
            {
                deadEntityModelUnit.m_Model.PlayDeathEffect(killEffectID);
            }
        }

        //加速技能的击杀特效
        ModelUnit killerEntityModelUnit = GetModelUnit(killerEntityID);
        if (killerEntityModelUnit != null && killerEntityModelUnit.IsAccelerateSkill() &&
            killerEntityModelUnit.m_Model != null)
        {
            killerEntityModelUnit.m_Model.PlayEffectAtCoreBlock(SystemConfig.SkillAccelerateKillEffectID);
        }
    }
    #region 属性接口

    public uint MainPlayerEntityID
    {
        get
        {
            return m_MainPlayerEntityID;
        }
        set
        {
            m_MainPlayerEntityID = value;
        }
    }


    #endregion

    #region 操作接口

    public Model GetMainPlayerModel()
    {
        return GetModel(MainPlayerEntityID);
    }

    public ModelUnit GetMainPlayerModelUnit()
    {
        return GetModelUnit(MainPlayerEntityID);
    }

    /// <summary>
    /// This and the forwarding methods that follow do nothing for an unknown entity or one whose
    /// model is still loading, so such calls are dropped rather than queued.
    /// </summary>
    public void SetModelPosition(uint entityID, float posX, float posY, long serverTime, bool isSyncSmoothness = true)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetPosition(posX, posY, serverTime, isSyncSmoothness);
        }
    }

    /// <summary>
    /// Vector3.zero for a missing model, which looks the same as a model at the world origin.
    /// </summary>
    public Vector3 GetModelPosition(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            return model.transform.position;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Without a model the raw position is returned as a Vector3 with z = 0 and the velocities are
    /// ignored, so no extrapolation happens.
    /// </summary>
    public Vector3 CalcPosition(uint entityID, float posX, float posY, float startVelocityX, float startVelocityY, float velocityX, float velocityY, long serverTime)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            return model.CalcPosition(posX, posY, startVelocityX, startVelocityY, velocityX, velocityY, serverTime);
        }

        Debug.LogWarningFormat("ModelManager.CalcPosition : entityID {0} not exsit", entityID);
        return new Vector3(posX, posY);
    }

    public void SetModelRotation(uint entityID, float angle, long serverTime, bool isSyncSmoothness = true)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetRotation(angle, serverTime, isSyncSmoothness);
        }
    }

    /// <summary>
    /// Returns the rotation root's position, not an angle.
    /// </summary>
    public Vector2 GetModelRotation(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            return model.GetRotationRootPosition();
        }

        return Vector2.zero;
    }
    /// <summary>
    /// 设置旋转中心
    /// </summary>
    public void SetModelRotationCenter(uint entityID, float centerPosX, float centerPosY)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetRotationCenter(centerPosX, centerPosY);
        }
    }

    /// <summary>
    /// 设置旋转根节点
    /// </summary>
    public void SetRotationRootPosition(uint entityID, float firstBlockPosX, float firstBlockPosY)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetRotationRootPosition(firstBlockPosX, firstBlockPosY);
        }
    }

    public void MoveModelInDuringTime(uint entityID, float posX, float posY, float duration)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.MoveModelInDuringTime(posX, posY, duration);
        }
    }




    public void SetFixPositionState(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.FixPosition();
        }
    }

    public void SetModelPositionMovementVelocity(uint entityID, float posX, float posY,
        float startVelocityX, float startVelocityY,
        float velocityX, float velocityY, long serverTime, bool isSyncSmoothness = true)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetPositionMovementVelocity(posX, posY, startVelocityX, startVelocityY,
                velocityX, velocityY, serverTime, isSyncSmoothness);
        }
    }

    public void SetModelMovementVelocity(uint entityID, float velocityX, float velocityY)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetMovementVelocity(velocityX, velocityY);
        }
    }



    public void SetModelRotationVelocity(uint entityID, float velocity)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetRotationVelocity(velocity);
        }
    }

    /// <summary>
    /// Returns 0 when the model is missing.
    /// </summary>
    public float GetModelRotationVelocity(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            return model.m_RotationVelocity;
        }
        return 0;
    }

    /// <summary>
    /// Stored even when zero, which is logged as an error; an unknown ID is logged and ignored.
    /// </summary>
    public void UpdateModelBaseSpeed(uint entityID, float moveSpeed)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_BaseMoveSpeed = moveSpeed;
            if (moveSpeed == 0)
            {
                Debug.LogErrorFormat("ModelManager.UpdateModelBaseSpeed: !!!!!!!!!!!!! entityID {0}, moveSpeed {1} !!!!!!!!!!!",
                    entityID, moveSpeed);
            }
        }
        else
        {
            Debug.LogErrorFormat("ModelManager.UpdateModelBaseSpeed: entityID {0} not exsit, moveSpeed {1}",
                entityID, moveSpeed);
        }
    }

    public void UpdateModelBaseRotationSpeed(uint entityID, float rotateSpeed)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_BaseRotateSpeed = rotateSpeed;
        }
        else
        {
            Debug.LogErrorFormat("ModelManager.UpdateModelBaseSpeed: entityID {0} not exsit, rotateSpeed "
                                 + "{1}", entityID, rotateSpeed);
        }
    }

    /// <summary>
    /// An unknown ID is ignored without a log.
    /// </summary>
    public void UpdateModelTurnSmoothTime(uint entityID, float turnSmoothTime)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_TurnSmoothTime = turnSmoothTime;
        }
    }

    /// <summary>
    /// Only sets the flag on the unit; the model is not notified.
    /// </summary>
    public void AccelerateStart(uint entityID)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_IsAccelerate = true;
        }
    }

    public void AccelerateFinish(uint entityID)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_IsAccelerate = false;
        }
    }



    public void SetFixRotateState(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.FixRotate();
        }
    }

    /// <summary>
    /// Goes through the unit rather than the Model, so it also works before the model has loaded;
    /// an unknown ID is logged.
    /// </summary>
    public void AddAndDeleteBlocks(uint entityID, LinkedList<Vector2> listAdd, LinkedList<Vector2> listRemove)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.AddAndDeleteBlocks(listAdd, listRemove);
        }
        else
        {
            Debug.LogErrorFormat("ModelManager.AddAndDeleteBlocks:entity id {0} 不存在", entityID);
        }
    }

    /// <summary>
    /// An unknown ID is ignored without a log.
    /// </summary>
    public void UpdateCoreBlockInfoFromServer(uint entityID, Vector2 pos, int size)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.UpdateCoreBlockInfoFromServer(pos, size);
        }
    }

    /// <summary>
    /// Returns 0 with an error log when the entity is unknown.
    /// </summary>
    public int GetSkinID(uint entityID)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            return unit.m_SkinID;
        }

        Debug.LogErrorFormat("ModelManager.GetSkinID: entity id {0} 获取皮肤ID 失败", entityID);
        return 0;
    }

    /// <summary>
    /// Only listBlockInfo reaches the Model, and nothing happens until the model has loaded.
    /// </summary>
    public void CombineBlockByServer(uint entityID, List<Vector2> listBlockPosition, LinkedList<BlockUnitInfo> listBlockInfo)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null && unit.m_Model != null)
        {
            unit.m_Model.CombineBlockByServer(listBlockInfo);
        }
    }

    /// <summary>
    /// The main player is rejected here, so its m_IsInCameraView is never changed through this
    /// method or LeaveCameraView.
    /// </summary>
    public void EnterCameraView(uint entityID)
    {
        if (entityID == MainPlayerEntityID)
        {
            Debug.LogErrorFormat("ModelManager.EnterCameraView: entityID {0} is main player", entityID);
            return;
        }

        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            // The flag is stored on the unit whether or not a model exists; the model is told only
            // when it exists.
            unit.m_IsInCameraView = true;
            if (unit.m_Model != null)
            {
                unit.m_Model.EnterCameraView();
            }
        }
    }

    public void LeaveCameraView(uint entityID)
    {
        if (entityID == MainPlayerEntityID)
        {
            Debug.LogErrorFormat("ModelManager.LeaveCameraView: entityID {0} is main player", entityID);
            return;
        }

        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_IsInCameraView = false;
            if (unit.m_Model != null)
            {
                unit.m_Model.LeaveCameraView();
            }
        }
    }

    /// <summary>
    /// The protect count is kept on the unit even when no model exists, and the model plays the
    /// effect only when loaded.
    /// </summary>
    public void PlayerGearEffect(uint entityID, int protectCount)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            unit.m_GearProtectCount = protectCount;
        }

        Model model = GetModel(entityID);
        if (model != null)
        {
            model.PlayerGearEffect(protectCount);
        }
    }

    /// <summary>
    /// With a loaded model the position is applied directly. Otherwise it is stored on the unit's
    /// m_GearPosX/m_GearPosY and the model is not updated now.
    /// </summary>
    public void UpdateSteelGearPosition(uint entityID, float posX, float posY)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            if (unit.m_Model != null)
            {
                unit.m_Model.UpdateSteelGearPosition(posX, posY);
            }
            else
            {
                unit.m_GearPosX = posX;
                unit.m_GearPosY = posY;
            }
        }
    }

    /// <summary>
    /// Builds a new list on each call from units whose server type is IronGear and whose model
    /// exists; the order follows dictionary enumeration.
    /// </summary>
    public List<Model> GetSteelGearList()
    {
        List<Model> listModel = new List<Model>();
        Dictionary<uint, ModelUnit>.Enumerator enumerator = m_DictModelUnit.GetEnumerator();
        while (enumerator.MoveNext())
        {
            ModelUnit unit = enumerator.Current.Value;
            if (unit.m_RealEntityType == EntityType.IronGear && unit.m_Model != null)
            {
                listModel.Add(unit.m_Model);
            }
        }

        return listModel;
    }

    public void ShowPlayerName(uint entityID, string nameAssetFilePath, string playerNameRoot)
    {

        Model model = GetModel(entityID);
        if (model != null)
        {
            model.ShowPlayerName(nameAssetFilePath, playerNameRoot);
        }
    }

    public void HidePlayerName(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.HidePlayerName();
        }
    }

    public void SetModelGameObjectName(uint entityID, string name)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.gameObject.name = name;
        }
    }

    public void SetAccelerationCDTime(uint entityID, uint cd)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.SetAccelerationCDTime(cd);
        }
    }

    /// <summary>
    /// This overload writes the new state to the unit and then refreshes the model; the overload
    /// below only refreshes the model from whatever the unit already holds.
    /// </summary>
    public void UpdateEntityProtectState(uint entityID, int protectState)
    {
        if (m_DictModelUnit.ContainsKey(entityID))
        {
            ModelUnit unit = m_DictModelUnit[entityID];
            unit.m_ProtectState = protectState;

            if (unit.m_Model != null)
            {
                unit.m_Model.UpdateEntityProtectState();
            }
        }
        else
        {
            Debug.LogErrorFormat("ModelManager.UpdateEntityProtectState:entityID {0} 不存在，protectState {1} ",
                entityID, protectState);
        }
    }

    public void UpdateEntityProtectState(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.UpdateEntityProtectState();
        }
    }

    public void ShowPosGuide(uint entityID, Vector3 pos, Model.PosGuideType type)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.ShowPosGuide(pos, type);
        }
    }

    public void HidePosGuide(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            model.HidePosGuide();
        }
    }

    /// <summary>
    /// ID 0 returns 0 without a lookup; 0 means no custom effect, as PlayKillEffect treats it.
    /// </summary>
    public int GetKillEffectID(uint entityID)
    {
        if (entityID == 0)
        {
            return 0;
        }

        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null)
        {
            return unit.m_KillEffectID;
        }

        return 0;
    }

    /// <summary>
    /// Falls back to Vector3.one, not zero, when the model is missing.
    /// </summary>
    public Vector3 GetEffectBoundSize(uint entityID)
    {
        Model model = GetModel(entityID);
        if (model != null)
        {
            return model.EffectBoundSize;
        }

        return Vector3.one;
    }

    #endregion

    #region 食物池

    /// <summary>
    /// Pool setup only starts the refill coroutine; objects arrive over the following frames.
    /// </summary>
    public void InitFoodCache()
    {
        StartTickCache();
    }

    /// <summary>
    /// Only shrinks the pool down to FoodCacheDefaultSize and never grows it: with a default of 20
    /// and 35 pooled objects, 15 are popped and destroyed.
    /// </summary>
    public void ResetFoodCache()
    {
        while (m_ListFoodCache.Count > SystemConfig.FoodCacheDefaultSize)
        {
            GameObject go = m_ListFoodCache.Pop();
            GameObject.Destroy(go);
        }
    }

    /// <summary>
    /// Pops the most recently pooled object and reactivates it; returns null when the pool is
    /// empty, and CreateModel then loads a new one.
    /// </summary>
    private GameObject GetFood()
    {
        if (m_ListFoodCache.Count > 0)
        {
            GameObject go = m_ListFoodCache.Pop();
            go.SetActive(true);
            return go;
        }

        return null;
    }

    /// <summary>
    /// Once the pool holds more than twice FoodCacheDefaultSize, for example 41 with a default of
    /// 20, the object is destroyed; at 40 it is still pushed, giving 41.
    /// </summary>
    private void DestroyFood(GameObject go)
    {
        if (m_ListFoodCache.Count > SystemConfig.FoodCacheDefaultSize * 2)
        {
            GameObject.Destroy(go);
            return;
        }

        if (SystemConfig.IsRenameGameObject)
        {
            go.name = "FoodCache";
        }

        // A running position tween is rewound and stopped, so a reused object does not keep moving
        // from its previous life.
        TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
        if (tweenPosition != null && tweenPosition.enabled)
        {
            tweenPosition.ResetToBeginning();
            tweenPosition.enabled = false;
        }

        // If FoodCacheRoot sits at the world origin, the object is moved to (5000, 5000, 0)
        // instead and an error is logged.
        if (MySceneManager.Instance.FoodCacheRoot.position == Vector3.zero)
        {
            Vector3 foodCachePos = new Vector3(5000, 5000);
            go.transform.position = foodCachePos;
            Debug.LogError("ModelManager.DestroyFood:FoodCacheRoot为(0,0,0)");
        }
        else
        {
            go.transform.position = MySceneManager.Instance.FoodCacheRoot.position;
        }
        m_ListFoodCache.Push(go);
    }

    /// <summary>
    /// The handle is stored so StopTickCache can stop this coroutine.
    /// </summary>
    public void StartTickCache()
    {
        m_CoroutineCache = TickCache();
        ScriptThread.Start(m_CoroutineCache);
    }

    public void StopTickCache()
    {
        if (m_CoroutineCache != null)
        {
            ScriptThread.Stop(m_CoroutineCache);
            m_CoroutineCache = null;
        }
    }

    /// <summary>
    /// Each frame, when the pool is below FoodCacheDefaultSize, it requests up to
    /// FoodCacheGrowthRate loads. If the last frame was slower than FoodCacheThresholdForFrameTime,
    /// it waits one frame first. With a default of 20, a growth rate of 5 and 18 pooled, min(5, 2)
    /// = 2 loads are requested. Loads still in flight are not counted, so the pool can go past the
    /// default size; DestroyFood's cap and ResetFoodCache bound it.
    /// </summary>
    private IEnumerator TickCache()
    {
        while (true)
        {
            if (m_ListFoodCache.Count < SystemConfig.FoodCacheDefaultSize)
            {
                if (Time.deltaTime > SystemConfig.FoodCacheThresholdForFrameTime)
                {
                    yield return null;
                }
                int count = Math.Min(SystemConfig.FoodCacheGrowthRate, SystemConfig.FoodCacheDefaultSize - m_ListFoodCache.Count);
                for (int i = 0; i < count; i++)
                {
                    SingletonMonoBehaviour<ResourceHelper>.Instance.LoadGameObjectInstance(ConfigManager.ModelPath,
                        LoadCacheResFinish);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// A freshly loaded pool object is placed under FoodRoot and then pooled through DestroyFood,
    /// so it gets the same cap, tween reset and positioning as a returned object.
    /// </summary>
    private void LoadCacheResFinish(GameObject go)
    {
        go.transform.SetParent(MySceneManager.Instance.FoodRoot);
        DestroyFood(go);
    }

    #endregion

    #region Buff

    /// <summary>
    /// Buffs apply only to loaded models; for a missing or loading model the call is dropped and
    /// HasBuff returns false.
    /// </summary>
    public void AddBuff(uint entityID, uint buffID)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null && unit.m_Model != null)
        {
            unit.m_Model.AddBuff(buffID);
        }
    }

    public void RemoveBuff(uint entityID, uint buffID)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null && unit.m_Model != null)
        {
            unit.m_Model.RemoveBuff(buffID);
        }
    }

    public bool HasBuff(uint entityID, uint buffID)
    {
        ModelUnit unit = GetModelUnit(entityID);
        if (unit != null && unit.m_Model != null)
        {
            return unit.m_Model.HasBuff(buffID);
        }

        return false;
    }

    #endregion
}
