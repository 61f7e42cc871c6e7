/*
 * Covers the battle-side model code. That means config tables loaded from a Lua script into
 * ConfigManager, ModelManager's model lifecycle including a destroy while loading and food
 * pooling, scene roots and map scaling, effects, batched food meshes, and material caching. It
 * also covers colour modifiers, the block-merging calculator with the mesh built from its blocks,
 * and EffectHolder. LoadConfig runs the config script in a short-lived LuaState, StartBattleScene
 * adds the battle scene object after it, and most tests wait on asynchronous loads with
 * TestScene.RunUntil. MergeCoveringEachCellOnce checks that a merge covers its cells exactly, so
 * each merge test adds only its own expectations.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SLua;
using UnityEngine;
using Xunit;

public class ModelTests
{
    /// <summary>The config tables handed over by Lua, as the game's config scripts do.</summary>
    private static void LoadConfig()
    {
        // The state is disposed once the script has run, yet the getters still answer afterwards,
        // so the values must reach ConfigManager during doString. LuaObject.init prepares the
        // state for SLua's bound types first.
        using (var state = new LuaState())
        {
            LuaObject.init(state.L);
            state.doString(File.ReadAllText(Path.Combine(TestScene.DataDir, "Models", "config.lua")), "config");
        }
    }

    /// <summary>The boot scene with the configs, and the battle scene's own object with its background root.</summary>
    private static void StartBattleScene()
    {
        TestScene.Start();
        LoadConfig();
        // SceneBgRoot is parented before AddComponent, because Unity runs Awake inside
        // AddComponent and the component would otherwise not see that child.
        var go = new GameObject("MySceneManager");
        new GameObject("SceneBgRoot").transform.SetParent(go.transform);
        go.AddComponent<MySceneManager>();
    }

    [Fact]
    public void ConfigTablesFromLuaAnswerEveryGetter()
    {
        LoadConfig();
        Assert.Equal("prefab/model", ConfigManager.ModelPath);
        Assert.Equal("prefab/teammateguide", ConfigManager.GetResPath("UITeammateGuide"));
        Assert.Equal("atlas/skin", ConfigManager.GetSkinResPath(1));
        Assert.Equal("block3", ConfigManager.GetSkinSpriteName(1, 3));
        // Index 9 answers block4, not block9, so the sprite name is not simply the index appended.
        Assert.Equal("block4", ConfigManager.GetSkinSpriteName(1, 9));
        Assert.Equal("gear2", ConfigManager.GetGearSpriteName(2, 7));
        Assert.Equal("animbg", ConfigManager.GetSkinConfig(1).animationBgSpriteName);
        string atlas, sprite;
        ConfigManager.GetSkinHeartResPath(2, out atlas, out sprite);
        Assert.Equal(new[] { "atlas/heart", "heart2" }, new[] { atlas, sprite });
        var effect = ConfigManager.GetEffectConfig(5);
        Assert.Equal("effect/kill", effect.filePath);
        Assert.Equal(EffectLoopMode.LoopTime, effect.loopMode);
        Assert.Equal(new Vector3(0, 0, -0.5f), effect.localPosition);
        Assert.Equal(0.5f, effect.delayTime);
        Assert.Equal(3, ConfigManager.GetAnimationConfig(1).animationThreshold);
        Assert.Equal(7, ConfigManager.GetBuffConfig(1).effectID);
        Assert.Equal(new[] { 1, 2, 3 }, ConfigManager.GetSkillConfig(1008).blockParams);
        Assert.Equal(5, ConfigManager.GetSkillAttackEffectID(1008));
        Assert.Equal(2000f, ConfigManager.GetSkillParamConfig(1).cd);
        Assert.Equal(6u, ConfigManager.GetHeroConfig(1).battleIdentEffect);
        // With the second argument false, an unknown hero id answers null.
        Assert.Null(ConfigManager.GetHeroConfig(99, false));
    }

    [Fact]
    public void ModelManagerCreatesMovesAndDestroysModelsDefersTheDestroyOfOneLoadingAndPoolsFood()
    {
        StartBattleScene();
        var manager = Singleton<ModelManager>.Instance;
        // A unit with no blocks serves as the model destroyed mid-load; the same data is
        // registered again after the scene restarts.
        var loading = new BattleMSG.Entity { entityId = 72, skinId = 1, heroID = 1 };
        loading.blocks = new BattleMSG.EntityBlock[0];
        manager.CreateEntityModelUnit(loading);
        manager.CreateModel(72, null);
        // Destroying right after CreateModel, before the load completes, only marks the unit
        // DestroyWhenLoading. The unit goes away once the load ends, and one frame later no Model
        // is left under PlayerRoot.
        manager.DestroyModel(72);
        Assert.Equal(ModelState.DestroyWhenLoading, manager.GetModelUnit(72).state);
        Assert.True(TestScene.RunUntil(() => !manager.IsModelUnitExsit(72)));
        EngineLoop.RunFrame();
        Assert.Empty(MySceneManager.Instance.PlayerRoot.GetComponentsInChildren<Model>());

        var entity = new BattleMSG.Entity { entityId = 71, skinId = 1, heroID = 1, roleName = "cell" };
        entity.blocks = new[] { new BattleMSG.EntityBlock { x = 0, y = 0 }, new BattleMSG.EntityBlock { x = 1, y = 0 } };
        manager.CreateEntityModelUnit(entity);
        bool created = false;
        manager.CreateModel(71, () => created = true);
        Assert.True(TestScene.RunUntil(() => created));
        var model = manager.GetModel(71);
        Assert.Same(MySceneManager.Instance.PlayerRoot, model.transform.parent);
        Assert.Equal(ModelState.Loaded, manager.GetModelUnit(71).state);
        // Comparing through Vector2 drops z, so only x 3 and y 4 are checked.
        manager.SetModelPosition(71, 3, 4, 0, false);
        Assert.Equal(new Vector3(3, 4), (Vector3)(Vector2)manager.GetModelPosition(71));
        Assert.Single(MySceneManager.Instance.PlayerRoot.GetComponentsInChildren<Model>());

        manager.DestroyModel(71);
        // A destroyed Unity object compares false, which is what the check on model tests one
        // frame after DestroyModel.
        EngineLoop.RunFrame();
        Assert.False(model);
        Assert.False(manager.IsModelUnitExsit(71));

        // Food is pooled: destroying moves the object to FoodCacheRoot's position, and the next
        // food unit reuses that same GameObject at once, with no load to wait for.
        manager.CreateModelUnit(73, EntityType.Food, EntityType.Food);
        created = false;
        manager.CreateModel(73, () => created = true);
        Assert.True(TestScene.RunUntil(() => created));
        var food = manager.GetModel(73).gameObject;
        manager.DestroyModel(73);
        Assert.Equal(MySceneManager.Instance.FoodCacheRoot.position, food.transform.position);
        manager.CreateModelUnit(74, EntityType.Food, EntityType.Food);
        manager.CreateModel(74, null);
        Assert.Same(food, manager.GetModel(74).gameObject);
        manager.DestroyAllModel();

        // The next battle's scene: a model still loading when the battle ends goes with it.
        StartBattleScene();
        // ModelManager is a singleton that outlives the scene restart. Here DestroyAllModel must
        // defer the loading model the same way DestroyModel did.
        manager.CreateEntityModelUnit(loading);
        manager.CreateModel(72, null);
        manager.DestroyAllModel();
        Assert.Equal(ModelState.DestroyWhenLoading, manager.GetModelUnit(72).state);
        Assert.True(TestScene.RunUntil(() => !manager.IsModelUnitExsit(72)));
        EngineLoop.RunFrame();
        Assert.Empty(MySceneManager.Instance.PlayerRoot.GetComponentsInChildren<Model>());
    }

    [Fact]
    public void SceneRootsAreFoundOrMadeAndTheMapSizeScalesTheMapRoot()
    {
        StartBattleScene();
        var players = new GameObject("PlayerRoot");
        // PlayerRoot is found by name, so an object created after the scene started is picked up.
        // FoodRoot is made when missing, and FoodCacheRoot sits at (5000, 5000).
        Assert.Same(players.transform, MySceneManager.Instance.PlayerRoot);
        Assert.Equal("FoodRoot", MySceneManager.Instance.FoodRoot.name);
        Assert.Equal(new Vector3(5000, 5000, 0), MySceneManager.Instance.FoodCacheRoot.position);

        // Without a MapRoot object SetMapSize returns false.
        Assert.False(MySceneManager.SetMapSize(0, 0, 200, 100));
        var map = new GameObject("MapRoot");
        // Worked example: min (-100, 0) and max (100, 50) give width 200 and height 50. Each is
        // divided by BattleSceneBaseSize for the x and y scale, and the max corner is stored in
        // m_MaxPosition.
        Assert.True(MySceneManager.SetMapSize(-100, 0, 100, 50));
        Assert.Equal(new Vector3(200 / SystemConfig.BattleSceneBaseSize, 50 / SystemConfig.BattleSceneBaseSize, 1), map.transform.localScale);
        Assert.Equal(new Vector3(100, 50, 0), MySceneManager.m_MaxPosition);
    }

    [Fact]
    public void EffectsPlayByConfigIdUnderTheirParentAndGoAwayByIdOrDuration()
    {
        StartBattleScene();
        var parent = new GameObject("Parent").transform;
        var effects = SingletonMonoBehaviour<EffectMgr>.Instance;
        GameObject loaded = null;
        // Effect 1 is placed under the given parent at the config's local position (0, 0, -0.5).
        int born = effects.PlayEffect(1, parent, go => loaded = go);
        Assert.True(TestScene.RunUntil(() => loaded != null));
        Assert.Same(parent, loaded.transform.parent);
        Assert.Equal(new Vector3(0, 0, -0.5f), loaded.transform.localPosition);

        GameObject ui = null;
        int uiID = effects.PlayUIEffect(2, parent, new Vector3(3, 4, 0), go => ui = go);
        GameObject death = null;
        int deathID = effects.PlayEffect(3, go => death = go);
        bool delayedArrived = false;
        int delayed = effects.PlayEffect(5, parent, go => delayedArrived = true);
        // Each play returns a distinct nonzero id, including effect 5, whose appearance is
        // delayed.
        Assert.Equal(4, new HashSet<int> { born, uiID, deathID, delayed }.Count);
        Assert.DoesNotContain(0, new[] { born, uiID, deathID, delayed });
        // Destroying effect 5 during its delay means its callback does not fire, checked at the
        // end.
        effects.DestroyEffect(delayed);
        Assert.True(TestScene.RunUntil(() => ui != null && death != null));
        Assert.Equal(Setting.LAYER_UI, ui.layer);
        Assert.Equal(new Vector3(3, 4, 0), ui.transform.localPosition);

        effects.DestroyEffect(born);
        // A time scale of 4 speeds the durations up. The effect destroyed by id and the death
        // effect are then null, while the UI effect is still alive.
        Time.timeScale = 4;
        Assert.True(TestScene.RunUntil(() => death == null && loaded == null, 3));
        Assert.False(delayedArrived);
        Assert.True(ui != null);
    }

    [Fact]
    public void FoodsAreDrawnAsOneMeshPerAtlasAddedRemovedAndFlownToTheirTarget()
    {
        StartBattleScene();
        var foods = Singleton<FoodBatchManager>.Instance;
        foods.Clear();
        // The same key returns the same batch.
        var batch = foods.GetFoodBatch(3);
        Assert.Same(batch, foods.GetFoodBatch(3));
        for (uint id = 1; id <= 3; id++)
        {
            // Three foods with skin 3 at x 2, 4 and 6, each bound to the batch's ID so
            // DestroyEntity can find it.
            batch.AddBlock(id, new Vector3(id * 2, 0, 0.05f), 0, 3);
            foods.BindFoodBatch(id, batch.ID);
        }
        Assert.True(TestScene.RunUntil(() => batch.GetComponent<MeshFilter>() != null));
        var mesh = batch.GetComponent<MeshFilter>().sharedMesh;
        // Worked numbers: 16 vertices are four quads of four corners for three foods. The 24
        // indices end with six zeros, so the spare quad draws nothing.
        Assert.Equal(4 * 4, mesh.vertexCount);
        Assert.Equal(new[] { 0, 1, 2, 2, 3, 0 }, mesh.triangles.Take(6));
        Assert.Equal(new int[6], mesh.triangles.Skip(18));
        // The food at x 6 is a unit quad centred on it, so a corner lies at (5.5, 0.5) at the
        // food's own z.
        Assert.Contains(new Vector3(5.5f, 0.5f, 0.05f), mesh.vertices);
        // UVs go bottom-left, top-left, top-right, bottom-right; this sprite is a quarter of the
        // atlas wide, so u runs from 0 to 0.25.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(0.25f, 1), new Vector2(0.25f, 0) }, mesh.uv.Take(4));
        var material = batch.GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Equal("food", material.mainTexture.name);
        // The batch uses the MaterialManager material for the food texture rather than one of its
        // own.
        Assert.Same(material, MaterialManager.GetMaterial(material.mainTexture));

        // DestroyEntity answers true only the first time for an id.
        Assert.True(foods.DestroyEntity(2));
        Assert.False(foods.DestroyEntity(2));
        batch.AddTweenBlock(10, new Vector3(0, 0, 0.05f), 0, new Vector3(10, 0, 0.05f), 0.5f, 3);
        Time.timeScale = 4;
        // The tween flies from the origin to x 10; its quad is seen at the destination corner
        // (10.5, 0.5).
        Assert.True(TestScene.RunUntil(() => batch.GetComponent<MeshFilter>().sharedMesh.vertices.Contains(new Vector3(10.5f, 0.5f, 0.05f)), 3));
        EngineLoop.RunFrames(SystemConfig.MultiSpriteFoodBatchUpdateFrameCount);
        // After the batch's update interval there are 3 foods, 1, 3 and 10, and the fourth quad's
        // indices are still zero, so the removed food no longer draws.
        Assert.Equal(3, batch.Count);
        Assert.Equal(new int[6], batch.GetComponent<MeshFilter>().sharedMesh.triangles.Skip(18));

        // A food of skin 0 has no sprite: it is not drawn, and the others still are.
        batch.AddTweenBlock(11, new Vector3(0, 0, 0.05f), 0, new Vector3(20, 0, 0.05f), 0.5f, 0);
        batch.AddBlock(12, new Vector3(30, 0, 0.05f), 0, 3);
        Assert.True(TestScene.RunUntil(() => batch.GetComponent<MeshFilter>().sharedMesh.vertices.Contains(new Vector3(30.5f, 0.5f, 0.05f)), 3));
        Assert.Equal(new int[6], batch.GetComponent<MeshFilter>().sharedMesh.triangles.Skip(24).Take(6));
    }

    [Fact]
    public void MaterialManagerKeepsOneMaterialAndOneDepthStepPerTexture()
    {
        TestScene.Start();
        // Clear empties the static cache, so depth steps start again from 0 in this test.
        MaterialManager.Clear();
        var textures = new[] { LoadAtlas("atlas/skin").texture, LoadAtlas("atlas/heart").texture };
        var material = MaterialManager.GetMaterial(textures[0]);
        Assert.Equal("Sprites/Default", material.shader.name);
        Assert.Same(textures[0], material.mainTexture);
        Assert.Same(material, MaterialManager.GetMaterial(textures[0]));
        Assert.NotSame(material, MaterialManager.GetMaterial(textures[1]));
        // Each new texture takes the next z step, 0 for the first and 0.1 for the second, and
        // asking again for the first still gives 0.
        Assert.Equal(0f, MaterialManager.GetPositionZ(material));
        Assert.Equal(0.1f, MaterialManager.GetPositionZ(textures[1]));
        Assert.Equal(0f, MaterialManager.GetPositionZ(textures[0]));
    }

    [Fact]
    public void AColorModifierTintsAGraphicThroughOneCachedMaterialPerColour()
    {
        TestScene.Start();
        // Builds an Image with a modifier of the given type and colour; the tests read the result
        // through materialForRendering.
        UnityEngine.UI.Image Tinted(ColorMaterialModifierType type, Color color)
        {
            var go = new GameObject("Image");
            var image = go.AddComponent<UnityEngine.UI.Image>();
            var modifier = go.AddComponent<ColorMaterialModifier>();
            modifier.m_ColorType = type;
            modifier.m_Color = color;
            return image;
        }
        var red = Tinted(ColorMaterialModifierType.BlendColor, Color.red).materialForRendering;
        var baseShader = Tinted(ColorMaterialModifierType.None, Color.red).materialForRendering.shader.name;
        // The tinted shader is the base shader's name with the type name appended, and the same
        // type and colour give back the same material.
        Assert.Equal(baseShader + "_BlendColor", red.shader.name);
        Assert.Equal(Color.red, red.GetColor("_ColorBlend"));
        Assert.Same(red, Tinted(ColorMaterialModifierType.BlendColor, Color.red).materialForRendering);
        var fixedGreen = Tinted(ColorMaterialModifierType.SetColor, Color.green).materialForRendering;
        Assert.Equal(Color.green, fixedGreen.GetColor("_ColorFixed"));
        // A different colour of the same type gets its own material.
        Assert.NotSame(fixedGreen, Tinted(ColorMaterialModifierType.SetColor, Color.red).materialForRendering);

        // Under a mask the base material carries the stencil; the tinted copy keeps it.
        var masked = Tinted(ColorMaterialModifierType.BlendColor, Color.red);
        masked.material = new Material(Shader.Find("UI/Default"));
        masked.material.SetFloat("_Stencil", 1);
        Assert.Equal(1, masked.materialForRendering.GetFloat("_Stencil"));
    }

    /// <summary>
    /// A square block of side size centred on (x, y). Even sizes sit on half cells: size 2 at (0.5,
    /// 0.5) covers cells 0 and 1 on each axis.
    /// </summary>
    private static BlockUnitInfo Block(float x, float y, int size)
    {
        return new BlockUnitInfo { position = new Vector3(x, y), scale = new Vector3(size, size, 1) };
    }

    /// <summary>Merges the cells as a model asks; every cell must lie in exactly one block.</summary>
    private static TaskResult MergeCoveringEachCellOnce(List<Vector2> cells, BlockUnitInfo core, bool serverCore, params BlockUnitInfo[] last)
    {
        TaskResult result = null;
        var list = new BetterList<Vector2>();
        list.AddRange(cells);
        // Queues the merge for entity 7 on the calculator; the result arrives through onFinish,
        // polled below.
        Singleton<CombineBlockCalculator>.Instance.AddTask(new TaskUnit
        {
            entityID = 7,
            positionList = list,
            coreBlockInfo = core,
            isUseServerCoreBlockInfo = serverCore,
            lastListBlockInfo = new LinkedList<BlockUnitInfo>(last),
            taskType = TaskType.CombineBlock,
            onFinish = r => result = r,
        });
        Assert.True(TestScene.RunUntil(() => result != null, 2), "no result");
        var covered = new List<Vector2>();
        foreach (var b in result.listBlockInfo)
        {
            // Worked example: a block of scale 2 at x 1.5 has half 0.5, so it covers x 1 and 2; a
            // scale 1 block covers only its own cell.
            float half = (b.scale.x - 1) * 0.5f;
            for (float x = b.position.x - half; x <= b.position.x + half; x++)
            {
                for (float y = b.position.y - half; y <= b.position.y + half; y++)
                {
                    covered.Add(new Vector2(x, y));
                }
            }
        }
        // Sorting both lists makes a cell covered twice or left out fail the equality.
        Assert.Equal(cells.OrderBy(c => c.x).ThenBy(c => c.y), covered.OrderBy(c => c.x).ThenBy(c => c.y));
        return result;
    }

    /// <summary>
    /// All integer cells of the inclusive rectangle except the listed ones.
    /// </summary>
    private static List<Vector2> Cells(int minX, int minY, int maxX, int maxY, params Vector2[] without)
    {
        var cells = new List<Vector2>();
        for (int x = minX; x <= maxX; x++)
        {
            for (int y = minY; y <= maxY; y++)
            {
                if (!without.Contains(new Vector2(x, y)))
                {
                    cells.Add(new Vector2(x, y));
                }
            }
        }
        return cells;
    }

    [Fact]
    public void TheServerCoreIsMergedOnceAndTheCoreSquareSitsOnTheOrigin()
    {
        TestScene.Start();
        var serverCore = Block(0.5f, 0.5f, 2);
        // For 4 by 4 cells with the server core given, the result keeps that very object as its
        // core, and four blocks of side 2 tile the grid.
        var result = MergeCoveringEachCellOnce(Cells(0, 0, 3, 3), serverCore, true);
        Assert.Same(serverCore, result.coreBlockInfo);
        Assert.Equal(4, result.listBlockInfo.Count(b => b.scale.x == 2));

        // The origin's row holds no second cell: the core is the origin cell, whatever the last core was.
        result = MergeCoveringEachCellOnce(Cells(-1, 0, 0, 2, new Vector2(-1, 0)), Block(0.5f, 0.5f, 2), false);
        Assert.Equal(Vector3.zero, result.coreBlockInfo.position);
        // The last core had this size elsewhere, outside the cells now.
        MergeCoveringEachCellOnce(Cells(0, 0, 2, 1), Block(5.5f, 5.5f, 2), false);
    }

    [Fact]
    public void ABlockOfTheLastLayoutIsKeptOnlyOnCellsStillFree()
    {
        TestScene.Start();
        // Eight cells in exactly two blocks must be two 2 by 2 squares. Keeping the old square
        // over x 1 and 2 would leave columns 0 and 3 needing at least four more blocks, so it was
        // not kept.
        var result = MergeCoveringEachCellOnce(Cells(0, 0, 3, 1), Block(0, 0, 1), false, Block(1.5f, 0.5f, 2));
        Assert.Equal(2, result.listBlockInfo.Count);
    }

    [Fact]
    public void EffectHolderSetsItsChildrensSpritesTextsAndActivity()
    {
        TestScene.Start();
        var go = new GameObject("Effect");
        var icon = new GameObject("Icon");
        icon.transform.SetParent(go.transform);
        var image = icon.AddComponent<UnityEngine.UI.Image>();
        var label = new GameObject("Label");
        label.transform.SetParent(icon.transform);
        var text = label.AddComponent<UnityEngine.UI.Text>();
        // One holder per object, as a second call returns the same one. Children are found by name
        // at any depth, with Label sitting under Icon.
        var holder = EffectHolder.GetEffectHolder(go);
        Assert.Same(holder, EffectHolder.GetEffectHolder(go));
        holder.SetImageSpriteByName("Icon", "atlas/skin", "block2");
        holder.SetTextContentByName("Label", "x3");
        holder.SetGameObjectAcive("Label", false);
        // The sprite comes from an atlas load and is waited for, while the text and active state
        // are checked straight away.
        Assert.True(TestScene.RunUntil(() => image.sprite != null));
        Assert.Equal("block2", image.sprite.name);
        Assert.Equal("x3", text.text);
        Assert.False(label.activeSelf);
    }

    [Fact]
    public void CellsMergeIntoTheLargestSquaresOnTheWorkerAndComeBackOnTheMainThread()
    {
        TestScene.Start();
        // A 5 by 4 grid of 20 cells, merged with no core and an empty last layout.
        var cells = new BetterList<Vector2>();
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                cells.Add(new Vector2(x, y));
            }
        }
        TaskResult result = null;
        int mainThread = System.Threading.Thread.CurrentThread.ManagedThreadId, finishThread = 0;
        var task = new TaskUnit
        {
            entityID = 1,
            positionList = cells,
            lastListBlockInfo = new LinkedList<BlockUnitInfo>(),
            taskType = TaskType.CombineBlock,
            onFinish = r => { result = r; finishThread = System.Threading.Thread.CurrentThread.ManagedThreadId; },
        };
        Singleton<CombineBlockCalculator>.Instance.AddTask(task);
        Assert.True(TestScene.RunUntil(() => result != null));
        // onFinish runs on the test's main thread.
        Assert.Equal(mainThread, finishThread);
        var blocks = result.listBlockInfo.Select(b => (b.position.x, b.position.y, b.scale.x)).OrderBy(b => b).ToList();
        // Worked numbers: the areas sum to 20. One 4-square at (1.5, 1.5) covers cells 0 to 3 on
        // both axes, and the x 4 column's four cells stay single, 5 blocks in all.
        Assert.Equal(20, blocks.Sum(b => b.Item3 * b.Item3));
        Assert.Contains((1.5f, 1.5f, 4f), blocks);
        Assert.Equal(5, blocks.Count);
        Assert.Equal(4f, result.maxBlockInfo.scale.x);
        Assert.Same(result.maxBlockInfo, result.coreBlockInfo);
        // The rect's width and height are 4 and 3, the spans between extreme cell coordinates, not
        // the cell counts 5 and 4.
        Assert.Equal(new Rect(0, 0, 4, 3), result.rectBlock);

        var atlas = LoadAtlas("atlas/skin");
        foreach (var block in result.listBlockInfo)
        {
            // Each block gets the atlas sprite named for its side, block1 or block4.
            block.sprite = atlas.Get("block" + block.scale.x);
        }
        var render = new GameObject("RenderRoot").AddComponent<MyMeshRender>();
        render.SetMeshInfo(result.listBlockInfo, false);
        var mesh = render.GetComponent<MeshFilter>().sharedMesh;
        // The mesh has room for seven quads for five blocks, and the first 30 indices follow the
        // 0,1,2,2,3,0 pattern quad by quad.
        Assert.Equal(7 * 4, mesh.vertexCount);
        Assert.Equal(7 * 4, mesh.uv.Length);
        Assert.Equal(Enumerable.Range(0, 5).SelectMany(q => new[] { 0, 1, 2, 2, 3, 0 }.Select(i => q * 4 + i)), mesh.triangles.Take(30));
        int big = result.listBlockInfo.TakeWhile(b => b.scale.x != 4).Count() * 4;
        // big is the first vertex of the 4-square. Its quad spans -0.5 to 3.5, the outer edges of
        // cells 0 to 3, and its top-right corner has UV (1, 0.5).
        Assert.Equal(new Vector3(-0.5f, -0.5f, 0), mesh.vertices[big]);
        Assert.Equal(new Vector3(3.5f, 3.5f, 0), mesh.vertices[big + 2]);
        Assert.Equal(new Vector2(1f, 0.5f), mesh.uv[big + 2]);
        Assert.Same(atlas.texture, render.GetComponent<MeshRenderer>().sharedMaterial.mainTexture);

        // A block with no sprite is skipped; the blocks after it keep their own UVs.
        var unmerged = new LinkedList<BlockUnitInfo>(new[] { Block(0, 0, 1), Block(1, 0, 1), Block(2.5f, 0.5f, 2) });
        unmerged.First.Value.sprite = atlas.Get("block1");
        unmerged.Last.Value.sprite = atlas.Get("block2");
        render.SetMeshInfo(unmerged, false);
        mesh = render.GetComponent<MeshFilter>().sharedMesh;
        // The side-2 block's bottom-left corner (1.5, -0.5) has u 0.25 from block2's rect, and the
        // spriteless block's six indices are zero.
        Assert.Equal(new Vector2(0.25f, 0), mesh.uv[System.Array.IndexOf(mesh.vertices, new Vector3(1.5f, -0.5f, 0))]);
        Assert.Equal(new int[6], mesh.triangles.Skip(12).Take(6));
    }

    /// <summary>
    /// Loads a resource holder through the resource module, waits for its callback, and returns it
    /// as an Atlas.
    /// </summary>
    private static Atlas LoadAtlas(string path)
    {
        Framework.ResourceHolder holder = null;
        Framework.Driver.Query<Framework.ResourceModule>().LoadResourceHolder(path, false, h => holder = h);
        Assert.True(TestScene.RunUntil(() => holder != null));
        return holder.As<Atlas>();
    }
}
