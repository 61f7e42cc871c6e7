using System;
using System.Collections.Generic;
using System.IO;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The battle jobs, each run by the Lua main of tests/Data/Battle/Lua (job and port named in a
/// server.lua written here) against the game-server stand-in, which sends back the frames the job
/// sends it; the battle scene is the prefab the Lua main loads.
/// </summary>
public class BattleTests : IDisposable
{
    private readonly NetworkTests.GameServer m_Server = new NetworkTests.GameServer();
    /// <summary>
    /// Collects error and exception messages; OnLog writes to it under a lock because the threaded
    /// log event can fire off the main thread.
    /// </summary>
    private readonly List<string> m_Errors = new List<string>();

    public BattleTests()
    {
        // The threaded event is used so that errors raised by network or worker threads are caught
        // along with main-thread ones.
        Application.logMessageReceivedThreaded += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceivedThreaded -= OnLog;
        // CurrentBattle is static, so a battle left from this test would otherwise outlive the
        // instance and carry into the next test.
        if (BattleManager.CurrentBattle != null)
        {
            BattleManager.DestroyBattle(BattleManager.CurrentBattle);
        }
        NetManager.CloseAll();
        m_Server.Dispose();
    }

    private void OnLog(string condition, string stack, LogType type)
    {
        // Warnings and plain logs are dropped; only errors and exceptions reach the list the tests
        // require to be empty.
        if (type == LogType.Exception || type == LogType.Error)
        {
            lock (m_Errors)
            {
                m_Errors.Add(condition);
            }
        }
    }

    /// <summary>
    /// Copies each file of the Battle/Lua data folder into a new work directory, then writes
    /// server.lua as a Lua table. extra is pasted in raw after the port, so it must start with a
    /// comma. job is placed inside single quotes as is. scene is handed on to TestScene.Start. The
    /// method returns the ScriptModule the started driver installed.
    /// </summary>
    private ScriptModule Play(string job, string extra = "", Action scene = null)
    {
        var dir = TestScene.NewWorkDir();
        foreach (var file in Directory.GetFiles(Path.Combine(TestScene.DataDir, "Battle", "Lua")))
        {
            File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
        }
        // For example, job "ranks", port 5000 and extra ", main = 9" give: return { job = 'ranks',
        // port = 5000, main = 9 }.
        File.WriteAllText(Path.Combine(dir, "server.lua"), "return { job = '" + job + "', port = " + m_Server.Port + extra + " }");
        TestScene.Start(dir, null, null, scene);
        return Driver.Query<ScriptModule>();
    }

    /// <summary>
    /// Polls Results.name until it is non-null or seconds pass, then reads it once more. On a
    /// timeout this returns null, so the failure surfaces at the caller's Assert.NotNull rather
    /// than here.
    /// </summary>
    private static object Wait(ScriptModule lua, string name, float seconds = 10)
    {
        TestScene.RunUntil(() => lua.GetValue("Results." + name) != null, seconds);
        return lua.GetValue("Results." + name);
    }

    [Fact]
    public void CreateInitAndDestroyBattleRegisterAndRemoveItsListenersAndLoops()
    {
        var lua = Play("lifecycle");
        Assert.NotNull(Wait(lua, "done"));
        Assert.Equal(true, lua.GetValue("Results.current"));
        // Lua numbers come back as doubles, so integer results are expected as 1.0, 11.0 and so
        // on.
        Assert.Equal(1.0, lua.GetValue("Results.rank"));
        Assert.Equal(true, lua.GetValue("Results.cleared"));
        Assert.Equal(true, lua.GetValue("Results.destroyed"));
        Assert.Equal(0.0, lua.GetValue("Results.mainAfterRelease"));
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void StartGameSetsRoomDataSeededRandomMapSizeBattleTypeAndMainPlayer()
    {
        var lua = Play("start");
        Assert.NotNull(Wait(lua, "done"));
        var room = BattleManager.CurrentBattle.GetRoomData();
        Assert.Equal(11.0, lua.GetValue("Results.room"));
        Assert.Equal(42.0, lua.GetValue("Results.main"));
        Assert.Equal(true, lua.GetValue("Results.team"));
        Assert.Equal(true, lua.GetValue("Results.miniMap"));
        Assert.Equal(new[] { 100u, 80u }, new[] { room.mapWidth, room.mapHeight });
        // The check holds only if the room's generator was seeded with 1234 and has already made
        // exactly three draws. The fourth draw of a fresh generator must then equal the room's
        // next draw.
        var random = new LCGRandom(1234);
        random.GetRandom();
        random.GetRandom();
        random.GetRandom();
        Assert.Equal(random.GetRandom(), room.random.GetRandom());
        // A 100 by 80 map gives the max position (100, 80, 0), and MapRoot's scale equals
        // width/100 and height/100 here: 1 and 0.8.
        Assert.Equal(new Vector3(100, 80, 0), MySceneManager.m_MaxPosition);
        Assert.Equal(new Vector3(1, 0.8f, 1), GameObject.Find("MapRoot").transform.localScale);
        Assert.Equal(4, SystemConfig.MaxSingleBlockSize);
        Assert.True(UIBattleManager.Instance.transform.Find("MiniMap/Root").gameObject.activeSelf);
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    /// <summary>The foods' places, "x,y", from the quads of every food batch's mesh.</summary>
    private static List<string> FoodPositions()
    {
        // Each food is one quad of four vertices. Vertices 0 and 2 are taken as opposite corners,
        // so their midpoint is the food's centre. Only the first batch.Count quads of each mesh
        // are read, and values are formatted to two decimals.
        var list = new List<string>();
        foreach (var batch in MySceneManager.Instance.FoodBatchRoot.GetComponentsInChildren<MultiSpriteFoodBatch>())
        {
            var v = batch.GetComponent<MeshFilter>().mesh.vertices;
            for (int i = 0; i < batch.Count * 4; i += 4)
            {
                list.Add(string.Format("{0:F2},{1:F2}", (v[i].x + v[i + 2].x) / 2, (v[i].y + v[i + 2].y) / 2));
            }
        }
        // Sorting removes any dependence on batch or vertex order, and it puts equal positions
        // next to each other, which the local-food test relies on.
        list.Sort();
        return list;
    }

    [Fact]
    public void EntityFoodGearBulletBlockAndRemovalFramesReachTheModels()
    {
        var lua = Play("entities");
        Assert.NotNull(Wait(lua, "done"));
        var models = Singleton<ModelManager>.Instance;
        // Going through Vector2 drops z, so only the x and y position is compared.
        Assert.Equal(new Vector3(10, 10, 0), (Vector3)(Vector2)models.GetModel(1).transform.position);
        Assert.Equal(2f, models.GetModel(1).MaxBlockInfo.scale.x);
        Assert.Equal(4, models.GetModelUnit(2).BlockNum);
        Assert.Equal(new[] { "9.00,9.00" }, FoodPositions().ToArray());
        Assert.Equal(1, models.GetModelUnit(200).m_GearProtectCount);
        Assert.Equal(new Vector2(45, 46), (Vector2)models.GetSteelGearList()[0].transform.position);
        Assert.False(models.IsModelUnitExsit(300));
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void FoodsMadeLocallyFromTheSameSeedGetTheSamePlacesAndConsecutiveIds()
    {
        var lua = Play("localfood");
        Assert.NotNull(Wait(lua, "generated"));
        var positions = FoodPositions();
        Assert.Equal(14, positions.Count);
        // There are 14 foods, made as 7 pairs from one seed. After sorting, each pair's equal
        // strings are adjacent, so indices i and i+1 are compared in steps of two.
        for (int i = 0; i < positions.Count; i += 2)
        {
            Assert.Equal(positions[i], positions[i + 1]);
        }
        // Sets the flag the job waits for. The job then removes its foods and sets done, after
        // which no food quad may remain.
        lua.DoString("Results.remove = true");
        Assert.NotNull(Wait(lua, "done"));
        Assert.Empty(FoodPositions());
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void MoveRotateAndStateFramesAttributesLocalRequestsAndLuaGetters()
    {
        var lua = Play("moves");
        Assert.NotNull(Wait(lua, "done"));
        var models = Singleton<ModelManager>.Instance;
        Model other = models.GetModel(2);
        Assert.Equal(new Vector2(0, 3), other.m_TaregMoveVelocity);
        Assert.Equal(90f, other.m_RotationVelocity);
        Assert.False(models.GetModelUnit(2).m_IsInCameraView);
        Assert.Equal(1, models.GetModelUnit(2).m_ProtectState);
        ModelUnit main = models.GetModelUnit(1);
        Assert.Equal(new[] { 8f, 120f, 0.5f }, new[] { main.m_BaseMoveSpeed, main.m_BaseRotateSpeed, main.m_TurnSmoothTime });
        Assert.True(main.m_bSilence);
        Assert.Equal(1.5f, BattleManager.CurrentBattle.m_fViewAreaEffectCircleScale);
        Assert.Equal("1.0,0.0,true", lua.GetValue("Results.moveReq"));
        Assert.Equal("8.0 0.0 1.0 8.0 p2 1 red 7 false 1009 true", lua.GetValue("Results.getters"));
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    /// <summary>The HUD's rank rows as shown (the list's blank row holder aside): names, "*icon" when one shows.</summary>
    private static string RankRows()
    {
        var rows = new List<string>();
        foreach (var name in UIBattleManager.Instance.transform.Find("RankList").GetComponentsInChildren<Text>())
        {
            // Only TextName labels with non-empty text are kept, which skips the list's blank
            // holder row. A shown ImageRank sibling appends "*" and its sprite name, or "*null"
            // when it has no sprite.
            if (name.name == "TextName" && name.text != "")
            {
                var icon = name.transform.parent.Find("ImageRank").GetComponent<OverrideImage>();
                rows.Add(name.text + (icon.gameObject.activeSelf ? "*" + (icon.sprite == null ? "null" : icon.sprite.name) : ""));
            }
        }
        return string.Join(" ", rows);
    }

    [Fact]
    public void RanksGoToTheHudEverySecondWithMvpTopTwoGuidesAndAccelerateAfterThresholdAndProtection()
    {
        var lua = Play("ranks");
        Assert.NotNull(Wait(lua, "done"));
        // The last "p1" has no icon. It is the main player's own row, added after the ranked rows;
        // with main = 9 in the next test it is absent.
        Assert.Equal("p2*first p3*mvp p1*third p1", RankRows());
        Assert.Equal(3, BattleManager.CurrentBattle.GetMainPlayerRank());
        Assert.Equal(false, lua.GetValue("Results.protected"));
        Assert.Equal(true, lua.GetValue("Results.canAccelerate"));
        var guides = UIBattleManager.Instance.transform.Find("TeammateGuideRoot");
        Assert.Equal(1, guides.childCount);
        Assert.Equal("2_p2", guides.GetChild(0).name);
        Assert.True(guides.GetChild(0).gameObject.activeSelf);
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void RankListKeepsEveryRankedRowWithoutThePlayers()
    {
        var lua = Play("ranks", ", main = 9");
        Assert.NotNull(Wait(lua, "done"));
        Assert.Equal("p2*first p3*mvp p1*third", RankRows());
    }

    [Fact]
    public void CameraFollowsTheMainPlayerAndZoomsWithItsRadiusAndTheViewArea()
    {
        var lua = Play("camera");
        Camera camera = null;
        Model main = null;
        var sizes = new List<float>();
        // Each step waits for the job's flag, records the camera size less the main model's border
        // radius, and then sets go to release the job into its next step.
        foreach (var step in new[] { "spawned", "grown", "expanded", "restored" })
        {
            Assert.NotNull(Wait(lua, step));
            camera = SingletonMonoBehaviour<CameraManager>.Instance.SceneCamera;
            main = Singleton<ModelManager>.Instance.GetMainPlayerModel();
            // Subtracting the player's radius leaves the part of the zoom that does not come from
            // the player's size: 5 when no view area effect applies.
            sizes.Add(camera.orthographicSize - main.GetRadiusFromRotationCenterToBorder());
            lua.DoString("Results.go = '" + step + "'");
        }
        Assert.Same(main.transform, camera.transform.parent);
        Assert.Equal(new Vector2(0, 0), (Vector2)camera.transform.localPosition);
        Assert.Equal(5f, sizes[0], 3);
        Assert.Equal(5f, sizes[1], 3);
        // With the view area enlarged, the extra size is half of (5 + radius). For example, radius
        // 2 gives 5 + 3.5 = 8.5. main here is the model read at the last step, so its radius
        // stands in for the expanded one.
        Assert.Equal(5f + (5f + main.GetRadiusFromRotationCenterToBorder()) * 0.5f, sizes[2], 3);
        Assert.Equal(5f, sizes[3], 3);
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void PingServerTimeTimeLeftMissedPingsAndGameOver()
    {
        // A listener on a free loopback port that never reads or writes. Its port is passed to the
        // job as silent, so pings sent there get no answer.
        var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        var lua = Play("ping", ", silent = " + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
        Assert.NotNull(Wait(lua, "answered"));
        var hud = UIBattleManager.Instance.transform;
        string ping = (string)lua.GetValue("Results.ping");
        Assert.Matches("^[0-9]+ms$", ping);
        int ms = int.Parse(ping.Replace("ms", ""));
        // Icon colour by ping: over 250 ms is red, over 50 ms is yellow, otherwise green. For
        // example, "30ms" expects green and "120ms" expects yellow.
        Assert.Equal(ms > 250 ? "red" : ms > 50 ? "yellow" : "green", hud.Find("ImageWiFi").GetComponent<OverrideImage>().sprite.name);
        Assert.True(TestScene.RunUntil(() => m_Server.Count("-> 103") == 6, 5));
        Assert.InRange((double)lua.GetValue("Results.left"), 55, 60);
        // The left-time text is mm:ss. The pattern accepts text starting 00:55 to 00:59, or text
        // ending 01:00.
        Assert.Matches("^00:5[5-9]|01:00$", hud.Find("TextLeftTime").GetComponent<Text>().text);
        lua.DoString("Results.go = 'answered'");

        Assert.NotNull(Wait(lua, "timedOut"));
        Assert.Equal(true, lua.GetValue("Results.netException"));
        Assert.Equal("500ms", lua.GetValue("Results.slowPing"));
        Assert.True(hud.Find("BadNetTips").gameObject.activeSelf);
        lua.DoString("Results.go = 'timedOut'");
        Assert.NotNull(Wait(lua, "done"));
        silent.Stop();
        Assert.Equal(true, lua.GetValue("Results.gameOver"));
        // After game over, half a second is allowed for frames still in flight. The count of 101
        // frames must then stay the same over one more second, which shows that pinging stopped.
        TestScene.RunUntil(() => false, 0.5f);
        int pings = m_Server.Count("-> 101");
        TestScene.RunUntil(() => false, 1f);
        Assert.Equal(pings, m_Server.Count("-> 101"));
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void AShortBattlePlaysFromStartToGameOverWithNoErrorInTheLog()
    {
        var lua = Play("play");
        // A whole battle runs, so the wait is raised from the default 10 seconds to 20.
        Assert.NotNull(Wait(lua, "done", 20));
        Assert.Equal(2.0, lua.GetValue("Results.rank"));
        Assert.Equal(true, lua.GetValue("Results.gameOver"));
        Assert.True(m_Server.Count("-> 101") > 0);
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void SkillsBuffsKillsTeamNoticesSatellitesAndTheIceBulletChargeReachTheHud()
    {
        var lua = Play("skills");
        Assert.NotNull(Wait(lua, "done"));
        var hud = UIBattleManager.Instance.transform;
        Func<string, bool> shown = name => MyUnityTool.FindChild(hud, name).gameObject.activeSelf;
        Func<string, string> text = name => MyUnityTool.FindChild(hud, name).GetComponent<Text>().text;
        Assert.True(shown("ImageAccelerateCD"));
        Assert.True(shown("SkillCDBg"));
        Assert.True(shown("SkillCDProgress"));
        Assert.False(MyUnityTool.FindChild(hud, "BtnSkill").GetComponent<Button>().interactable);
        Assert.True(shown("ImgForbidenSkill"));
        Assert.False(shown("ImgForbidenMove"));
        Assert.Equal(new[] { "3", "1" }, new[] { text("TextKillCnt"), text("TextDeadCnt") });
        Assert.Equal(3.0, lua.GetValue("Results.kills"));
        Assert.True(shown("NotifyText"));
        Assert.Equal("[blue]p2:text1", text("TextNotify"));
        Assert.Equal("gather", MyUnityTool.FindChild(hud, "NotifyIcon").GetComponent<OverrideImage>().sprite.name);
        Assert.Equal("1", lua.GetValue("Results.sounds"));
        var satellites = Singleton<ModelManager>.Instance.GetModelUnit(1).m_kListSatelliteInfo;
        Assert.Equal(2, satellites.Count);
        Assert.False(satellites[0].m_bShouldDestroy);
        Assert.True(satellites[1].m_bShouldDestroy);
        Assert.Equal("2", text("TextNowIceBulletCount"));
        Assert.Equal("", string.Join("\n", m_Errors));
    }

    [Fact]
    public void MiniMapBackgroundMapGridAndRotationJoystick()
    {
        GameObject tiles = null;
        var lua = Play("scene", "", () =>
        {
            // Runs inside TestScene.Start: a MapManager with a 3 by 2 grid whose cells are cloned
            // from the Tile template object.
            tiles = new GameObject("Map");
            var map = tiles.AddComponent<MapManager>();
            map.m_Template = new GameObject("Tile");
            map.m_GridSizeX = 3;
            map.m_GridSizeY = 2;
        });
        Assert.NotNull(Wait(lua, "done"));
        var miniMap = UIBattleManager.Instance.transform.Find("MiniMap/Root/Map");
        // The minimap mark moves over several frames, so x is polled until it passes 15 rather
        // than read once.
        Assert.True(TestScene.RunUntil(() => miniMap.Find("MainPlayerPos").localPosition.x > 15, 5));
        Assert.Equal(20, miniMap.Find("MainPlayerPos").localPosition.y);
        var mates = new List<Vector3>();
        for (int i = 0; i < miniMap.childCount; i++)
        {
            Transform child = miniMap.GetChild(i);
            if (child.name.StartsWith("TeamMatePos") && child.gameObject.activeSelf)
            {
                mates.Add(child.localPosition);
            }
        }
        Assert.Equal(2, mates.Count);
        Assert.Contains(new Vector3(95, 95, 0), mates);
        Assert.Contains(new Vector3(175, 170, 0), mates);
        Assert.Equal(new Vector3(75, 95, 0), miniMap.Find("SteelGearPos").localPosition);
        // Reads the material's private property dictionary by reflection. A _ScrollX above zero
        // shows that the background has been scrolled.
        var props = (System.Collections.IDictionary)typeof(Material).GetField("m_props", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameObject.Find("SceneBg").GetComponent<MeshRenderer>().material);
        Assert.True((float)props["_ScrollX"] > 0);
        // 3 × 2 gives six tile children. The last one sits at (2.5, 1.5), the centre of the unit
        // cell at column 2, row 1, if cells are laid out row by row.
        Assert.Equal(6, tiles.transform.childCount);
        Assert.Equal(new Vector3(2.5f, 1.5f, 0), tiles.transform.GetChild(5).localPosition);

        var joystick = UIBattleManager.Instance.GetComponentInChildren<RotationJoystick>();
        var knob = joystick.m_Joystick;
        var rest = knob.localPosition;
        Vector3 centre = joystick.m_Region.position;
        var pointer = new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(centre.x - 100, centre.y + 70) };
        UnityEngine.EventSystems.ExecuteEvents.Execute(joystick.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
        // A press 100 left and 70 above the centre should leave the knob 40 * 50 / 150 (about
        // 13.33) above the centre, checked to three decimals.
        Assert.Equal(centre.y + 40 * 50 / 150f, knob.position.y, 3);
        pointer.position = new Vector2(centre.x + 400, centre.y);
        UnityEngine.EventSystems.ExecuteEvents.Execute(joystick.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
        // A drag 400 to the right leaves the knob only 150 right of the centre, so its travel is
        // capped at 150.
        Assert.Equal(new Vector2(centre.x + 150, centre.y), (Vector2)knob.position);
        UnityEngine.EventSystems.ExecuteEvents.Execute(joystick.gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
        Assert.Equal("-1 1 0", lua.GetValue("Results.turns"));
        // After pointer up, the knob must return exactly to where it rested before the press.
        Assert.Equal(rest, knob.localPosition);

        // A teammate and the steel gear go: their marks leave the minimap.
        lua.DoString("Send(63, F.ids({ 3, 201 }))");
        Assert.True(TestScene.RunUntil(() => !miniMap.Find("SteelGearPos").gameObject.activeSelf, 3));
        var shown = new List<Vector3>();
        for (int i = 0; i < miniMap.childCount; i++)
        {
            if (miniMap.GetChild(i).name.StartsWith("TeamMatePos") && miniMap.GetChild(i).gameObject.activeSelf)
            {
                shown.Add(miniMap.GetChild(i).localPosition);
            }
        }
        // Only the teammate at (95, 95) keeps a shown mark; the one at (175, 170) is gone with id
        // 3.
        Assert.Equal(new[] { new Vector3(95, 95, 0) }, shown);
        Assert.Equal("", string.Join("\n", m_Errors));
    }
}
