/*
 * Plays the DroneRush scene through the Play harness and checks the drone game: timed waves and
 * their HUD counts, drones steering to the player, the game ending when a drone reaches the
 * player, and named stats. It also covers navigation settings and spawn toggling, drone-to-drone
 * kills and score, respawning, and the single-player rule for death. Each test starts with Load,
 * then advances by frames or menu commands before it asserts.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DroneTests : Play
{
    [Fact]
    public void WavesComeAfterTheGracePeriodOnTheGroundInsideTheWalls_GrowAndShowOnTheHud()
    {
        Load("DroneRush");
        var attack = Find<AttackHandler>("Attacks");
        attack.speed = 0;
        // With the player inactive, no drone reaches it and ends the game, so every spawned drone
        // stays counted below.
        Scenes.Player.SetActive(false);
        // No drone exists after 245 frames, and two are there 10 frames later, so the first wave
        // lands between the two checks.
        Run("frames 245");
        Assert.Empty(Drones);
        Run("frames 10");
        Assert.Equal(2, Drones.Length);
        Assert.All(Drones, drone =>
        {
            // Every drone stands at height 0 and within 39.5 of the origin in the horizontal
            // plane.
            Assert.Equal(0, drone.transform.position.y);
            Assert.InRange(Vector3.Distance(new Vector3(drone.transform.position.x, 0, drone.transform.position.z), default), 0, 39.5f);
        });
        // Counts go 2, 5, 9, so each wave adds one more drone than the last (2, 3, 4) at 150-frame
        // steps.
        Run("frames 150");
        Assert.Equal(5, Drones.Length);
        Run("frames 150");
        Assert.Equal(9, Drones.Length);
        Assert.Equal(2.5f, attack.spawnInterval);
        // Both HUD counters match the nine live drones, and the points text stays "0".
        Assert.Equal("Total Drones: 9", Find<TextMeshProUGUI>("Total").text);
        Assert.Equal("Active Drones: 9", Find<TextMeshProUGUI>("Active").text);
        Assert.Equal("0", Find<TextMeshProUGUI>("Points").text);
    }

    [Fact]
    public void DronesHeadForTheNavmeshPointUnderThePlayer()
    {
        Load("DroneRush");
        Run("frames 140");
        var player = Scenes.Player.transform.position;
        // The drone is placed 10 along x and 1 below the player. After 10 frames its destination
        // is the player's point at height 0, and its x offset has shrunk by 10 × 3.5 × 0.02 = 0.7,
        // to 9.3.
        var drone = Drone(player + new Vector3(10, -1, 0));
        Run("frames 10");
        AssertClose(new Vector3(player.x, 0, player.z), drone.GetComponent<NavMeshAgent>().destination);
        AssertClose(player + new Vector3(10 - 10 * 3.5f * 0.02f, -1, 0), drone.transform.position);
    }

    [Fact]
    public void ADroneReachingThePlayerEndsTheGame()
    {
        Load("DroneRush");
        Run("frames 140");
        var player = Scenes.Player;
        var camera = player.transform.Find("Main Camera").position;
        var timer = Find<TimerDisplay>("Timer");
        var events = Find<CustomEventSystem>("ServerGameHandler");
        // One drone is far off and one sits just under the player. A single frame is enough to end
        // the game, and both drones are gone afterwards.
        Drone(player.transform.position + new Vector3(20, -1, 0));
        Drone(player.transform.position + Vector3.down);
        Run("frames 1");
        Assert.False(player.activeSelf);
        Assert.Empty(Drones);
        Assert.True(Shown("Dead"));
        Assert.False(Shown("Default") || Shown("Start") || Shown("PauseMenu") || Shown("Settings"));
        // The score text holds 0 points and the timer's whole seconds, so a timer at 2.8 shows
        // "Your Score:\n0 : 2".
        Assert.Equal("Your Score:\n0 : " + (int)timer.time, Find<TextMeshProUGUI>("Score").text);
        Assert.Equal(timer.time, events.GetScore());
        Assert.Null(GameObject.Find("Attacks"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(Cursor.visible);
        var end = Scenes.EndCam;
        // The end camera looks straight down at once. After 510 more frames it sits 20 above where
        // the player's Main Camera was, on display 0.
        AssertClose(Vector3.down, end.transform.forward);
        Run("frames 510");
        Assert.Equal(0, end.GetComponent<Camera>().targetDisplay);
        AssertClose(camera + Vector3.up * 20, end.transform.position);
        Assert.Empty(Drones);
    }

    [Fact]
    public void StatsAreCountedByNameInAnyCaseAndListedByType()
    {
        Load("DroneRush");
        var attack = Find<AttackHandler>("Attacks");
        Scenes.Player.SetActive(false);
        Run("frames 256");
        // Stat names match in any case, and an unknown name gives -1.
        Assert.Equal(2, attack.GetNumericStat("Total Drones"));
        Assert.Equal(2, attack.GetNumericStat("ACTIVE DRONES"));
        Assert.Equal(-1, attack.GetNumericStat("score"));
        Assert.Equal(new[] { "total drones", "active drones" }, attack.ListStatNames().Cast<string>());
        // Both stats are ints, so the Int listing equals the full list, while string and any other
        // type each give a single message entry.
        Assert.Equal(attack.ListStatNames(), attack.ListStatNamesOfType("Int"));
        Assert.Equal(new[] { "There is no string stats" }, attack.ListStatNamesOfType("string").Cast<string>());
        Assert.Equal(new[] { "There is no other type stats" }, attack.ListStatNamesOfType("other").Cast<string>());
        Assert.Equal(attack.ListStatNames(), attack.ListStatNamesOfType("vector"));
    }

    [Fact]
    public void NavSettingsReachEveryDrone_TogglesStopAndStartSpawning()
    {
        Load("DroneRush");
        Run("frames 140");
        var attack = Find<AttackHandler>("Attacks");
        Scenes.Player.SetActive(false);
        Run("menu Create a Drone");
        Assert.Single(Drones);
        Run("menu Create a Drone", "frames 1", "menu Print Navmesh Info");
        Assert.Contains("On navmesh: True", Log.ToString());
        // The six values are matched one to one against speed, angular speed, acceleration,
        // stopping distance, auto braking and base offset on every agent.
        attack.ChangeNavSetting(9, 200, 12, 1, false, 0.5f);
        Run("menu Update All Drones");
        Assert.All(Drones.Select(drone => drone.GetComponent<NavMeshAgent>()), agent =>
            Assert.Equal((9f, 200f, 12f, 1f, false, 0.5f),
                (agent.speed, agent.angularSpeed, agent.acceleration, agent.stoppingDistance, agent.autoBraking, agent.baseOffset)));
        // The two menu drones plus two spawned make 4. While spawning is toggled off, 200 frames
        // add none, and toggling it back on adds three within one frame.
        Run("frames 120");
        Assert.Equal(4, Drones.Length);
        attack.ToggleAttacks();
        Run("frames 200");
        Assert.Equal(4, Drones.Length);
        attack.ToggleAttacks();
        Run("frames 1");
        Assert.Equal(7, Drones.Length);
    }

    [Fact]
    public void DronesThatTouchDestroyEachOtherAndScore_APlayerFirstIsSentDead()
    {
        Load("DroneRush");
        Run("frames 140");
        var attack = Find<AttackHandler>("Attacks");
        var meeting = Scenes.Player.transform.position + new Vector3(0, -1, 20);
        var (one, other) = (Drone(meeting), Drone(meeting));
        // Both drones opt in through destroyOnDroneToDrone. Two overlapping trigger drones then
        // destroy each other in one frame and score 6.
        one.GetComponent<DroneMove>().destroyOnDroneToDrone = other.GetComponent<DroneMove>().destroyOnDroneToDrone = true;
        Run("frames 1");
        Assert.False(one);
        Assert.False(other);
        Assert.Equal(6, attack.score);
        // The second pair is made solid with a Rigidbody each, so the collision path runs instead
        // of the trigger path, and it adds 6 more for 12.
        var (third, fourth) = (Drone(meeting), Drone(meeting));
        foreach (var drone in new[] { third, fourth })
        {
            drone.GetComponent<DroneMove>().destroyOnDroneToDrone = true;
            drone.GetComponent<BoxCollider>().isTrigger = false;
            drone.AddComponent<Rigidbody>();
        }

        Run("frames 1");
        Assert.False(third);
        Assert.False(fourth);
        Assert.Equal(12, attack.score);
        attack.DroneToDroneCollision(Scenes.Player, Scenes.Player.transform.Find("Handlers").gameObject);
        Assert.False(Scenes.Player.activeSelf);
    }

    [Fact]
    public void PlayerDeadEndsTheGameOnlyWhenNoPlayerIsLeft()
    {
        Load("DroneRush");
        var attack = Find<AttackHandler>("Attacks");
        // While a player remains, PlayerDead keeps the Default page. Only after the player is
        // destroyed and a frame has run does it show Dead.
        attack.PlayerDead();
        Assert.True(Shown("Default"));
        Assert.False(Shown("Dead"));
        Object.Destroy(Scenes.Player);
        Run("frames 1");
        attack.PlayerDead();
        Assert.False(Shown("Default"));
        Assert.True(Shown("Dead"));
    }

    [Fact]
    public void RespawnPutsThePlayerAboveASpawnPoint_ANullAttackDoesNothing()
    {
        Load("DroneRush");
        Run("frames 140");
        var player = Scenes.Player.transform;
        var landed = player.position;
        // A null argument leaves the position unchanged. The menu respawn puts the player exactly
        // 150 above some SpawnPoint-tagged object.
        player.GetComponentInChildren<RespawnHandler>().Respawn(null);
        Assert.Equal(landed, player.position);
        Run("menu Respawn Player");
        Assert.Contains(GameObject.FindGameObjectsWithTag("SpawnPoint"), spawn => spawn.transform.position + Vector3.up * 150 == player.position);
    }

    [Fact]
    public void DeathEndsNothingOutsideASinglePlayerScene()
    {
        Load("DroneRush");
        var handlers = Scenes.Player.transform.Find("Handlers").gameObject;
        // With isSinglePlayer off, Handlers is switched off and on and then sent Dead, and the
        // player stays active with no Dead page.
        Find<GameVars>("ServerGameHandler").isSinglePlayer = false;
        handlers.SetActive(false);
        handlers.SetActive(true);
        handlers.SendMessage("Dead");
        Assert.True(Scenes.Player.activeSelf);
        Assert.False(Shown("Dead"));
    }

    [Fact]
    public void PlayerControllerSteersItsAgentToTheTargetWhilePropIsSet()
    {
        Load("DroneRush");
        // A bare object 10 from the origin is aimed at SpawnObject. It stays put for 5 frames
        // while prop is false, then moves 0.7 closer in 10 frames once prop is set.
        var follower = new GameObject("Follower");
        follower.transform.position = new Vector3(10, 0, 0);
        var controller = follower.AddComponent<PlayerController>();
        controller.agent = follower.AddComponent<NavMeshAgent>();
        controller.target = GameObject.Find("SpawnObject").transform;
        Run("frames 5");
        AssertClose(new Vector3(10, 0, 0), follower.transform.position);
        controller.prop = true;
        Run("frames 10");
        AssertClose(new Vector3(10 - 10 * 3.5f * 0.02f, 0, 0), follower.transform.position);
    }
}
