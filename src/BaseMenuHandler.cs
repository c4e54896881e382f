using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Base menu class for starting menu scene
/// </summary>
public class BaseMenuHandler : MonoBehaviour
{
    private ArrayList menus = new ArrayList();
    public GameObject mainPage;
    private GameObject loadingScreen;

    protected virtual void Start()
    {
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            Debug.Log(child + ", " + child.name);
            // Children whose names start with "m_" are registered as menus.
            if (child.name.StartsWith("m_"))
            {
                menus.Add(child);
                Debug.Log("Found menu " + child.name.Substring(2));
            }

        }

        loadingScreen = transform.Find("m_Loading Screen").gameObject;
    }

    protected virtual void Update()
    {

    }

    /// <summary>
    /// Quit current application
    /// </summary>
    protected virtual void Quit()
    {
        Debug.Log("Quit button clicked");
        Application.Quit();
    }


    protected virtual void ChangeMenu(Component fromObject, GameObject toMenu)
    {
        toMenu.SetActive(true);
        fromObject.gameObject.SetActive(false);
    }


    protected virtual void PlayGame(GameObject currentPage)
    {
        Debug.Log("Play Detected");
        currentPage.SetActive(false);
        loadingScreen.SetActive(true);
        // Only "Drone Rush" maps to a scene; any other name loads with a null scene name.
        StartCoroutine(LoadMinigame("Drone Rush"));
    }




    /// <summary>
    /// Goes back a parent element with the menu manager. Basically goes back a page.
    /// </summary>
    /// <param name="currentName">Accepts the current menu's name, whichever parent page you are currently on.</param>
    public virtual void BackButton(string currentName)
    {
        if (transform.Find(currentName) is null)
        {
            Debug.LogError("I couldn't find target menu object! (");
            return;
        }
        else if (!transform.Find(currentName).transform.parent.gameObject.name.StartsWith("m_"))
        {

            // The parent must itself be a menu, named with the "m_" prefix.
            throw new UnityException("I couldn't find parent menu! Does parent menu name start with m_?");
        }

        transform.Find(currentName).gameObject.SetActive(false);
        transform.Find(currentName).transform.parent.gameObject.SetActive(true);


    }

    protected virtual IEnumerator LoadMinigame(string game)
    {
        AsyncOperation asyncLoad;
        if (game == "Drone Rush")
            asyncLoad = SceneManager.LoadSceneAsync("DroneRush");
        else
            asyncLoad = SceneManager.LoadSceneAsync(null);
        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
