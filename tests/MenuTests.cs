/*
 * Drives MainMenu and DroneRush through clicks and direct calls to check the menus. It covers
 * paging that shows one page and hides another, and Back showing a page's parent. It also checks
 * Play switching to the loading screen and loading DroneRush a frame later, Quit setting
 * Application.quitRequested, and Back throwing when the parent is no menu page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// This subclass makes PlayGame callable from the test.
    /// </summary>
    private class PlayProbe : MenuHandler
    {
        public void Play(GameObject page) => PlayGame(page);
    }

    /// <summary>
    /// Pages are found by path under Scenes.Menu, so an inactive page is still found.
    /// </summary>
    private static GameObject Page(string path) => Scenes.Menu.transform.Find(path).gameObject;

    [Fact]
    public void PageShowsOneAndHidesTheOther_BackShowsTheParent()
    {
        Load("MainMenu");
        Run("click Page m_Main m_Options");
        Assert.True(Page("m_Options").activeSelf);
        Assert.False(Page("m_Main").activeSelf);
        Run("click Page m_Options m_Main", "click Back m_Options/m_Controls");
        Assert.False(Page("m_Options/m_Controls").activeSelf);
        Assert.True(Page("m_Options").activeSelf);
    }

    [Fact]
    public void PlayShowsTheLoadingScreenAndLoadsDroneRush()
    {
        Load("MainMenu");
        Run("click Play");
        Assert.False(Page("m_Main").activeSelf);
        Assert.True(Page("m_Loading Screen").activeSelf);
        Run("frames 1");
        Assert.Equal("DroneRush", SceneManager.GetActiveScene().name);

        // A bare Menus object with m_Main and m_Loading Screen children shows that PlayGame works
        // on those names without the scene's own menu.
        Load("MainMenu");
        var menus = new GameObject("Menus");
        var handler = menus.AddComponent<PlayProbe>();
        var main = new GameObject("m_Main");
        var loading = new GameObject("m_Loading Screen");
        main.transform.parent = loading.transform.parent = menus.transform;
        loading.SetActive(false);
        Run("frames 1");
        handler.Play(main);
        Assert.False(main.activeSelf);
        Assert.True(loading.activeSelf);
        Run("frames 1");
        Assert.Equal("DroneRush", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void QuitAsksTheApplicationToQuitFromEitherScene()
    {
        Load("MainMenu");
        Run("click Quit");
        Assert.True(Application.quitRequested);
        // The flag is reset so that the DroneRush check proves its own click set it.
        Application.quitRequested = false;
        Load("DroneRush");
        Run("click Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void BackThrowsWhenTheParentIsNoMenuPage_InBothMenuHandlers()
    {
        Load("MainMenu");
        Assert.Throws<UnityException>(() => Scenes.Menu.GetComponent<MainMenu>().BackButton("m_Options"));
        var menus = new GameObject("Menus");
        var handler = menus.AddComponent<MenuHandler>();
        var options = new GameObject("m_Options");
        var controls = new GameObject("m_Controls");
        options.transform.parent = menus.transform;
        controls.transform.parent = options.transform;
        options.SetActive(false);
        // m_Options sits directly under Menus, so Back on it throws. Back on m_Controls hides it
        // and shows its parent m_Options, although that page was inactive.
        Assert.Throws<UnityException>(() => handler.BackButton("m_Options"));
        handler.BackButton("m_Options/m_Controls");
        Assert.False(controls.activeSelf);
        Assert.True(options.activeSelf);
    }
}
