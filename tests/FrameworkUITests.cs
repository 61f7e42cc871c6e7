/*
 * The UI tests check ResourceMapping, which on activation loads the asset named by its path into
 * the sibling component and releases it when destroyed. They also check Waiting, a
 * reference-counted overlay with a delayed root, and WindowAnimationBehaviour's callbacks.
 */
using System.IO;
using Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FrameworkUITests
{
    private static T Mapped<T>(ResourceMapping.Type type, string path) where T : Component
    {
        var go = new GameObject(path);
        // The object is kept inactive while both components are added, so Awake runs only on
        // SetActive(true), once ResourceMapping has its type and path. The path also serves as the
        // object's name.
        go.SetActive(false);
        var target = go.AddComponent<T>();
        go.AddComponent<ResourceMapping>().Set(type, path, true);
        go.SetActive(true);
        return target;
    }

    [Fact]
    public void ResourceMappingAssignsBundleAssetsOnAwakeAndReleasesThemOnDestroy()
    {
        TestScene.Start(bundlesDir: Path.Combine(TestScene.DataDir, "Framework", "Bundles"));
        var image = Mapped<Image>(ResourceMapping.Type.Image, "atlas/icons:star");
        // The part after the bundle holds the pressed, highlighted and disabled sprites separated
        // by colons; the empty middle field leaves highlighted null.
        var button = Mapped<Button>(ResourceMapping.Type.Button, "atlas/icons:heart::star");
        var text = Mapped<Text>(ResourceMapping.Type.Font, "font/main");
        var raw = Mapped<RawImage>(ResourceMapping.Type.Texture, "texture/loginbg");
        var module = Driver.Query<ResourceModule>();
        Assert.True(TestScene.RunUntil(() => raw.texture != null && text.font != null && image.sprite != null));

        Assert.Equal("star", image.sprite.name);
        Assert.Same(image.sprite.texture, image.material.mainTexture);
        Assert.Equal("heart", button.spriteState.pressedSprite.name);
        Assert.Null(button.spriteState.highlightedSprite);
        Assert.Equal("star", button.spriteState.disabledSprite.name);
        Assert.Equal("main", text.font.name);
        Assert.Equal(4, raw.texture.width);
        // The image and the button both hold the icons atlas, so it shows two references.
        Assert.Contains("atlas/icons[DONE:True][REF:2]", module.ToString());

        Object.Destroy(image.gameObject);
        Object.Destroy(button.gameObject);
        // Destroy is deferred, so frames are run before the released atlas is expected to vanish
        // from the module's listing.
        EngineLoop.RunFrames(3);
        Assert.DoesNotContain("atlas/icons", module.ToString());
    }

    [Fact]
    public void WaitingShowsItsRootAfterTheDelayAndHidesAfterTheLastHide()
    {
        // Clears the engine loop so the new Waiting is its only object; running one frame then
        // sets Instance and hides the root.
        EngineLoop.Reset();
        var go = new GameObject("Waiting");
        new GameObject("Root").transform.SetParent(go.transform);
        new GameObject("Background").transform.SetParent(go.transform);
        var waiting = go.AddComponent<Waiting>();
        EngineLoop.RunFrame();
        var root = go.transform.Find("Root").gameObject;
        var background = go.transform.Find("Background").gameObject;
        Assert.Same(waiting, Waiting.Instance);
        Assert.False(root.activeSelf);

        // Two Shows raise the count to 2. The background appears at once, but the root appears
        // only after the 0.05 s delay.
        waiting.Show(0.05f);
        waiting.Show(0.05f);
        Assert.True(background.activeSelf);
        Assert.False(root.activeSelf);
        Assert.True(TestScene.RunUntil(() => root.activeSelf, 2));
        // The first Hide only lowers the count to 1, so the background stays; the second brings it
        // to zero.
        waiting.Hide();
        Assert.True(background.activeSelf);
        waiting.Hide();
        Assert.False(background.activeSelf);
        Assert.True(TestScene.RunUntil(() => !root.activeSelf, 2));
        // A Hide after the timeout reset the count: the next Show still shows.
        waiting.Show(0);
        waiting.ResetRefCount();
        waiting.Hide();
        waiting.Show(0);
        Assert.True(background.activeSelf);

        int called = 0;
        // In this setup, OnOpen and OnClose each call their callback at once, so both have run
        // before the assert.
        var animation = go.AddComponent<WindowAnimationBehaviour>();
        animation.OnOpen(() => called++);
        animation.OnClose(() => called++);
        Assert.Equal(2, called);
    }
}
