/*
 * Tests for the small effect, animation and helper components. Most tests build a scene through
 * Build, advance the shared Host clock by seconds or frames, then check object state at moments
 * picked just before and just after each expected timer. EngineTest resets Host in its
 * constructor, so every timing counts from the Build call of its own test. Several checks bracket
 * a threshold, for example 0.4 s and 0.6 s around a 0.5 s wait, so a timer that fires early or
 * late fails the test. The explosion-force and vector-helper tests call their methods directly and
 * run no frame.
 */
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Setup and teardown come from EngineTest, so a script that logs an exception during any frame
/// fails the test on Dispose.
/// </summary>
public class EffectsTests : EngineTest
{
    [Fact]
    public void ActionsRunEachAfterItsWait()
    {
        // These are declared outside the Build lambda so the assertions can reach the objects that
        // the scene builder creates.
        ActionAfterTime actions = null;
        // The prefab exists before the scene opens, and only its spawned copy, named drop(Clone),
        // is looked up in the scene later.
        GameObject other = null, drop = Host.Prefab("drop");
        Build(() =>
        {
            // other starts inactive (third argument false), so its activation by ActivateOther can
            // be seen.
            other = Scenes.Obj("other", null, false);
            actions = Scenes.Obj("actions").AddComponent<ActionAfterTime>();
            actions.activateOther = new ActivateOther { enabled = true, waitTimeBefore = 0.5f, other = other };
            actions.playAudio = new PlayAudioSource { enabled = true, waitTimeBefore = 0.5f, audio = actions.gameObject.AddComponent<AudioSource>() };
            actions.playAudio.audio.clip = Resources.Load<AudioClip>("Audio/cat");
            // The drop waits 0.7 s, longer than the 0.5 s of the first two actions, so it is
            // checked at a later step of the timeline.
            actions.leanSpawnDropObject = new LeanSpawnDropObject { enabled = true, waitTimeBefore = 0.7f, objectsToDrop = new[] { drop }, putAt = Scenes.Obj("at").transform };
            // The expected spawn point (4, 2) checked later comes from this position of putAt.
            Find("at").transform.position = new Vector3(4, 2);
            actions.loadSceneAsync = new LoadSceneAsync { enabled = true, waitTimeBefore = 1, sceneName = "StartScenes", progressText = Scenes.Add<Text>("progress") };
        });
        // Timeline from Build: 0.4 s is before the 0.5 s waits, 0.6 s is after them, 0.8 s is
        // after the 0.7 s drop, and 1.3 s is after the 1 s scene load.
        Host.Seconds(0.4f);
        Assert.False(other.activeSelf);
        Host.Seconds(0.2f);
        Assert.True(other.activeSelf);
        Assert.True(actions.playAudio.audio.isPlaying);
        Host.Seconds(0.2f);
        Assert.Equal(new Vector3(4, 2), Find("drop(Clone)").transform.position);
        // The Text reference is captured before the scene switch, so the later assertion reads
        // this same object.
        Text progress = actions.loadSceneAsync.progressText;
        Host.Seconds(0.5f);
        Assert.Equal("StartScenes", Scene);
        // 90% matches the 0.9 that Unity's AsyncOperation.progress reports when loading ends,
        // before activation.
        Assert.Equal("90%", progress.text);

        // A second Build opens a fresh Test scene. LeanDespawnSelf is given no waitTimeBefore, so
        // self is expected to be gone after one frame.
        Build(() => Scenes.Obj("actions").AddComponent<ActionAfterTime>().leanDespawnSelf = new LeanDespawnSelf { enabled = true, self = Scenes.Obj("self") });
        Host.Frames(1);
        // GameObject.Find returns null once self is removed, which Assert.False accepts.
        Assert.False(Find("self"));
    }

    [Fact]
    public void ComboMultiplierGrowsAndFallsBackAfterTheTimeOut()
    {
        // Two combos are added 0.5 s apart. The checks fall 0.9 s and 1.1 s after the second one,
        // so they bracket a time-out of about one second counted from the latest combo. At 1.4 s
        // after the first combo the multiplier is still 2, which shows the second combo restarted
        // the wait.
        Build(() => Scenes.Obj("combo").AddComponent<ComboManager>());
        // The static comboManager is read only after Build, once the component exists.
        ComboManager combo = ComboManager.comboManager;
        combo.addCombo();
        Host.Seconds(0.5f);
        combo.addCombo();
        Host.Seconds(0.9f);
        Assert.Equal(2, combo.GetMultiplier());
        Host.Seconds(0.2f);
        Assert.Equal(0, combo.GetMultiplier());
    }

