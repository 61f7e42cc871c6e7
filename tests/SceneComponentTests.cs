/*
 * Checks the scene behaviour components by stepping the engine loop frame by frame. Each test
 * resets the loop, builds GameObjects and sets component fields, mostly while the object is
 * inactive, so the configured values are in place when it is activated. Positions, rotations and
 * active flags are compared against the frame time actually summed. The second class adds an
 * orthographic camera on the scene layer and a matching view test, then checks layer assignment,
 * random placement in view and repeated display with fades. Random picks are checked by waiting
 * for a value to change and then testing its range.
 */
using UnityEngine;
using Xunit;

public class SceneComponentTests
{
    /// <summary>
    /// Sums Time.deltaTime over n frames, so speed checks use the time the components actually saw
    /// rather than an assumed frame rate. For example, five frames of 0.02 give 0.1, and a speed of
    /// (1,2,0) should then leave the object at (0.1,0.2,0).
    /// </summary>
    private static float RunFrames(int n)
    {
        float elapsed = 0;
        for (int i = 0; i < n; ++i)
        {
            EngineLoop.RunFrame();
            elapsed += Time.deltaTime;
        }
        return elapsed;
    }

    [Fact]
    public void MoveRotateAndKeepRotationFollowTheFrameTime()
    {
        EngineLoop.Reset();
        var move = new GameObject("move").AddComponent<GameObjectMove>();
        move.m_Speed = new Vector3(1, 2, 0);
        var rotate = new GameObject("rotate").AddComponent<GameObjectRotate>();
        rotate.m_IsRotate = true;
        rotate.m_RotateSpeed = 10;
        var parent = new GameObject("parent");
        // The parent is turned 30 degrees about z, yet the child's world rotation must equal the 5
        // degrees in m_Rotation. The parent's turn is therefore cancelled, not added.
        parent.transform.rotation = Quaternion.Euler(0, 0, 30);
        var keep = new GameObject("keep").AddComponent<GameObjectKeepRotation>();
        keep.transform.SetParent(parent.transform);
        keep.m_Rotation = new Vector3(0, 0, 5);

        float elapsed = RunFrames(5);
        Assert.Equal(move.m_Speed * elapsed, move.transform.localPosition);
        // Compared to three decimals, since eulerAngles comes back from a quaternion with float
        // error.
        Assert.Equal(10 * elapsed, rotate.transform.localRotation.eulerAngles.z, 3);
        Assert.True(Quaternion.Euler(0, 0, 5) == keep.transform.rotation);
    }

    [Fact]
    public void RandomMoveAndRotationPickWithinTheirRangesAgainWhileLooping()
    {
        EngineLoop.Reset();
        var moving = new GameObject("move");
        moving.SetActive(false);
        var move = moving.AddComponent<GameObjectRandomMove>();
        // Equal min and max fix the random speed at 2 on z, so after three frames the position
        // must be 2 times the summed frame time.
        move.m_SpeedMin = move.m_SpeedMax = new Vector3(0, 0, 2);
        moving.SetActive(true);
        var turn = new GameObject("turn");
        turn.SetActive(false);
        var rotation = turn.AddComponent<GameObjectRandomRotation>();
        rotation.m_RotationMin = new Vector3(0, 0, 10);
        rotation.m_RotationMax = new Vector3(0, 0, 20);
        rotation.m_IsLoop = true;
        // With a loop time of 0.01 the rotation is picked again soon. The test waits until z
        // differs from the first pick and checks that the new value also lies within 10 to 20.
        rotation.m_LoopTime = 0.01f;
        turn.SetActive(true);

        float elapsed = RunFrames(3);
        Assert.Equal(2 * elapsed, move.transform.localPosition.z, 4);
        var first = turn.transform.localRotation.eulerAngles.z;
        Assert.InRange(first, 10, 20);
        Assert.True(TestScene.RunUntil(() => turn.transform.localRotation.eulerAngles.z != first, 2));
        Assert.InRange(turn.transform.localRotation.eulerAngles.z, 10, 20);
    }

    [Fact]
    public void UnActiveHidesItsTargetAfterTheDelay()
    {
        EngineLoop.Reset();
        var target = new GameObject("target");
        var host = new GameObject("host");
        host.SetActive(false);
        var unActive = host.AddComponent<GameObjectUnActive>();
        unActive.m_Target = target;
        unActive.m_DelayTime = 0.05f;
        host.SetActive(true);
        // After one frame the target is still active, because the 0.05 delay is not yet over.
        // RunUntil then waits for it to go inactive.
        EngineLoop.RunFrame();
        Assert.True(target.activeSelf);
        Assert.True(TestScene.RunUntil(() => !target.activeSelf, 2));
    }
}

