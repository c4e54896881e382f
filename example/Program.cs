// Starts the game as the engine would: loads the main menu, then plays the commands typed on
// standard input until they end or the game quits.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadSceneAsync("MainMenu");
Host.Run("frames 2", Console.Out); // the first frame loads the menu, the second starts it
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    Host.Run(line, Console.Out);
}