    [Fact]
    public void ExplosionStepsThroughItsSheetThenIsGone()
    {
        // The MeshRenderer supplies the Renderer whose material offset the explosion steps
        // through.
        Build(() => Scenes.Obj("explosion").AddComponent<MeshRenderer>().gameObject.AddComponent<Explosion>().rotate = true);
        var explosion = One<Explosion>();
        Material sheet = explosion.GetComponent<Renderer>().material;
        var frames = new System.Collections.Generic.List<Vector2>();
        // The loop ends early once explosion compares false, as Unity objects do after
        // destruction, and 50 frames is only an upper bound.
        for (int i = 0; i < 50 && explosion; i++)
        {
            Host.Frames(1);
            // Only distinct offsets are recorded, so a cell held for several frames counts once.
            if (!frames.Contains(sheet.mainTextureOffset))
                frames.Add(sheet.mainTextureOffset);
        }
        Assert.False(explosion);
        // 16 offsets in quarter steps describe a 4 by 4 sheet. frames[1] is one column right at
        // (0.25, 0), frames[4] starts the second row at (0, 0.25), and frames[15] is the last cell
        // at (0.75, 0.75).
        Assert.Equal(16, frames.Count);
        Assert.Equal(new Vector2(0.25f, 0), frames[1]);
        Assert.Equal(new Vector2(0, 0.25f), frames[4]);
        Assert.Equal(new Vector2(0.75f, 0.75f), frames[15]);
    }

    [Fact]
    public void ImagesBlinkAtTheirRate()
    {
        Build(() => Scenes.Add<Image>("blink").gameObject.AddComponent<BlinkImages>());
        Image image = One<Image>();
        // The image starts hidden, shows at 0.5 s and hides again at 1 s, so a toggle is expected
        // every half second.
        Assert.False(image.enabled);
        Host.Seconds(0.5f);
        Assert.True(image.enabled);
        Host.Seconds(0.5f);
        Assert.False(image.enabled);
    }

    [Fact]
    public void CanvasGroupFadesOutOverASecond()
    {
        Build(() => Scenes.Obj("fade").AddComponent<CanvasGroupFadeOvertime>());
        // GetComponent finds a CanvasGroup even though the builder added only the fade component.
        var group = One<CanvasGroupFadeOvertime>().GetComponent<CanvasGroup>();
        Host.Seconds(0.5f);
        // Halfway through a one-second fade the alpha should be near 0.5. The range allows for
        // frame steps.
        Assert.InRange(group.alpha, 0.45f, 0.55f);
        Host.Seconds(0.6f);
        // At 1.1 s the fade is over, and alpha is within 0.01 of zero.
        Assert.True(group.alpha <= 0.01f);
    }

    [Fact]
    public void CollectableBouncesWithinFifteenPercent()
    {
        // With a base scale of 2, fifteen percent is 0.3 either way, so the expected extremes are
        // 1.7 and 2.3.
        Build(() => Scenes.Obj("coin").AddComponent<CollectableBounce>().transform.localScale = new Vector3(2, 2, 1));
        Transform coin = One<CollectableBounce>().transform;
        float smallest = 9, largest = 0;
        for (int i = 0; i < 150; i++)
        {
            Host.Frames(1);
            smallest = System.Math.Min(smallest, coin.localScale.x);
            largest = System.Math.Max(largest, coin.localScale.x);
        }
        // Precision 2 compares to two decimal places.
        Assert.Equal(1.7f, smallest, 2);
        Assert.Equal(2.3f, largest, 2);
    }

    [Fact]
    public void TimedAnimationPlaysAfterItsDelayAndPause()
    {
        Build(() =>
        {
            var timed = Scenes.Obj("timed").AddComponent<TimedAnimations>();
            // Equal minimum and maximum pauses leave no random spread, and with randomizing off
            // the test expects the clip PlayOnce.
            timed.RandomizeAnimation = false;
            timed.StartDelay = 1;
            timed.MinPauseTime = timed.MaxPauseTime = 0.5f;
            timed.gameObject.AddComponent<Animator>();
        });
        var animator = One<Animator>();
        // The first play is expected between 2.4 s and 2.6 s after Build.
        Host.Seconds(2.4f);
        Assert.Null(animator.playing);
        Host.Seconds(0.2f);
        Assert.Equal("PlayOnce", animator.playing);
    }

