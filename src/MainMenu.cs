using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Finds menus among its children by the "m_" name prefix and switches pages by toggling them
/// active.
/// </summary>
public class MainMenu : MonoBehaviour
{
    // Store all types of menu (for selecting what menu to start at)
    private ArrayList menus = new ArrayList();

    public GameObject mainPage;
    private GameObject loadingScreen;


    // Start is called before the first frame update
    void Start()
    {
        //Menu management store logic
        
        var childCount = transform.childCount;
        for (var i = 0; i < childCount; i++)
        {
            var curr = transform.GetChild(i).gameObject;
            Debug.Log(curr + ", " + curr.name);

            // if the first two char of the gameobject name == m_ then the gameobject is a menu
            if (curr.name.StartsWith("m_"))
            {
                menus.Add(curr); // add new menu to main list of menus for later uses
                Debug.Log("Found menu " + curr.name.Substring(2));
            }
        }

        // The loading screen must be a direct child named "m_Loading Screen", or this throws.
        loadingScreen = transform.Find("m_Loading Screen").gameObject;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
    }
    
    
    // Quit game

    public static void Quit()
    {
        Debug.Log("Quit button clicked");
        Application.Quit();
    }
    
    
    // Change to specified menu

    /// <summary>
    /// Changes current menu to menu specified
    /// </summary>
    /// <param name="fromObject">object on the current page, whose gameobject gets set to inactive</param>
    /// <param name="toMenu">parent page gameobject</param>
    public void ChangeMenu(Component fromObject, GameObject toMenu)
    {
        toMenu.SetActive(true);
        fromObject.gameObject.SetActive(false); // Disables current page
    }

    public void PlayGame(GameObject currentPage)
    {
        Debug.Log("Play Detected");
        currentPage.SetActive(false);
        loadingScreen.SetActive(true);
        
        StartCoroutine(LoadMinigame("Drone Rush"));
    }
    
    /// <summary>
    /// Goes back one menu on the given menu
    /// </summary>
    /// <param name="currentName"> current menu the back button is on</param>
    public void BackButton(string currentName)
    {
        var targetMenuHome = transform.Find(currentName)?.transform.parent.gameObject;

        if (targetMenuHome == null)
        {
            Debug.LogError("I couldn't find target menu object! (");
            return;
        }

        if (!targetMenuHome.name.StartsWith("m_"))
        {
            throw new UnityException("I couldn't find parent menu! Does parent menu name start with m_?");
        }

        transform.Find(currentName).gameObject.SetActive(false);
        targetMenuHome.SetActive(true);
    }
    
    private IEnumerator LoadMinigame(string game)
    {
        AsyncOperation asyncLoad;
        
        // Only "Drone Rush" maps to a scene name; any other value goes to the else branch.
        if (game == "Drone Rush")
        {
            asyncLoad = SceneManager.LoadSceneAsync("DroneRush");
        }
        else
        {
            asyncLoad = SceneManager.LoadSceneAsync(null);
        }

        // Waits one frame at a time until the scene has loaded.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
