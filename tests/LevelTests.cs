/*
 * Drives Level through typed lines and checks the hero, camera target, platforms, switch and title
 * by their positions, speeds and printed lines. Each test's constructor sends Console output to a
 * StringWriter, and Play returns everything captured so far, so assertions can search or count
 * every line printed since. The Level field is built before the redirect, so prints from its Start
 * are not captured, but levels rebuilt later print into the same writer.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Each test plays a fresh level from typed controls. The stand-in's state is static, so all tests
// stay in this class, which xunit runs one test at a time.
public class LevelTests {

    Level level = new Level ();
    StringWriter output = new StringWriter ();

    public LevelTests () {
        Console.SetOut (output);
    }

    /// <summary>
    /// Level.Play's status answers are dropped; only the lines printed by the components collect in
    /// the output.
    /// </summary>
    string Play (params string[] lines) {
        foreach (var line in lines) {
            level.Play (line);
        }
        return output.ToString ();
    }

    /// <summary>
    /// Splitting leaves one more piece than there are matches: "a X b X" splits into three pieces,
    /// giving 2.
    /// </summary>
    int Count (string printed) => output.ToString ().Split (printed).Length - 1;

    Vector3 Hero => level.hero.transform.position;

    Vector3 Velocity => level.hero.GetComponent<Rigidbody> ().velocity;

    /// <summary>
    /// For a turn about the vertical, turning (0, 0, 1) gives the sine of the angle from +z: 0 when
    /// facing ahead, 1 when facing +x.
    /// </summary>
    float Facing => (level.hero.transform.rotation * new Vector3 (0, 0, 1)).x;

    [Fact]
    public void WalkPushesTheHeroTurnsItAndFrictionSlowsIt () {
        // The controls reach the hero a frame late: this is one step of push to the right.
        Play ("1 0 0 2");
        Assert.InRange (Facing, 0.1f, 0.9f);
        Play ("1 0 0 48");
        // 40 a second's push, of which friction keeps 75% a step: 0.8 / (1 - 0.75).
        Assert.Equal (3.2f, Velocity.x, 4);
        Assert.True (Facing > 0.999f);
        Assert.NotEqual (0.4f, level.hero.upperBody.localPosition.y);
        // The last push still lands a frame late, hence the two idle frames first. After them,
        // each idle step should keep 75% of the speed, as 3.2 becomes 2.4.
        Play ("0 0 0 2");
        float speed = Velocity.x;
        Play ("0 0 0 1");
        Assert.Equal (speed * 0.75f, Velocity.x, 4);
        Play ("0 0 0 60");
        // After 60 idle frames, the upper body is back at the 0.4 it was built with.
        Assert.Equal (0.4f, level.hero.upperBody.localPosition.y);
    }

    /// <summary>
    /// Rebuilds the level for each press, then follows 150 idle frames, three seconds, to find the
    /// hero's highest y.
    /// </summary>
    float Peak (string press) {
        level = new Level ();
        Play (press);
        float peak = 0;
        for (int frame = 0; frame < 150; frame++) {
            Play ("0 0 0 1");
            peak = Math.Max (peak, Hero.y);
        }
        return peak;
    }

    [Fact]
    public void JumpGoesHigherHeldThanTappedForAtMostTheJumpTime () {
        // A two-frame tap must rise at least 0.6 yet peak at least 1 below an eight-frame hold;
        // holds of 14 and 40 frames must peak alike.
        Assert.InRange (Peak ("0 0 1 2"), 0.6f, Peak ("0 0 1 8") - 1);
        Assert.Equal (Peak ("0 0 1 14"), Peak ("0 0 1 40"), 3);
        Assert.Contains ("Hero: plays jump", output.ToString ());
    }

    [Fact]
    public void JumpHeldDownDoesNotJumpAgainOnLanding () {
        // Four seconds with jump held down should give one jump sound and end with the hero on the
        // ground.
        Play ("0 0 1 200");
        Assert.Equal (1, Count ("Hero: plays jump"));
        Assert.True (level.hero.grounded);
    }

    [Fact]
    public void AirControlPushesAtHalfTheFloorSpeedUpToTheCap () {
        // Twelve frames into a held jump come two frames of pushing right: one step at 20 a second
        // gives 0.4, half the floor's 40.
        Play ("0 0 1 12", "1 0 1 2");
        Assert.Equal (20 * 0.02f, Velocity.x, 4);
        Assert.Equal (0.25f, level.hero.upperBody.localPosition.y);
        // The cap holds the speed to 3 before the physics step adds this step's push.
        Play ("1 0 1 20");
        Assert.False (level.hero.onAnyFloor);
        Assert.Equal (3 + 20 * 0.02f, Velocity.x, 4);
    }

    [Fact]
    public void LandingPlaysItsSoundOnce () {
        Play ("0 0 1 3", "0 0 0 60");
        Assert.Equal (1, Count ("Hero: plays landing"));
    }

    [Fact]
    public void CameraTargetLagsAndEasesIn () {
        Func<float> gap = () => Hero.x - level.camTarget.transform.position.x;
        Play ("1 0 0 30", "0 0 0 60");
        float before = gap ();
        Play ("0 0 0 1");
        // Each frame closes 1.5 × 0.02 = 3% of the gap, so a gap of 1 becomes 0.97.
        Assert.Equal (before * (1 - 1.5f * 0.02f), gap (), 4);
    }

    [Fact]
    public void MovingPlatformCarriesAHeroThatLandsOnItUntilItWalksOff () {
        Func<float> offset = () => Hero.x - level.movingPlatform.position.x;
        // Walks toward the platform at z 5, jumps while still walking, then stands on it.
        Play ("0 1 0 70", "0 1 1 3", "0 1 0 15", "0 0 0 30");
        Assert.True (level.hero.onMovingPlatform);
        float before = offset ();
        Play ("0 0 0 30");
        // The hero's offset from the swinging platform holds, so the platform carries it.
        Assert.Equal (before, offset (), 3);

        // Walks back off, after which the hero's x must stay put while the platform keeps moving.
        Play ("0 -1 0 40", "0 0 0 10");
        float x = Hero.x;
        Play ("0 0 0 30");
        Assert.Equal (x, Hero.x, 3);
    }

    [Fact]
    public void MovingPlatformDoesNotTakeAHeroThatRunsIntoItsSide () {
        Play ("0 1 0 160");
        // Without a jump, the hero stops at the platform's near face. That face is at 5 minus half
        // the depth of 2, which is 4, and the hero's centre sits half of its own 0.5 short of it,
        // at 3.75. Its x stays 0, so the side contact does not carry it.
        Assert.Equal (3.75f, Hero.z, 2);
        Assert.Equal (0, Hero.x, 3);
    }

    [Fact]
    public void SliderPlatformSinksWithTheHeroAndRaisesTheGate () {
        var slider = level.slider.transform;
        // Walks right to the slider at x 5, jumps on, then waits up to 100 frames for it to start
        // falling.
        Play ("1 0 0 70", "1 0 1 3", "1 0 0 10");
        for (int frame = 0; frame < 100 && !level.slider.falling; frame++) {
            Play ("0 0 0 1");
        }
        float sliderY = slider.localPosition.y;
        float heroY = Hero.y;
        // The first falling frame prints no Gate line yet, and it lowers both the slider and the
        // hero by 0.1.
        Assert.DoesNotContain ("Gate", Play ("0 0 0 1"));
        Assert.Equal (sliderY - 0.1f, slider.localPosition.y, 4);
        Assert.Equal (heroY - 0.1f, Hero.y, 2);

        // Thirty frames later, the slider is at or below its bottom, and its sound, the gate and
        // both sand emitters have each started once.
        Play ("0 0 0 30");
        Assert.True (slider.localPosition.y <= level.slider.bottomYPos);
        Assert.Equal (1, Count ("Slider: plays sinking"));
        Assert.Equal (1, Count ("Gate: Raise"));
        Assert.True (Array.TrueForAll (level.slider.sandParticles, sand => sand.isPlaying));
    }

    [Theory]
    [InlineData (true)]
    [InlineData (false)]
    public void SwitchEndsTheLevelOnItsFirstEntryOnly (bool withTimeText) {
        if (!withTimeText) {
            level.button.time = null;
        }
        // Eighty frames of walking left reach the switch at x -5, and the switch's lines must be
        // the last ones printed, in this order.
        string printed = Play ("-1 0 0 80");
        Assert.Equal (withTimeText, printed.Contains ("Time: YOUR TIME WAS 1.42 SECONDS. GOOD JOB!"));
        Assert.EndsWith ("Switch: plays click\nRaise: plays raise\nBridge: Raise\nStairs: Raise\nSwitchSand1: plays\nSwitchSand2: plays\n", printed);
        Assert.Equal (-0.2f, level.button.transform.localPosition.y);
        Assert.True (level.button.pressed);
        // Out of the switch and in again.
        Assert.Equal (printed, Play ("1 0 0 60", "-1 0 0 80"));
    }

    [Fact]
    public void TitleFadesAfterFifteenSecondsOrOnceTheSwitchIsPressedAndStaysOff () {
        var canvasGroup = level.title.GetComponent<CanvasGroup> ();
        // 745 frames make 14.9 s, with the title still fully shown. Twenty more frames, at 15.3 s,
        // fall mid-fade. Fifty more after that, the title is off, and pressing the switch
        // afterwards does not bring it back.
        Play ("0 0 0 745");
        Assert.Equal (1, canvasGroup.alpha);
        Play ("0 0 0 20");
        Assert.InRange (canvasGroup.alpha, 0.6f, 0.8f);
        Play ("0 0 0 50");
        Assert.False (level.title.gameObject.activeSelf);
        Play ("-1 0 0 80", "0 0 0 100");
        Assert.False (level.title.gameObject.activeSelf);

        // In a fresh level whose switch is pressed about 1.4 s in, the title goes off long before
        // 15 s.
        level = new Level ();
        Play ("-1 0 0 80", "0 0 0 60");
        Assert.False (level.title.gameObject.activeSelf);
    }
}