    [Fact]
    public void UiGetsExcitedWhenEnabled()
    {
        UiExciteable button = null;
        // The button starts inactive, so enabling it later is what fires the excite trigger.
        Build(() => button = Scenes.Obj("button", null, false).AddComponent<UiExciteable>());
        var animator = button.GetComponent<Animator>();
        Assert.Empty(animator.triggers);
        button.gameObject.SetActive(true);
        Assert.Contains("excite", animator.triggers);
        // unExcite is called directly and should add the unexcite trigger.
        button.unExcite();
        Assert.Contains("unexcite", animator.triggers);
    }

    [Fact]
    public void MoveInDirectionMovesAtItsSpeedInItsOwnAxes()
    {
        Build(() =>
        {
            var mover = Scenes.Obj("mover").AddComponent<MoveInDirection>();
            mover.speed = 2;
            // Rotating 90 degrees about z turns the local x axis to world up, so speed 2 for 1 s
            // should end near (0, 2).
            mover.transform.rotation = Quaternion.Euler(0, 0, 90);
        });
        Host.Seconds(1);
        Vector3 at = One<MoveInDirection>().transform.position;
        // at.ToString() is the failure message, showing where the mover ended.
        Assert.True((at - new Vector3(0, 2)).magnitude < 0.05f, at.ToString());
    }

    [Fact]
    public void EnablingLoadScreenLoadsItsBuildIndexAndOrientationIsSet()
    {
        GameObject loader = null;
        Build(() =>
        {
            // The loader starts inactive so that LoadScreenEnabled acts only when the test
            // activates it.
            loader = Scenes.Obj("loader", null, false);
            loader.AddComponent<LoadScreenEnabled>();
            Scenes.Obj("orientation").AddComponent<SetOritentation>().setOritentation = true;
        });
        // The orientation is checked straight after Build, because the first frame has already
        // run.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        loader.SetActive(true);
        Host.Frames(1);
        // One frame after activation, the loader's build index is expected to have opened
        // Comprehension.
        Assert.Equal("Comprehension", Scene);
    }

    [Fact]
    public void ExplosionForceFallsOffWithDistanceAndLiftsByTheModifier()
    {
        // This test runs outside any Build and uses no frame: AddExplosionForce changes velocity
        // at once.
        var body = Scenes.Obj("body").AddComponent<Rigidbody2D>();
        body.transform.position = new Vector3(1, 0);
        body.AddExplosionForce(100, Vector3.zero, 4);
        // At distance 1 within radius 4, force 100 is expected to give 1.5 along x.
        Assert.Equal(new Vector2(1.5f, 0), body.velocity);
        body.velocity = Vector2.zero;
        // Velocity is cleared first so the second call is measured alone. An upwards modifier of 1
        // adds an equal 1.5 in y.
        body.AddExplosionForce(100, Vector3.zero, 4, 1);
        Assert.Equal(new Vector2(1.5f, 1.5f), body.velocity);
    }

    [Fact]
    public void VectorHelpersPointFromTheCentreToThePointer()
    {
        // A camera tagged MainCamera is present for the helpers that read the pointer.
        Scenes.Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        // (960, 1000) lies straight above the point (960, 540) treated as the screen centre, so
        // the direction from the centre is Vector2.up.
        Input.mousePosition = new Vector3(960, 1000);
        Assert.Equal(Vector2.up, Vector2Helpers.pointOnCircle(Vector2.zero, Vector2.zero, 1));
        // (3, 4) has length 5, so normalised from the origin it is (0.6, 0.8). Two equal points
        // give zero.
        Assert.Equal(new Vector2(0.6f, 0.8f), Vector2Helpers.CalculateResultVector(new Vector2(3, 4), Vector2.zero));
        Assert.Equal(Vector2.zero, Vector2Helpers.CalculateResultVector(Vector2.up, Vector2.up));
        Assert.Equal(5, Vector2Helpers.returnVectorMagnitude(Vector2.zero, new Vector2(3, 4)));
    }

    [Fact]
    public void EmptyGraphicDrawsNothing()
    {
        Build(() => Scenes.Add<EmptyGraphic>("touchArea"));
        // After the first frame, vertexHelper is expected to hold no vertices.
        Assert.Equal(0, One<EmptyGraphic>().vertexHelper.currentVertCount);
    }
}
