/*
 * Checks the event hubs CustomEventSystem, Events, MyEventSystem and UIEvents. Each raise reaches
 * its static subscribers in call order, and raising GameEnded with none logs an error. The pause
 * raise passes the hub itself as sender, and a score set on a hub reads back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests : Play
{
    /// <summary>
    /// This subclass reads pauseState from inside the hub's hierarchy, so the test can see the
    /// state ChangePauseState left.
    /// </summary>
    private class PauseProbe : CustomEventSystem
    {
        public bool State => pauseState;
    }

    [Fact]
    public void EachHubReachesItsSubscribers_GameEndedWithNoneLogsAnError()
    {
        Load("MainMenu");
        var hub = new GameObject("Hub");
        var events = hub.AddComponent<PauseProbe>();
        events.GameEnded();
        Assert.Contains("Error: Event is null! Cannot call it", Log.ToString());

        var heard = new List<string>();
        CustomEventSystem.GameOver over = () => heard.Add("over");
        CustomEventSystem.PlayerDied died = () => heard.Add("died");
        CustomEventSystem.PauseStateChanged pause = (sender, state) => heard.Add(ReferenceEquals(sender, events) ? "paused " + state : "?");
        Events.GameOver eventsOver = () => heard.Add("Events over");
        Events.PlayerDied eventsDied = () => heard.Add("Events died");
        MyEventSystem.GameOver myOver = () => heard.Add("MyEventSystem over");
        MyEventSystem.PlayerDied myDied = () => heard.Add("MyEventSystem died");
        UIEvents.ReturnToMenu toMenu = () => heard.Add("menu");
        CustomEventSystem.OnGameOver += over;
        CustomEventSystem.OnPlayerDied += died;
        CustomEventSystem.OnPauseStateChange += pause;
        Events.OnGameOver += eventsOver;
        Events.OnPlayerDied += eventsDied;
        MyEventSystem.OnGameOver += myOver;
        MyEventSystem.OnPlayerDied += myDied;
        UIEvents.OnReturnToMenu += toMenu;
        // AttackExample is added before the raises. After one frame it tests false, so it has been
        // destroyed by then.
        var attack = hub.AddComponent<AttackExample>();
        events.GameEnded();
        events.PlayerDeath();
        events.ChangePauseState(true);
        hub.AddComponent<Events>().GameEnded();
        hub.GetComponent<Events>().PlayerDeath();
        hub.AddComponent<MyEventSystem>().GameEnded();
        hub.GetComponent<MyEventSystem>().PlayerDeath();
        hub.AddComponent<UIEvents>().CallReturnToMenuEvent();
        events.SetScore(12);
        // The events are static, so every handler is removed before the asserts to keep it from
        // reaching later tests.
        CustomEventSystem.OnGameOver -= over;
        CustomEventSystem.OnPlayerDied -= died;
        CustomEventSystem.OnPauseStateChange -= pause;
        Events.OnGameOver -= eventsOver;
        Events.OnPlayerDied -= eventsDied;
        MyEventSystem.OnGameOver -= myOver;
        MyEventSystem.OnPlayerDied -= myDied;
        UIEvents.OnReturnToMenu -= toMenu;

        Assert.Equal(new[] { "over", "died", "paused True", "Events over", "Events died", "MyEventSystem over", "MyEventSystem died", "menu" }, heard);
        Assert.True(events.State);
        Assert.Equal(12, events.GetScore());
        Run("frames 1");
        Assert.False(attack);
    }
}
