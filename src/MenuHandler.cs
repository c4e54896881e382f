using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu handler for when starting the scene and opening game.
/// </summary>
public class MenuHandler : BaseMenuHandler
{


    /// <summary>
    /// Adds nothing; the base Start collects the menus.
    /// </summary>
    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Takes no name, so it hides the base BackButton(string) without doing anything.
    /// </summary>
    public void BackButton()
    {

    }
}
