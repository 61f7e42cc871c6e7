/*
 * These tests check the Lua-facing UI handles and several standalone UI components. Most tests go
 * through OpenHandles, which boots the game with the UI2 Lua folder and bundles and waits for the
 * main script to put a window table in the Lua global `win`. A test may then open another window
 * by path into `win`. Lua runs code through pcall and fails the test on any Lua error. LuaLog
 * reads the global `log`, into which the test scripts' note calls are expected to write entries
 * ending in ";". The rest build objects in code after EngineLoop.Reset, step frames, and compare
 * meshes, sizes, positions and materials with values worked out from the inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Framework;
using FrameworkExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests2
{
    /// <summary>Boots the Driver with a Lua main that opens the handles window as `win`, then opens the window at path as `win`; returns it.</summary>
    private static Transform OpenHandles(string path = null)
    {
        // The UI2 folder holds both the Lua main and the bundles that these windows load.
        var data = Path.Combine(TestScene.DataDir, "UI2");
        TestScene.Start(Path.Combine(data, "Lua"), bundlesDir: Path.Combine(data, "Bundles"));
        // The main script sets `win` once its window is open, and that happens only after the
        // loads, so the test waits for it.
        Assert.True(TestScene.RunUntil(() => Lua("return win") != null, 5));
        if (path != null)
        {
            // Clears `win` first so the wait below can only succeed once the newly opened window
            // calls back.
            Lua("win = nil Framework.UIWindow.Open('" + path + "', function(w) win = w end)");
            Assert.True(TestScene.RunUntil(() => Lua("return win") != null, 5));
        }
        // One frame lets the opened window lay out before tests read sizes and positions.
        EngineLoop.RunFrame();
        return ((UIWindow)Lua("return win.window")).transform;
    }

    /// <summary>Runs Lua code in the game's Lua state; fails on a Lua error; gives what the code returned.</summary>
    private static object Lua(string code)
    {
        var script = Driver.Query<ScriptModule>();
        // Wraps the code in pcall and puts its result in the global `ret` and any error text in
        // `err`. Both are cleared first so a value from an earlier call can't pass the check.
        script.DoString("ret, err = nil, nil local ok, r = pcall(function() " + code + "\nend) if ok then ret = r else err = tostring(r) end");
        Assert.Null(script.GetValue("err"));
        return script.GetValue("ret");
    }

    private static string LuaLog
    {
        // Reads the Lua global `log` as a string; the assertions compare its "entry;" sequence.
        get { return (string)Driver.Query<ScriptModule>().GetValue("log"); }
    }

    private static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        // Unlike the helper in UITests, this one always calls SetParent; a null parent leaves the
        // object at the root.
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    private static void Send<T>(Transform t, ExecuteEvents.EventFunction<T> e, float clickTime = 0, float dx = 0) where T : IEventSystemHandler
    {
        // Builds a pointer event with a chosen click time and a horizontal delta, for double-click
        // timing and drag tests, and delivers it to one object only.
        ExecuteEvents.Execute(t.gameObject, new PointerEventData(null) { clickTime = clickTime, delta = new Vector2(dx, 0) }, e);
    }

    [Fact]
    public void GuideWindowFromLuaCutsItsMaskHoleSendsClicksOutsideItAndSizesItsTipAndDialog()
    {
        var window = OpenHandles("ui/guide");
        var guide = window.Find("Mask").GetComponent<FlexibleCutoutMask>();
        // Cuts a 300 × 200 hole centred at (200, 100), sends clicks on the mask to a Lua note, and
        // hides the blocking mask so its colours become transparent.
        Lua(@"local g = win.Mask
            g.OnClick = function() note('guide') end
            g:UpdateMaskArea(UnityEngine.Vector2(200, 100), UnityEngine.Vector2(300, 200))
            g.showBlockMask = false");
        EngineLoop.RunFrame();
        // Four bands around the hole 50..350 x 0..200 of the overlay -500..500 x -300..300.
        var mesh = guide.canvasRenderer.GetMesh();
        // Four bands of four vertices each give 16 vertices. Vertex 1 is the hole's lower-left
        // corner (50, 0), and vertex 6 its upper-right corner (350, 200).
        Assert.Equal(16, mesh.vertexCount);
        Assert.Equal(new Vector3(50, 0, 0), mesh.vertices[1]);
        Assert.Equal(new Vector3(350, 200, 0), mesh.vertices[6]);
        Assert.Equal(0f, mesh.colors[0].a);

        // A point inside the hole passes through while the cutout is interactable, and a point on
        // a band is caught. Turning cutoutInteractable off makes the hole catch hits too.
        Assert.False(guide.Raycast(new Vector2(200, 100), null));
        Assert.True(guide.Raycast(new Vector2(-300, 0), null));
        Send(guide.transform, ExecuteEvents.pointerClickHandler);
        Assert.Equal("guide;", LuaLog);
        Lua("win.Mask.cutoutInteractable = false");
        Assert.True(guide.Raycast(new Vector2(200, 100), null));

        var tip = (RectTransform)window.Find("Tip");
        var dialog = (RectTransform)window.Find("Dialog");
        ((RectTransform)tip.Find("Content")).sizeDelta = new Vector2(200, 60);
        ((RectTransform)dialog.Find("Edge")).anchoredPosition = new Vector2(80, -20);
        // ResetContentSize sizes the tip from its Content child and the dialog from its Edge
        // child. The test expects 220 × 70 and 230 × 80 from these inputs, and 150 × 0 for the tip
        // once its content is hidden.
        Lua("win.Tip:ResetContentSize() win.Dialog:ResetContentSize()");
        Assert.Equal(new Vector2(220, 70), tip.sizeDelta);
        Assert.Equal(new Vector2(230, 80), dialog.sizeDelta);
        tip.Find("Content").gameObject.SetActive(false);
        Lua("win.Tip:ResetContentSize()");
        Assert.Equal(new Vector2(150, 0), tip.sizeDelta);
    }

    [Fact]
    public void StarPopupFromLuaShowsAGroupsStarsThenFliesAndBurstsOne()
    {
        var stars = OpenHandles("ui/battlestarpop").Find("Stars");
        Func<string, GameObject> at = path => stars.Find(path).gameObject;
        // Shows group 3 with two stars lit, hides the other groups, and starts group 3 at zero
        // scale, to grow back to one.
        Lua("win.Stars:ShowStarGroup(3, 2)");
        Assert.False(at("Group2").activeSelf);
        Assert.Equal(new[] { true, true, false }, new[] { at("Group3/Star1").activeSelf, at("Group3/Star2").activeSelf, at("Group3/Star3").activeSelf });
        Assert.Equal(Vector3.zero, at("Group3").transform.localScale);
        Assert.True(TestScene.RunUntil(() => at("Group3").transform.localScale == Vector3.one, 2));

        // Flying star 1 of group 3 hides that star and shows the Fly object at its position.
        Lua("win.Stars:StarFly(3, 1)");
        Assert.True(at("Fly").activeSelf);
        Assert.Equal(at("Group3/Star1").transform.position, at("Fly").transform.position);
        Assert.False(at("Group3/Star1").activeSelf);
        // StarBoom returns the world position of the star it bursts, which is star 2 of group 3
        // here.
        Assert.Equal(at("Group3/Star2").transform.position, Lua("return win.Stars:StarBoom(3, 2)"));
        Assert.True(at("Boom").activeSelf);
        // The burst's animator controller loads asynchronously, so the test waits for it before
        // playing. The play time the handle reports is expected to be 0.5.
        Assert.True(TestScene.RunUntil(() => at("Boom").GetComponent<Animator>().runtimeAnimatorController != null, 2));
        Assert.Equal(0.5, Lua("win.Boom:PlayAnimation() return win.Boom.animPlayTime"));
        Assert.True(TestScene.RunUntil(() => !at("Fly").activeSelf && !at("Boom").activeSelf, 3));
    }

    [Fact]
    public void DropdownPointerAndDragHandlesReachLua()
    {
        var window = OpenHandles();
        // The options string splits on ":", and Value 2 selects the third option (zero-based),
        // "Blue". Setting it is also expected to fire OnValueChanged with 2.
        Lua(@"win.Drop.Options = 'Red:Green:Blue'
            win.Drop.OnValueChanged = function(i) note('drop', i) end
            win.Drop.Value = 2
            win.Pointer.OnPointerDownHandler = function() note('down') end
            win.Pointer.OnPointerUpHandler = function() note('up') end
            win.Drag.OnDrag = function(dx) note('drag', dx) end");
        Assert.Equal("Blue", window.Find("Drop/Label").GetComponent<Text>().text);
        Send(window.Find("Pointer"), ExecuteEvents.pointerDownHandler);
        Send(window.Find("Pointer"), ExecuteEvents.pointerUpHandler);
        var drag = window.Find("Drag");
        // Each drag is followed by an end-drag. The test expects only the -8 drag to reach Lua,
        // logged as "drag -8.0".
        foreach (var dx in new[] { 3f, -8f })
        {
            Send(drag, ExecuteEvents.dragHandler, dx: dx);
            Send(drag, ExecuteEvents.endDragHandler);
        }
        Assert.Equal("drop 2;down;up;drag -8.0;", LuaLog);
    }

    [Fact]
    public void LuaListsCreateRecycleAndRefreshTheirItemsThroughLuaCallbacks()
    {
        var window = OpenHandles();
        Transform fixedList = window.Find("FixedList"), loop = window.Find("Viewport/LoopList"), flex = window.Find("FlexViewport/FlexList");
        // The fixed and loop lists pass 1-based indices to their Lua callbacks, and the flexible
        // list passes 0-based ones. The flexible list also reports each index that becomes
        // visible.
        Lua(@"fill = function(i, ctx) ctx.gameObject.name = 'row' .. i note('fixed', i) end
            win.FixedList:Create('item', 3, fill)
            win.LoopList:Create('item', 10, function(i, ctx) note('loop', i) end)
            win.FlexList:Create('item', 10, function(i, ctx) note('flex', i) end, function(i) note('seen', i) end, false)");
        // With the same layout as the C# tests, the loop list keeps four cells and the flexible
        // list shows three items at first.
        Assert.True(TestScene.RunUntil(() => fixedList.childCount == 3 && loop.childCount == 4 && flex.childCount == 3, 5));
        Assert.Equal("row3", fixedList.GetChild(2).name);
        Assert.Contains("fixed 1;fixed 2;fixed 3;", LuaLog);
        Assert.Contains("loop 1;loop 2;loop 3;loop 4;", LuaLog);
        Assert.Contains("flex 0;seen 0;flex 1;seen 1;flex 2;seen 2;", LuaLog);

        // Recreating the fixed list with two items hides its third child. Refresh then calls fill
        // again for indices 1 and 2.
        Lua("log = '' win.FixedList:Create('item', 2, fill)");
        Assert.True(TestScene.RunUntil(() => LuaLog.Length > 0, 5));
        Lua("win.FixedList:Refresh()");
        ((RectTransform)loop).anchoredPosition = new Vector2(0, 85);
        EngineLoop.RunFrame();
        Lua("win.FlexList:ScrollToBottom()");
        Assert.StartsWith("fixed 1;fixed 2;fixed 1;fixed 2;loop 5;loop 6;flex 7;seen 7;", LuaLog);
        Assert.EndsWith("flex 9;seen 9;", LuaLog);
        Assert.False(fixedList.GetChild(2).gameObject.activeSelf);
        Assert.Equal(4, loop.childCount);
    }

    [Fact]
    public void ButtonHandleFromLuaDoubleClicksPressesCoolsDownAndPressesItsTab()
    {
        var window = OpenHandles();
        var skill = window.Find("Skill");
        Lua(@"local b = win.Skill
            b.OnDoubleClick = function(name) note('double', name) end
            b.OnPointerDownHandler = function() note('down') end
            b.OnPointerUpHandler = function() note('up') end");
        // Down and up each reach Lua, and the handle notes "sound 7" on press. Clicks at 1 and 1.2
        // s count as one double click, reported with the object's name.
        Send(skill, ExecuteEvents.pointerDownHandler);
        Send(skill, ExecuteEvents.pointerUpHandler);
        Send(skill, ExecuteEvents.pointerClickHandler, 1f);
        Send(skill, ExecuteEvents.pointerClickHandler, 1.2f);
        Assert.Equal("down;sound 7;up;double Skill;", LuaLog);

        var button = skill.GetComponent<Button>();
        // Setting a one-second CD makes the button non-interactable at once, and it becomes
        // interactable again when the countdown ends.
        Assert.Equal(false, Lua("win.Skill.CD = 1 return win.Skill.Interactable"));
        Assert.True(TestScene.RunUntil(() => button.interactable, 3));
        // Interactable and SetButtonEnabled are separate switches: the first sets
        // button.interactable and the second sets button.enabled.
        Lua("win.Skill.Interactable = false win.Skill:SetButtonEnabled(false)");
        Assert.False(button.interactable);
        Assert.False(button.enabled);

        Sprite normal = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), pressed = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        var tabs = window.Find("Tabs").GetComponentsInChildren<UITableImageBtn>();
        foreach (var tab in tabs)
        {
            tab.m_NormalSprite = normal;
            tab.m_PressedSprite = pressed;
        }
        // Pressing Tab2 from Lua presses that tab and releases the other tab of its group.
        Lua("win.Tab2:SetImageButtonClicked()");
        Assert.Same(normal, tabs[0].GetComponent<Image>().sprite);
        Assert.Same(pressed, tabs[1].GetComponent<Image>().sprite);
    }

    [Fact]
    public void LoginButtonFromLuaClicksOnceAnIntervalAndSlidesItsPanelOutAndBack()
    {
        var login = OpenHandles("ui/login").Find("BtnLogin");
        // SetButtonAnimation is expected to hide the hint and slide the panel out to x = 300 on
        // the first click.
        Lua("win.BtnLogin.OnClick = function(name) note('login', name) end win.BtnLogin:SetButtonAnimation()");
        Send(login, ExecuteEvents.pointerClickHandler);
        Assert.False(login.Find("Hint").gameObject.activeSelf);
        Assert.True(TestScene.RunUntil(() => login.Find("Panel").localPosition == new Vector3(300, 0, 0), 2));
        // The second click slides the panel back, but only the first click reaches Lua. The hint
        // shows again after the panel returns.
        Send(login, ExecuteEvents.pointerClickHandler);
        Assert.True(TestScene.RunUntil(() => login.Find("Panel").localPosition == Vector3.zero, 2));
        Assert.Equal("login BtnLogin;", LuaLog);
        Assert.True(TestScene.RunUntil(() => login.Find("Hint").gameObject.activeSelf, 2));
    }

    [Fact]
    public void LuaResetsAndPlaysTweeners()
    {
        var tweens = OpenHandles().Find("Tweens");
        var scale = tweens.GetComponent<TweenScale>();
        scale.PlayForward();
        Assert.True(TestScene.RunUntil(() => !scale.enabled, 2));
        Assert.Equal(new Vector3(3, 3, 3), tweens.localScale);
        // ResetTweener puts the object back at the tween's start, scale one.
        Lua("win.Tweens:ResetTweener()");
        Assert.Equal(Vector3.one, tweens.localScale);
        var transforms = tweens.gameObject.AddComponent<TweenTransforms>();
        for (int i = 0; i < 3; ++i)
        {
            transforms.m_ListNode.Add(Ui<RectTransform>("node", tweens.parent));
            // The nodes sit at (0, 0), (10, 1) and (20, 4).
            transforms.m_ListNode[i].localPosition = new Vector3(i * 10, i * i, 0);
        }
        // A factor of 0.75 over two segments lands halfway along the second one: between (10, 1)
        // and (20, 4), that gives (15, 2.5).
        transforms.Sample(0.75f, false);
        Assert.Equal(new Vector3(15, 2.5f, 0), tweens.localPosition);
        // Begin from Lua switches the tween on. When it finishes, the object rests on the last
        // node, (20, 4).
        Lua("TweenTransforms.Begin(win.Tweens.gameObject, 0.05)");
        Assert.True(transforms.enabled);
        Assert.True(TestScene.RunUntil(() => !transforms.enabled, 2));
        Assert.Equal(new Vector3(20, 4, 0), tweens.localPosition);
    }

    [Fact]
    public void ImageHandleFromLuaShowsThePortraitAtAUrl()
    {
        var image = OpenHandles().Find("Portrait").GetComponent<OverrideImage>();
        // A file URI to a local 48-pixel-wide image takes the place of a remote portrait address.
        var url = new Uri(Path.Combine(TestScene.DataDir, "Sdk", "portrait.png")).AbsoluteUri;
        Lua("win.Portrait:SetSocialPortraitImage('', '" + url + "')");
        Assert.True(TestScene.RunUntil(() => image.sprite != null, 5));
        Assert.Equal(48, image.sprite.texture.width);
    }

    [Fact]
    public void HandlePlaysEffectsByConfigIdUnderTheGivenParent()
    {
        var skill = OpenHandles().Find("Skill").GetComponent<UILuaButtonHandle>();
        var count = skill.transform.Find("Count");
        // Runs the test effect config in the Lua state so the effects can be looked up by config
        // id.
        Driver.Query<ScriptModule>().DoString(File.ReadAllText(Path.Combine(TestScene.DataDir, "Models", "config.lua")));
        skill.PlayUIEffect(2, skill.transform);
        skill.PlayEffect(1, count);
        // The skill button is expected to already have two children, so the UI effect becomes
        // child 2 and is put on the UI layer. Effect 1 sits under Count at z = -0.5.
        Assert.True(TestScene.RunUntil(() => skill.transform.childCount == 3 && count.childCount == 1, 5));
        Assert.Equal(Setting.LAYER_UI, skill.transform.GetChild(2).gameObject.layer);
        Assert.Equal(new Vector3(0, 0, -0.5f), count.GetChild(0).localPosition);
    }

    [Fact]
    public void ProgressBarsFillFromLuaOrWidenAndAnimateWithTheirIndicator()
    {
        var window = OpenHandles("ui/loading");
        // Amount 0.25 moves the bar fill's right anchor to 0.25, and Lua reads the same amount
        // back.
        Lua("win.Bar.Amount = 0.25");
        Assert.Equal(0.25f, ((RectTransform)window.Find("Bar/Fill")).anchorMax.x);
        Assert.Equal(0.25, Lua("return win.Bar.Amount"));
        var bar = window.Find("Progress").GetComponent<UIProgressBarWithIndicator>();
        var fill = (RectTransform)bar.m_ImageFill.transform;
        bar.Amount = 0.25f;
        // A fill 50 wide at 0.25 means a full width of 200, so the animation to 0.75 should end at
        // 150.
        Assert.Equal(50f, fill.rect.width);
        bool done = false;
        bar.PlayProgressAnimation(0.75f, 1, () => done = true);
        Assert.True(TestScene.RunUntil(() => done, 3));
        Assert.Equal(150f, fill.rect.width);
        // The indicator follows the fill's end, x = 150. Its scale stays one until its animation
        // is switched on, which grows it to two.
        bar.UpdateIndicatorPosition();
        Assert.Equal(new Vector3(150, 0, 0), bar.indicator.localPosition);
        Assert.Equal(Vector3.one, bar.indicator.localScale);
        bar.EnableIndicatorAnimation(true);
        Assert.True(TestScene.RunUntil(() => bar.indicator.localScale == new Vector3(2, 2, 2), 2));

        // With a Filled image the amount goes to fillAmount, and 1.5 is expected to be clamped to
        // 1.
        bar.m_ImageFill.type = Image.Type.Filled;
        bar.Amount = 1.5f;
        Assert.Equal(1f, bar.m_ImageFill.fillAmount);
    }

    [Fact]
    public void AlphaGroupAnimatedFieldsAndAdditiveMaterialChangeWhatIsUnderThem()
    {
        EngineLoop.Reset();
        var group = Ui<AlphaGroup>("Group");
        var image = Ui<Image>("Image", group.transform);
        var panel = Ui<CanvasGroup>("Panel", group.transform);
        EngineLoop.RunFrame();
        // The group's alpha reaches both the child image's renderer and the child canvas group in
        // the next frame.
        group.m_Alpha = 0.5f;
        EngineLoop.RunFrame();
        Assert.Equal(0.5f, image.canvasRenderer.GetAlpha());
        Assert.Equal(0.5f, panel.alpha);

        // An AnimatedAlpha or AnimatedColor on a child takes the place of the group's value for
        // that child: 0.2 and 0.3 instead of 0.5, and red for the tinted image.
        image.gameObject.AddComponent<AnimatedAlpha>().alpha = 0.2f;
        var tinted = Ui<Image>("Tinted", group.transform);
        tinted.gameObject.AddComponent<AnimatedColor>().color = Color.red;
        panel.gameObject.AddComponent<AnimatedAlpha>().alpha = 0.3f;
        EngineLoop.RunFrame();
        Assert.Equal(0.2f, image.canvasRenderer.GetAlpha());
        Assert.Equal(Color.red, tinted.canvasRenderer.GetColor());
        Assert.Equal(0.3f, panel.alpha);

        var glow = Ui<Image>("Glow");
        var additive = glow.gameObject.AddComponent<UIMaterialAdditive>();
        additive.m_Material = new Material(Shader.Find("UI/Additive"));
        // The additive material runs for its 0.05 s duration and then disables itself. The
        // material must stay on the image and expose _AdditiveRate.
        additive.duration = 0.05f;
        Assert.True(TestScene.RunUntil(() => !additive.enabled, 2));
        Assert.Same(additive.m_Material, glow.material);
        Assert.True(additive.m_Material.HasProperty("_AdditiveRate"));
    }

    [Fact]
    public void CustomGraphicsSpaceGlyphsBuildQuadsAndFilterHits()
    {
        var art = OpenHandles("ui/loading").Find("Percent").GetComponent<TextArtFont>();
        Assert.True(TestScene.RunUntil(() => art.font != null, 2));
        var plain = Ui<Text>("Plain");
        plain.font = art.font;
        // Both texts get the same font, size, right alignment and string, so any difference in
        // their vertices comes from the art font's own spacing.
        foreach (var text in new[] { plain, art })
        {
            text.fontSize = 20;
            text.alignment = TextAnchor.UpperRight;
            text.text = "ab\u4e2d";
        }
        var poly = Ui<UIPolygonCollider2DImage>("Poly");
        // The collider is a triangle with its right angle at (-50, -50), so points with x + y ≤ 0
        // are inside: (-20, -20) hits and (20, 20) misses.
        poly.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-50, -50), new Vector2(50, -50), new Vector2(-50, 50) };
        var filter = Ui<RaycastFilter>("Filter");
        int clicks = 0;
        filter.OnClick = () => clicks++;
        filter.m_PlaceHolder = true;
        var nothing = Ui<UINoRenderable>("Nothing");
        var model = Ui<ModelRender>("Model");
        var sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        // The first block has a sprite at (10, 0) scaled (2, 1), so its unit quad covers x 9..11
        // and y -0.5..0.5. The second block has the defaults. Two blocks give 8 vertices, and
        // uv[6] is a corner of the second quad.
        model.SetMeshInfo(new LinkedList<BlockUnitInfo>(new[] { new BlockUnitInfo { sprite = sprite, position = new Vector3(10, 0, 0), scale = new Vector3(2, 1, 1) }, new BlockUnitInfo { sprite = sprite } }));
        EngineLoop.RunFrame();

        // Glyph widths 10, 10, 20: glyph k moves right by the widths before it, the line left by
        // (3 - 1) times the average width for the right alignment.
        Vector3[] p = plain.canvasRenderer.GetMesh().vertices, a = art.canvasRenderer.GetMesh().vertices;
        float shift = -2 * 40f / 3;
        Assert.Equal(p[0].x + shift, a[0].x, 3);
        Assert.Equal(p[4].x + 10 + shift, a[4].x, 3);
        Assert.Equal(p[8].x + 20 + shift, a[8].x, 3);
        // On a canvas scaled by 2 the spacing is the same in units.
        var scaled = Ui<Canvas>("Scaled");
        scaled.scaleFactor = 2;
        foreach (var text in new[] { plain, art })
        {
            text.transform.SetParent(scaled.transform, false);
            text.SetVerticesDirty();
        }
        EngineLoop.RunFrame();
        p = plain.canvasRenderer.GetMesh().vertices;
        a = art.canvasRenderer.GetMesh().vertices;
        Assert.Equal(p[4].x + 10 + shift, a[4].x, 3);
        Assert.Equal(p[8].x + 20 + shift, a[8].x, 3);

        Assert.True(poly.Raycast(new Vector2(-20, -20), null));
        Assert.False(poly.Raycast(new Vector2(20, 20), null));
        // The filter and the no-render graphic draw no vertices, yet both still take raycasts, and
        // the filter sends the click to OnClick.
        Assert.Equal(0, filter.canvasRenderer.GetMesh().vertexCount);
        Assert.Equal(0, nothing.canvasRenderer.GetMesh().vertexCount);
        Assert.True(filter.Raycast(Vector2.zero, null) && nothing.Raycast(Vector2.zero, null));
        Send(filter.transform, ExecuteEvents.pointerClickHandler);
        Assert.Equal(1, clicks);

        var mesh = model.canvasRenderer.GetMesh();
        Assert.Equal(8, mesh.vertexCount);
        Assert.Equal(new[] { new Vector3(9, -0.5f, 0), new Vector3(9, 0.5f, 0), new Vector3(11, 0.5f, 0), new Vector3(11, -0.5f, 0) }, new List<Vector3>(mesh.vertices).GetRange(0, 4));
        Assert.Equal(new Vector2(1, 1), mesh.uv[6]);
    }

    [Fact]
    public void ScreenFittersPlaceAndSizeByTheScreenCameraAndCanvas()
    {
        EngineLoop.Reset();
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.orthographic = true;
        // Orthographic size 360 on the 1280 × 720 screen maps one world unit to one pixel, with
        // the screen centre at world (0, 0).
        camera.orthographicSize = 360;
        var anchor = new GameObject("Anchored").AddComponent<UIAnchor>();
        anchor.side = UIAnchor.Side.Right;
        // Anchored to the right side with offset -0.1 of the width: 1280 × 0.9 = 1152, at
        // mid-height 360, which is world x = 1152 - 640 = 512.
        anchor.relativeOffset = new Vector2(-0.1f, 0);
        var viewport = new GameObject("View").AddComponent<UIViewport>();
        viewport.sourceCamera = camera;
        viewport.fullSize = 5;
        viewport.topLeft = new GameObject("TopLeft").transform;
        viewport.topLeft.position = new Vector3(-320, 180, 0);
        viewport.bottomRight = new GameObject("BottomRight").transform;
        // The corners at (±320, ±180) cover the middle half of a 1280 × 720 view, so the viewport
        // camera rect is (0.25, 0.25, 0.5, 0.5). Half the height scales fullSize 5 to an
        // orthographic size of 2.5.
        viewport.bottomRight.position = new Vector3(320, -180, 0);
        var canvas = Ui<CanvasScaler>("Canvas");
        var background = Ui<AutoResizeToFillScreen>("Background", canvas.transform);
        // A 2:1 image that covers 1280 × 720 is bound by the height, 720, so it becomes 1440 ×
        // 720.
        background._size = new Vector2(2000, 1000);
        background._scaler = canvas;
        var wrapped = Ui<FullScreenWrapper>("Wrapped", canvas.transform).GetComponent<UILuaImageHandle>();
        var wide = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        // On this wide screen the wrapper is expected to choose the sprite named "wide".
        wrapped.spriteList.Add(new UILuaImageHandle.SpriteUnit { spriteName = "wide", sprite = wide });
        wrapped.spriteList.Add(new UILuaImageHandle.SpriteUnit { spriteName = "tall", sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) });
        EngineLoop.RunFrame();

        // Screen point (1152, 360) of a 1280x720 screen, through the orthographic camera at 0.
        Assert.Equal(512, anchor.transform.position.x, 3);
        Assert.Equal(0, anchor.transform.position.y, 3);
        Assert.False(anchor.enabled);
        Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), viewport.GetComponent<Camera>().rect);
        Assert.Equal(2.5f, viewport.GetComponent<Camera>().orthographicSize);
        Assert.Equal(new Vector2(1440, 720), ((RectTransform)background.transform).sizeDelta);
        Assert.Same(wide, wrapped.sprite);

        // Pretends to run in the macOS editor at a screen wider than 2:1. The finally block puts
        // both back so later tests see the 1280 × 720 screen again.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "OSXEditor");
        Screen.SetResolution(2436, 1125, false);
        try
        {
            var iphone = Ui<CanvasScaler>("IphoneX");
            iphone.gameObject.AddComponent<IphoneXFullScreenWrapper>();
            Assert.Equal(CanvasScaler.ScreenMatchMode.Expand, iphone.screenMatchMode);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
            Screen.SetResolution(1280, 720, false);
        }
    }

    [Fact]
    public void CanvasHelpersTakeTheUICameraSortingOrderMaterialAndNativeSize()
    {
        TestScene.Start();
        var canvas = Ui<Canvas>("Canvas");
        canvas.gameObject.AddComponent<UISetCanvasCamera>();
        var order = canvas.gameObject.AddComponent<UISortingOrderHelper>();
        // The canvas's order is 10 plus offset -1, so 9. A helper on a non-canvas object gives its
        // order, 5, to the renderer below it.
        order.m_SortingOrder = 10;
        order.m_Offset = -1;
        var effect = new GameObject("Effect").AddComponent<UISortingOrderHelper>();
        effect.m_SortingOrder = 5;
        var renderer = new GameObject("Particles").AddComponent<MeshRenderer>();
        renderer.transform.SetParent(effect.transform);
        // The renderer is inactive, yet it is still expected to get the sorting order.
        renderer.gameObject.SetActive(false);
        EngineLoop.RunFrames(3);

        var camera = SingletonMonoBehaviour<UICamera>.Instance.Camera;
        Assert.Equal(RenderMode.ScreenSpaceCamera, canvas.renderMode);
        Assert.Same(camera, canvas.worldCamera);
        Assert.Equal(1 << Setting.LAYER_UI, camera.cullingMask);
        // The UI width times the screen aspect 720/1280 gives the UI height, and the orthographic
        // size is half of that.
        Assert.Equal(Driver.Instance.Config._uiResolution.x * 720 / 1280f / 2, camera.orthographicSize);
        Assert.Equal(9, canvas.sortingOrder);
        Assert.Equal(5, renderer.sortingOrder);

        var icons = Ui<Image>("Icons");
        var icon = Ui<OverrideImage>("Icon", icons.transform);
        var tool = icons.gameObject.AddComponent<UISetMaterialTool>();
        // The material is set while the tool is disabled, so enabling it applies the material to
        // the image and its child. Disabling it again returns the child to its default material.
        tool.enabled = false;
        tool.m_Material = new Material(Shader.Find("UI/Gray"));
        tool.enabled = true;
        Assert.Same(tool.m_Material, icons.material);
        Assert.Same(tool.m_Material, icon.material);
        tool.enabled = false;
        Assert.Same(icon.defaultMaterial, icon.material);

        icon.sprite = Sprite.Create(null, new Rect(0, 0, 32, 16), Vector2.zero);
        // Re-enabling the image with the native-size helper sizes it to its 32 × 16 sprite.
        icon.gameObject.SetActive(false);
        icon.gameObject.AddComponent<ResetImageNativeSizeOnEnable>();
        icon.gameObject.SetActive(true);
        Assert.Equal(new Vector2(32, 16), icon.rectTransform.sizeDelta);
    }
}
