/*
 * These tests build small UI hierarchies in code, or boot the game with test bundles and a Lua
 * folder through TestScene, then step the engine frame by frame and check what each component
 * produced. Most tests call EngineLoop.Reset for a clean scene. Tests that need asset loading or
 * the Lua state call TestScene.Start instead. State changes come from pointer events sent straight
 * to one object, from setting fields, or from Lua code. Each check then waits with
 * TestScene.RunUntil until a condition holds or a real-time limit passes.
 */
using System.Collections.Generic;
using System.IO;
using Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class UITests
{
    private static string Bundles
    {
        get { return Path.Combine(TestScene.DataDir, "UI", "Bundles"); }
    }

    /// <summary>
    /// Makes a named GameObject that has a RectTransform, optionally under a parent, and returns
    /// its T component. The RectTransform is added first so UI components sit on a rect. The
    /// GetComponent fallback covers T being RectTransform itself, which is already present and must
    /// not be added twice.
    /// </summary>
    private static T Ui<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    private static void Press(GameObject go, bool down)
    {
        // The event carries no EventSystem, so ExecuteEvents calls the handlers on this one object
        // directly, with no raycast.
        var data = new PointerEventData(null);
        if (down)
        {
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        }
        else
        {
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        }
    }

    [Fact]
    public void TweensReachTheirEndValuesAndCallBack()
    {
        // Every test that builds its own objects resets the engine loop first, so objects left by
        // an earlier test don't receive frames.
        EngineLoop.Reset();
        var group = Ui<RectTransform>("group");
        var image = Ui<Image>("image", group);
        bool faded = false;
        // The alpha tween goes from 1 to 0 over 0.05 s on the group, and the child image checked
        // below should follow it down to 0.
        TweenAlphaGroup.Begin(group.gameObject, 0.05f, 1f, 0f).SetOnFinished(() => faded = true);
        var mover = new GameObject("mover");
        bool moved = false;
        TweenPosition.Begin(mover, 0.05f, new Vector3(3, 4, 0), false).SetOnFinished(() => moved = true);

        Assert.True(TestScene.RunUntil(() => faded && moved, 2));
        Assert.Equal(0f, image.canvasRenderer.GetAlpha());
        Assert.Equal(new Vector3(3, 4, 0), mover.transform.localPosition);
        // When it finishes, a tween is expected to switch its own component off.
        Assert.False(mover.GetComponent<TweenPosition>().enabled);
    }

    [Fact]
    public void ButtonTweenScalePlayerScalesOnPressAndBack()
    {
        EngineLoop.Reset();
        var button = Ui<UIButtonTweenScalePlayer>("button");
        // A pressed scale of 0.5 is easy to tell apart from the resting scale of one that the
        // release should restore.
        button.m_PressedScale = new Vector3(0.5f, 0.5f, 1);
        button.duration = 0.05f;
        Press(button.gameObject, true);
        Assert.True(TestScene.RunUntil(() => button.transform.localScale == button.m_PressedScale, 2));
        Press(button.gameObject, false);
        Assert.True(TestScene.RunUntil(() => button.transform.localScale == Vector3.one, 2));
    }

    [Fact]
    public void TweenWaitsItsDelayAndPlaysBackInReverse()
    {
        // Checks that a tween waits out its delay, plays back from its end to its start, and that
        // the delay-first Begin overload puts its two durations into the right fields.
        EngineLoop.Reset();
        var go = new GameObject("go");
        var tween = TweenScale.Begin(go, 0.05f, new Vector3(2, 2, 2));
        tween.delay = 0.3f;
        // The test expects three frames to fall inside the 0.3 s delay, so the scale must still be
        // at its start.
        EngineLoop.RunFrames(3);
        Assert.Equal(Vector3.one, go.transform.localScale);
        Assert.True(TestScene.RunUntil(() => !tween.enabled, 2));
        Assert.Equal(new Vector3(2, 2, 2), go.transform.localScale);

        // The delay is cleared before reversing so the reverse play starts at once and finishes
        // within the time limit.
        tween.delay = 0;
        tween.PlayReverse();
        Assert.True(TestScene.RunUntil(() => !tween.enabled, 2));
        Assert.Equal(Vector3.one, go.transform.localScale);

        // TweenAlphaGroup's delay-first Begin: delay 0.3, duration 0.05.
        var alpha = TweenAlphaGroup.Begin(Ui<Image>("image").gameObject, 0.3f, 0.05f, 1f, 0f);
        Assert.Equal(0.3f, alpha.delay);
        Assert.Equal(0.05f, alpha.duration);
    }

    [Fact]
    public void CoolDownDisablesTheButtonCountsDownAndEnablesItAgain()
    {
        // Builds a cooldown component with a button, a fill image and a countdown text, which are
        // the fields the countdown drives.
        EngineLoop.Reset();
        var cd = Ui<UIButtonCoolDown>("skill");
        cd.m_Button = cd.gameObject.AddComponent<Button>();
        cd.m_ImageCD = Ui<Image>("fill", cd.transform);
        cd.m_TextCD = Ui<Text>("count", cd.transform);
        bool finished = false;
        cd.m_OnCoolDownFinish = () => finished = true;
        // Runs one frame so the component has run through the engine before the countdown starts.
        EngineLoop.RunFrame();

        // A one-second countdown should lock the button and show the whole seconds left, here "1".
        cd.SetCDCountDown(1);
        Assert.False(cd.m_Button.interactable);
        Assert.Equal("1", cd.m_TextCD.text);
        Assert.True(TestScene.RunUntil(() => finished, 3));
        Assert.True(cd.m_Button.interactable);
        Assert.Equal(0f, ((Image)cd.m_ImageCD).fillAmount);
        Assert.False(cd.m_TextCD.gameObject.activeSelf);

        // Half a second, with the text and then without it: ends with the fill, not before.
        foreach (var text in new[] { cd.m_TextCD, null })
        {
            // On the second pass the text is null, so the countdown must still finish by its fill
            // alone.
            cd.m_TextCD = text;
            finished = false;
            cd.SetCDCountDown(0.5f);
            Assert.True(TestScene.RunUntil(() => finished, 3));
            Assert.Equal(0f, ((Image)cd.m_ImageCD).fillAmount);
        }
    }

    [Fact]
    public void FixedListBuildsItsRowsAndCallsTheItemCallbackForEachIndex()
    {
        // Boots the game with the UI test bundles, because the list loads its item prefab by path.
        TestScene.Start(bundlesDir: Bundles);
        // The second list finds the item prefab loaded and is called back at once.
        for (int i = 0; i < 2; ++i)
        {
            var list = Ui<UIFixedListHandle>("RankList");
            var scroll = Ui<ScrollRect>("Scroll", list.transform);
            scroll.content = Ui<RectTransform>("Content", scroll.transform);
            var seen = new List<int>();
            // The item callback gets 1-based indices here: three rows give 1, 2, 3.
            list.Create("prefab/rankitem", 3, (index, item) => seen.Add(index));

            Assert.True(TestScene.RunUntil(() => seen.Count >= 3, 5));
            // Two more frames after the wait show that no row is called back a second time.
            EngineLoop.RunFrames(2);
            Assert.Equal(new[] { 1, 2, 3 }, seen.ToArray());
        }
        // Made from Lua, the handle is a component of a new GameObject.
        var script = Driver.Query<ScriptModule>();
        // Creates the handle from Lua through its constructor and keeps its GameObject in a Lua
        // global for the check.
        script.DoString("made = Framework.UIFixedListHandle().gameObject");
        Assert.NotNull(script.GetValue("made"));
    }

    [Fact]
    public void ImageHandleTakesSpritesFromTheWindowsAtlasAndItsListAndGoesGray()
    {
        TestScene.Start(bundlesDir: Bundles);
        var window = Ui<UIWindow>("Window");
        var handle = Ui<OverrideImage>("Icon", window.transform).gameObject.AddComponent<UILuaImageHandle>();
        // The image path takes the form bundle:sprite, and the sprite loads asynchronously, so the
        // test waits for it.
        handle.Image = "atlas/icons:heart";
        Assert.True(TestScene.RunUntil(() => handle.sprite != null, 5));
        Assert.Equal("heart", handle.sprite.name);

        var star = handle.sprite;
        handle.spriteList.Add(new UILuaImageHandle.SpriteUnit { spriteName = "red", sprite = star });
        handle.Image = "";
        // The name is looked up in the handle's own sprite list, so a sprite set there needs no
        // bundle.
        handle.SetSprite("red");
        Assert.Same(star, handle.sprite);
        // Selecting by index 1 is expected to give the same sprite as selecting by name.
        handle.SetSprite(1);
        Assert.Same(star, handle.sprite);
        // Cleared, the same pair loads again, by Image and by SetImge.
        handle.Image = "";
        handle.Image = "atlas/icons:heart";
        Assert.True(TestScene.RunUntil(() => handle.sprite != null, 5));
        handle.SetImge("", "");
        handle.SetImge("atlas/icons", "heart");
        Assert.True(TestScene.RunUntil(() => handle.sprite != null, 5));

        var image = handle.GetComponent<OverrideImage>();
        var own = image.material;
        // Graying swaps in a material with the UI/Gray shader, and ungraying must give back the
        // very material the image had before.
        handle.SetGray(true);
        Assert.Equal("UI/Gray", image.material.shader.name);
        handle.SetGray(false);
        Assert.Same(own, image.material);

        // The fill animation is expected to end with the fill amount at 0.25.
        handle.SetFillAmountWithAnimation(1, 0.25f, 0.05f);
        Assert.True(TestScene.RunUntil(() => image.fillAmount == 0.25f, 2));
    }

    [Fact]
    public void LoopGridRecyclesItsCellsAsTheContentScrolls()
    {
        // The viewport is 100 high and each cell is 40 high, so the grid is expected to keep only
        // four cell objects for its ten indices.
        EngineLoop.Reset();
        var viewport = Ui<RectTransform>("Viewport");
        viewport.sizeDelta = new Vector2(100, 100);
        var grid = Ui<VisualGridLayoutGroup>("Content", viewport);
        grid.cellSize = new Vector2(100, 40);
        grid._prefab = Ui<RectTransform>("Cell").gameObject;
        var shown = new Dictionary<int, GameObject>();
        grid.updateCallback = (index, cell) => shown[index] = cell;

        grid.UpdateCellCount(10, null);
        Assert.Equal(4, grid.transform.childCount);
        Assert.Equal(new[] { 0, 1, 2, 3 }, new List<int>(shown.Keys).ToArray());
        // Scrolling the content up by 85 passes two full rows (85 / 40 = 2.1). One frame lets the
        // grid react to the new position.
        grid.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 85);
        EngineLoop.RunFrame();
        Assert.Equal(4, grid.transform.childCount);
        // Recycling moves the object that showed index 0 over to index 4, so both keys point to
        // the same GameObject.
        Assert.Same(shown[0], shown[4]);
        // Cells stack downward by index times the cell height: index 5 sits at 5 × 40 = 200 below
        // the top.
        Assert.Equal(-200f, ((RectTransform)shown[5].transform).anchoredPosition.y);
    }

    [Fact]
    public void FlexibleListStacksItemsByTheHeightsTheirUpdateGave()
    {
        EngineLoop.Reset();
        var viewport = Ui<RectTransform>("Viewport");
        viewport.sizeDelta = new Vector2(100, 100);
        var list = Ui<FlexibleVerticalLoopLayout>("Content", viewport);
        var prefab = Ui<RectTransform>("Line");
        prefab.sizeDelta = new Vector2(100, 30);
        list._prefab = prefab.gameObject;
        var visible = new List<int>();
        // The update callback sets each item's height: 60 for index 0 and 30 for the rest. The
        // list must stack items by these heights, not by the prefab's 30.
        list.updateCallback = (index, item) => ((RectTransform)item.transform).sizeDelta = new Vector2(100, index == 0 ? 60 : 30);
        list.visibleCallback = visible.Add;

        list.ListContent(10, false);
        Assert.Equal(new[] { 0, 1, 2 }, visible.ToArray());
        // Item 2 starts below item 0 (60) and item 1 (30), so its top is at -90. Items 0 to 2 span
        // 0..120, which is enough to cover the 100-high viewport.
        Assert.Equal(-90f, ((RectTransform)list.transform.GetChild(2)).anchoredPosition.y);
        list.ScrollToBottom();
        // The content height is 60 + 9 × 30 = 330, and scrolling to the bottom must bring the last
        // index, 9, into view.
        Assert.Equal(330f, list.GetComponent<RectTransform>().sizeDelta.y);
        Assert.Contains(9, visible);
    }

    [Fact]
    public void LuaMainDrivesAWindowsButtonAndInputField()
    {
        // Boots with the UI test Lua folder, whose main script is expected to open a window and
        // record clicks and input in Lua globals.
        TestScene.Start(luaDir: Path.Combine(TestScene.DataDir, "UI", "Lua"), bundlesDir: Bundles);
        var script = Driver.Query<ScriptModule>();
        UIWindow window = null;
        Assert.True(TestScene.RunUntil(() => (window = Object.FindObjectOfType<UIWindow>()) != null, 5));
        EngineLoop.RunFrame();
        var login = window.transform.Find("Login").gameObject;
        var click = new PointerEventData(null);
        // Two clicks in a row are sent, but the test expects Lua to count only one of them.
        ExecuteEvents.Execute(login, click, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(login, click, ExecuteEvents.pointerClickHandler);
        Assert.Equal("Login", script.GetValue("clicked"));
        Assert.Equal(1.0, script.GetValue("clicks"));

        var name = window.transform.Find("Name").GetComponent<InputField>();
        ExecuteEvents.Execute(name.gameObject, click, ExecuteEvents.pointerClickHandler);
        // Clicking focuses the input field, then four letters and return are sent as keyboard
        // events. The changed and submitted values in Lua should both read "***".
        foreach (var key in new[] { "a", "b", "c", "d", "return" })
        {
            name.ProcessEvent(UnityEngine.Event.KeyboardEvent(key));
        }
        Assert.Equal("***", script.GetValue("changed"));
        Assert.Equal("***", script.GetValue("submitted"));
    }

    [Fact]
    public void TabClickPressesItAndReleasesTheOthersOfItsGroup()
    {
        EngineLoop.Reset();
        var group = Ui<UITableBtnGroup>("Tabs");
        Sprite normal = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), pressed = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        var tabs = new UITableImageBtn[2];
        for (int i = 0; i < 2; ++i)
        {
            Ui<Image>("Tab" + i, group.transform);
            tabs[i] = group.transform.GetChild(i).gameObject.AddComponent<UITableImageBtn>();
            tabs[i].m_NormalSprite = normal;
            tabs[i].m_PressedSprite = pressed;
        }
        // One frame passes before clicking so the tab group and its buttons have run through the
        // engine.
        EngineLoop.RunFrame();

        ExecuteEvents.Execute(tabs[1].gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        Assert.Same(pressed, tabs[1].GetComponent<Image>().sprite);
        // A click from code must behave like a pointer click: it presses this tab and releases the
        // other tab of the group.
        tabs[0].InvokeClick();
        Assert.Same(pressed, tabs[0].GetComponent<Image>().sprite);
        Assert.Same(normal, tabs[1].GetComponent<Image>().sprite);
    }

    [Fact]
    public void DoubleClickFiresOnlyForTwoClicksWithinTheInterval()
    {
        EngineLoop.Reset();
        var handler = new GameObject("button").AddComponent<UIPointerDoubleClickHandler>();
        int doubles = 0;
        handler.OnDoubleClick = e => doubles++;
        // The click times are 1, 2 and 2.3. The 1 s gap is expected to be too long, and the 0.3 s
        // gap short enough, so exactly one double click fires.
        foreach (var time in new[] { 1f, 2f, 2.3f })
        {
            ExecuteEvents.Execute(handler.gameObject, new PointerEventData(null) { clickTime = time }, ExecuteEvents.pointerClickHandler);
        }
        Assert.Equal(1, doubles);
    }
}
