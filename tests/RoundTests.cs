/*
 * Play-mode tests that load the DroneRush scene and drive it with scripted input steps passed to
 * Run (axis values, key holds and presses, clicks, menu items, frame counts), then assert on the
 * player, HUD panels, timer, pause state, missiles, rockets and shader globals. Each test starts
 * with a fresh Load, so no state carries between tests. The frame arithmetic in the assertions
 * assumes each frame advances time by 0.02 seconds.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class RoundTests : Play
{
    [Fact]
    public void RoundStartsSinglePlayerWithThePlayerDroppedOnASpawnPointAndOnlyTheHud()
    {
        // The player is expected to spawn on a spawn point's x and z, about 150 units up, then
        // settle at y = 1 and be grounded after 140 frames of falling.
        Load("DroneRush");
        var player = Scenes.Player.transform;
        Assert.True(Find<GameVars>("ServerGameHandler").IsSinglePlayer());
        Assert.Contains(GameObject.FindGameObjectsWithTag("SpawnPoint"),
            spawn => spawn.transform.position.x == player.position.x && spawn.transform.position.z == player.position.z);
        Assert.InRange(player.position.y, 149.9f, 150);
        Assert.True(Shown("Default"));
        Assert.False(Shown("Dead") || Shown("Start") || Shown("PauseMenu") || Shown("Settings"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Run("frames 140");
        Assert.Equal(1, player.position.y, 3);
        Assert.True(Scenes.Player.GetComponent<CharacterController>().isGrounded);
    }

    [Fact]
    public void PlayerWalksSprintsCrouchesAndJumps()
    {
        Load("DroneRush");
        // Attacks are switched off so that no drones interfere with the measured movement.
        Find<AttackHandler>("Attacks").modeEnabled = false;
        Run("frames 140");
        var player = Scenes.Player.transform;
        var movement = Scenes.Player.GetComponent<PlayerMovement>();
        var start = player.position;
        Run("axis Vertical 1", "frames 10");
        // Ten frames at a walking speed of 12 and 0.02 s per frame move the player 10 × 12 × 0.02
        // = 2.4 units forward.
        AssertClose(start + Vector3.forward * 10 * 12 * 0.02f, player.position);
        Run("axis Vertical 0", "hold LeftShift", "frames 1");
        // Sprinting ramps up gradually: one frame gives 12 × 1.06 = 12.72. After 30 more frames
        // the speed should sit exactly at 30.
        Assert.Equal(12 * 1.06f, movement.speed, 3);
        Run("frames 30");
        Assert.Equal(30, movement.speed);
        // Pressing RightControl while sprinting is expected to push the speed into the 50 to 70
        // band. Releasing sprint and holding RightAlt drops it to 6.
        Run("press RightControl", "frames 30");
        Assert.InRange(movement.speed, 50, 70);
        Run("release LeftShift", "hold RightAlt", "frames 3");
        Assert.Equal(6, movement.speed);
        Run("release RightAlt", "frames 1", "press Space", "frames 24");
        Assert.InRange(player.position.y - 1, 4.5f, 5);
        // A first jump peaks 4.5 to 5 units above the ground. After pressing R, a jump is expected
        // to reach roughly twice that height.
        Run("frames 60", "press R", "frames 1", "press Space", "frames 34");
        Assert.InRange(player.position.y - 1, 9.5f, 10);
    }

    [Fact]
    public void PTogglesTheTimeScale()
    {
        Load("DroneRush");
        Run("press P", "frames 1");
        Assert.Equal(0, Time.timeScale);
        Run("press P", "frames 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MouseYawsTheBodyAndPitchesTheCameraUpToNinetyDegrees_NotWhilePaused()
    {
        Load("DroneRush");
        var body = Scenes.Player.transform;
        // Nine frames at axis 5 yaw the body 90°, so at the default sensitivity of 100 each frame
        // turns 10°. With sensitivity 50 and axis 1, the later settings test expects exactly 1°.
        Run("axis Mouse X 5", "frames 9");
        AssertClose(new Vector3(1, 0, 0), body.forward);
        // Ten frames at axis 5 would pitch 100°, so the camera landing exactly on straight up
        // shows the pitch is clamped at 90°.
        Run("axis Mouse X 0", "axis Mouse Y 5", "frames 10");
        AssertClose(Vector3.up, body.Find("Main Camera").forward);
        // Once Escape has paused the game, further Mouse X input must leave the facing unchanged.
        Run("axis Mouse Y 0", "press Escape", "frames 2", "axis Mouse X 5", "frames 5");
        AssertClose(new Vector3(1, 0, 0), body.forward);
    }

    [Fact]
    public void TimerShowsTheMinutesAndSecondsSurvived()
    {
        Load("DroneRush");
        Find<AttackHandler>("Attacks").modeEnabled = false;
        // 3060 frames × 0.02 s = 61.2 s, which is shown as minutes:seconds with unpadded seconds,
        // giving 1:1.
        Run("frames 3060");
        Assert.Equal("Time Survived - 1:1", Find<TextMeshProUGUI>("Timer").text);
    }

    [Fact]
    public void EscapeStopsEverythingBehindThePauseMenu_ResumeUndoesIt()
    {
        Load("DroneRush");
        Run("frames 140");
        var player = Scenes.Player.transform;
        // A drone is placed near the player so the test can check that drone movement also freezes
        // during the pause.
        var drone = Drone(player.position + new Vector3(15, -1, 0));
        var timer = Find<TimerDisplay>("Timer");
        Run("press Escape", "frames 2");
        Assert.True(Shown("PauseMenu"));
        Assert.False(Shown("Default"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        // These values are captured while paused. After 20 frames of movement and mouse input, all
        // of them must still be identical.
        var (time, at, facing, dronePosition) = (timer.time, player.position, player.forward, drone.transform.position);
        Run("axis Vertical 1", "axis Mouse X 5", "frames 20", "axis Vertical 0", "axis Mouse X 0");
        Assert.Equal(time, timer.time);
        AssertClose(at, player.position);
        AssertClose(facing, player.forward);
        AssertClose(dronePosition, drone.transform.position);
        Run("click Resume", "frames 1");
        Assert.True(Shown("Default"));
        Assert.False(Shown("PauseMenu"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(timer.time > time);
    }

    [Fact]
    public void WhilePausedNoDroneComesAndTheTimerStands_AfterGameOverEscapeIsIgnored()
    {
        Load("DroneRush");
        var timer = Find<TimerDisplay>("Timer");
        Run("frames 240", "press Escape", "frames 2");
        var paused = timer.time;
        // A drone requested from the menu while paused must not appear until play resumes.
        Run("frames 100", "menu Create a Drone");
        Assert.Empty(Drones);
        Assert.Equal(paused, timer.time);
        Run("click Resume", "frames 1");
        Assert.Equal(2, Drones.Length);
        // A single frame after Resume advances the timer by exactly one 0.02 s step, which shows
        // the timer did not count the paused frames.
        Assert.Equal(paused + 0.02f, timer.time, 4);
        // Once GameEnded has run, Escape must no longer raise OnPauseStateChange. The temporary
        // handler counts any such events and is removed before the assertion.
        Find<CustomEventSystem>("ServerGameHandler").GameEnded();
        var pauses = 0;
        CustomEventSystem.PauseStateChanged count = (sender, state) => pauses++;
        CustomEventSystem.OnPauseStateChange += count;
        Run("press Escape", "frames 2");
        CustomEventSystem.OnPauseStateChange -= count;
        Assert.Equal(0, pauses);
    }

    [Fact]
    public void MenuAndLoadButtonsLoadTheirSceneFresh()
    {
        Load("DroneRush");
        Run("frames 140");
        var oldPlayer = Scenes.Player;
        Run("click Load DroneRush", "frames 2");
        Assert.Equal("DroneRush", SceneManager.GetActiveScene().name);
        // The old player compares as false because Unity treats destroyed objects as null, which
        // proves the scene was reloaded fresh.
        Assert.False(oldPlayer);
        Assert.InRange(Scenes.Player.transform.position.y, 149.9f, 150);
        Run("click Menu", "frames 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Scenes.Menu);
    }

    [Fact]
    public void SettingsShowTheSensitivityChangeItAndGoBackToThePauseMenu()
    {
        Load("DroneRush");
        var body = Scenes.Player.transform;
        var cam = body.GetComponentInChildren<PlayerCam>();
        Run("press Escape", "frames 2", "click Settings");
        Assert.False(Shown("PauseMenu"));
        Assert.True(Shown("Settings"));
        // The sensitivity slider starts at 100. GetSetting reads it back by the key "Sens" and
        // throws NotImplementedException for an unknown key.
        Assert.Equal(100, Scenes.Canvas.transform.Find("Settings").GetComponent<Slider>().value);
        Run("click Sensitivity 50");
        Assert.Equal(50, cam.GetSetting("Sens"));
        Assert.Throws<System.NotImplementedException>(() => cam.GetSetting("speed"));
        Run("click CloseSettings");
        Assert.False(Shown("Settings"));
        Assert.True(Shown("PauseMenu"));
        Run("click Resume", "axis Mouse X 1", "frames 1");
        AssertClose(Quaternion.Euler(0, 1, 0) * Vector3.forward, body.forward);
    }

    [Fact]
    public void MissileFliesFromTheRocketPoint_DestroysTheTargetItHits_AndTurnsHome()
    {
        Load("DroneRush");
        Run("frames 140");
        var player = Scenes.Player.transform;
        var rocketPoint = player.Find("RocketPoint").position;
        Run("press F", "frames 1");
        var missile = GameObject.Find("Missile(Clone)");
        AssertClose(rocketPoint, missile.transform.position);
        Run("frames 1");
        // One frame after launch the missile moves at a speed of 25.
        Assert.Equal(25, Vector3.Distance(missile.GetComponent<Rigidbody>().velocity, default), 3);
        Run("frames 3");
        // Within three more frames the missile has hit the player's Target child, and both are
        // gone.
        Assert.False(missile);
        Assert.Null(player.Find("Target"));
        Run("press F", "frames 2");
        missile = GameObject.Find("Missile(Clone)");
        // OffCourse measures how far the missile's heading is from the direction to the player.
        // Homing must cut this by more than 0.4 over 20 frames.
        float OffCourse() => Vector3.Distance(missile.transform.forward, Direction(missile.transform.position, player.position));
        var before = OffCourse();
        Run("frames 20");
        Assert.True(OffCourse() < before - 0.4f);
        var (at, velocity) = (missile.transform.position, missile.GetComponent<Rigidbody>().velocity);
        // With the player deactivated, the missile coasts in a straight line for 2 × 0.02 s and
        // must not log a NullReferenceException.
        Scenes.Player.SetActive(false);
        Run("frames 2");
        AssertClose(at + velocity * 0.04f, missile.transform.position);
        Assert.DoesNotContain("NullReferenceException", Log.ToString());
    }

    [Fact]
    public void JTogglesTheFreezeOntoEveryRocket_APropelledRocketFacesThePlayerAndIsPushedAlongItsUp()
    {
        Load("DroneRush");
        var settings = Scenes.Player.GetComponent<PlayerSettings>();
        var rocket = GameObject.FindGameObjectWithTag("Rocket");
        var propell = rocket.GetComponent<RocketPropell>();
        // The freeze flag starts on, so the first J press clears it on both PlayerSettings and the
        // rocket, and the second press restores it.
        Run("press J", "frames 1");
        Assert.False(settings.rFrozen);
        Assert.False(propell.propel);
        Run("press J", "frames 1");
        Assert.True(settings.rFrozen);
        Assert.True(propell.propel);
        var body = rocket.GetComponent<Rigidbody>();
        var before = body.velocity;
        Run("frames 1");
        AssertClose(Direction(rocket.transform.position, Scenes.Player.transform.position), rocket.transform.forward);
        // With propulsion on, one frame turns the rocket to face the player and adds 3 to its
        // velocity along its own up axis.
        AssertClose(before + rocket.transform.rotation * Vector3.up * 3, body.velocity);
    }

    [Fact]
    public void LightSetsTheToonShaderGlobalsEachFrame()
    {
        Load("DroneRush");
        var sun = GameObject.Find("Directional Light");
        var light = sun.GetComponent<Light>();
        light.intensity = 0.7f;
        // Rotating the light 90° about x points it straight down, so the expected
        // _ToonLightDirection is up, the reverse of the light's forward.
        sun.transform.rotation = Quaternion.Euler(90, 0, 0);
        Run("frames 1");
        AssertClose(Vector3.up, (Vector3)Shader.GetGlobal("_ToonLightDirection"));
        Assert.Equal(light.color, (Color)Shader.GetGlobal("_ToonLightColor"));
        Assert.Equal(0.7f, (float)Shader.GetGlobal("_ToonLightIntensity"));
    }
}
