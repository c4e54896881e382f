/*
 * Handles pausing. Escape flips isPaused and sends the new state through
 * customEventHandler.ChangePauseState. The pause event then comes back to ChangePause, and
 * TogglePause swaps the Default and PauseMenu children and sets the cursor lock. Game over sets a
 * flag that ignores Escape and TogglePause, and it frees the cursor. Scene changes run in
 * coroutines that wait for the async load to finish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseHandler : MonoBehaviour
{
    public CustomEventSystem customEventHandler;

    private bool isPaused;
    private bool gameover;


    private void OnEnable()
    {
        // Each subscription here is removed in OnDisable, so the static events stop calling this
        // handler once it is disabled.
        CustomEventSystem.OnGameOver += GameOver;
        CustomEventSystem.OnPauseStateChange += ChangePause;
    }
    private void OnDisable()
    {
        CustomEventSystem.OnGameOver -= GameOver;
        CustomEventSystem.OnPauseStateChange -= ChangePause;
    }

    private void ChangePause(object sender, bool newState)
    {
        // The state is taken from the event, so a pause requested from elsewhere updates the
        // panels the same way as Escape.
        isPaused = newState;
        TogglePause();
    }

    private void GameOver()
    {
        gameover = true;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
    private void Start()
    {
        //Display Normal, remove Dead, remove Start
        transform.Find("Default").gameObject.SetActive(true);
        transform.Find("Dead").gameObject.SetActive(false);
        transform.Find("Start").gameObject.SetActive(false);
        transform.Find("PauseMenu").gameObject.SetActive(false);
    }

    private void Update()
    {
        // GetKeyUp is true only in the frame the key is released, so holding Escape toggles once.
        if (Input.GetKeyUp(KeyCode.Escape) && !gameover)
        {
            isPaused = !isPaused;
            customEventHandler.ChangePauseState(isPaused);
        }
    }


    public void TogglePause()
    {
        if (!gameover)
        {
            if (isPaused)
            {
                transform.Find("Default").gameObject.SetActive(false);
                transform.Find("PauseMenu").gameObject.SetActive(true);
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }
            else if (!isPaused)
            {
                transform.Find("Default").gameObject.SetActive(true);
                transform.Find("PauseMenu").gameObject.SetActive(false);
                Cursor.lockState = CursorLockMode.Locked;
            }
        }
    }

    public void ResumeClicked()
    {
        // isPaused is cleared here too, so the next Escape press pauses again instead of
        // unpausing.
        isPaused = false;
        customEventHandler.ChangePauseState(false);
    }

    public void ReturnToMenu()
    {
        StartCoroutine(GoToMenu());
    }

    public void LoadScene(string scene)
    {
        StartCoroutine(GoToScene(scene));
    }

    IEnumerator GoToMenu()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MainMenu");

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
            Debug.Log("Loading scene");
        }
    }
    IEnumerator GoToScene(string sceneName)
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName);

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
            Debug.Log("Loading scene");
        }
    }
}