public class SceneLayerAndPlacementTests
{
    /// <summary>
    /// An orthographic size of 5 at (100,50) sees y from 45 to 55, and x within 5 times the aspect
    /// ratio of 100. InView recomputes this from the screen size: at 1920 by 1080 the half width is
    /// about 8.9, so x runs from about 91.1 to 108.9.
    /// </summary>
    private static Camera SceneCamera()
    {
        var camera = new GameObject("SceneCamera").AddComponent<Camera>();
        camera.cullingMask = 1 << Setting.LYAER_SCENE;
        camera.orthographic = true;
        camera.orthographicSize = 5;
        camera.transform.position = new Vector3(100, 50, -10);
        return camera;
    }

    private static bool InView(Vector3 pos)
    {
        float halfWidth = 5f * Screen.width / Screen.height;
        return pos.x >= 100 - halfWidth && pos.x <= 100 + halfWidth && pos.y >= 45 && pos.y <= 55;
    }

    [Fact]
    public void SetLayerPutsTheObjectAndItsChildrenOnTheMasksLayerAndKeepLayerRestoresItsOwn()
    {
        EngineLoop.Reset();
        var parent = new GameObject("parent");
        parent.SetActive(false);
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        var kept = new GameObject("kept");
        kept.layer = 3;
        kept.AddComponent<KeepLayer>();
        kept.transform.SetParent(parent.transform);
        // The mask 1 << 31 selects layer 31 alone. After one frame the parent and the plain child
        // are on 31, while the child with KeepLayer is back on its own layer 3.
        parent.AddComponent<GameObjectSetLayer>().m_Layer = 1 << 31;
        parent.SetActive(true);
        EngineLoop.RunFrame();
        Assert.Equal(31, parent.layer);
        Assert.Equal(31, child.layer);
        Assert.Equal(3, kept.layer);
    }

    [Fact]
    public void RandomPositionPlacesItsTargetInTheCameraViewOnceOrInALoop()
    {
        EngineLoop.Reset();
        SceneCamera();
        var host = new GameObject("host");
        host.SetActive(false);
        var place = host.AddComponent<RandomPositionInCameraView>();
        place.m_IsLoop = true;
        place.m_LoopTime = 0.01f;
        host.transform.position = new Vector3(0, 0, 3);
        host.SetActive(true);
        // Placement happens on activation itself, with no frame run. It keeps the host's z of 3
        // and picks x and y inside the view.
        var first = host.transform.position;
        Assert.True(InView(first));
        Assert.Equal(3, first.z);
        Assert.True(TestScene.RunUntil(() => host.transform.position != first, 2));
        Assert.True(InView(host.transform.position));
    }

    [Fact]
    public void DisplayWithRandomPositionShowsItsTargetAgainAndAgainWithItsFades()
    {
        EngineLoop.Reset();
        SceneCamera();
        var host = new GameObject("host");
        host.SetActive(false);
        var target = new GameObject("target");
        target.SetActive(false);
        // The particle system under the target lets the test check that display plays it and adds
        // a ParticleFadeoutByCount to the particle object, next to a TweenAlphaGroup on the
        // target.
        var particles = new GameObject("particles").AddComponent<ParticleSystem>();
        particles.transform.SetParent(target.transform);
        var display = host.AddComponent<DisplayWithRandomPosition>();
        display.m_Target = target;
        display.m_IsLoop = true;
        display.m_RandomTimeInterval = 0.3f;
        display.m_DisplayDuration = 0.2f;
        display.m_AppearAlphaTime = 0.05f;
        display.m_DisappearAlphaTime = 0.05f;
        host.SetActive(true);

        // All of these hold right after activation: the target is shown at a point in view, with
        // its particles playing.
        Assert.True(target.activeSelf);
        Assert.True(InView(target.transform.position));
        Assert.True(particles.isPlaying);
        Assert.NotNull(target.GetComponent<TweenAlphaGroup>());
        var fade = particles.GetComponent<ParticleFadeoutByCount>();
        Assert.NotNull(fade);
        var first = target.transform.position;
        // The bound of 0.29 leaves a little slack below the 0.3 interval for float time. The 0.3
        // covers the 0.2 display plus the 0.05 fades.
        float shown = Time.time;
        Assert.True(TestScene.RunUntil(() => target.transform.position != first, 2));
        Assert.True(InView(target.transform.position));
        // The next cycle starts after the whole interval, the fade-out included.
        Assert.True(Time.time - shown >= 0.29f);
    }
}
