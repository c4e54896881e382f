/*
 * Shows one panel group at a time: game over, HUD, start, pause or settings. While enabled, Dead
 * listens for the game-over event and leaves only the game-over panel visible. Opening settings
 * remembers the group it hid, so closing settings can show that group again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class DroneRushUI : MonoBehaviour
{
    [SerializeField]
    private GameObject gameOver, start, HUD, pauseMenu, settingsMenu;
    private GameObject previousGroup;

    private bool dead;

    void Start()
    {}

    private void OnEnable()
    {
        CustomEventSystem.OnGameOver += Dead;
    }
    private void OnDisable()
    {
        CustomEventSystem.OnGameOver -= Dead;
    }
    void Update()
    {

    }

    public static void Quit()
    {
        Debug.Log("Quit button clicked");
        Application.Quit();
    }

    void Dead()
    {
        Debug.LogError("Player Is Bummy");
        gameOver.SetActive(true);
        HUD.SetActive(false);
        start.SetActive(false);
        pauseMenu.SetActive(false);
        settingsMenu.SetActive(false);
    }

    public void SensitivityChanged(PlayerCam cameraScript, Slider slider)
    {
       cameraScript.SetSensitivity(slider.value);
    }

    public void OpenSettings(GameObject fromGroup)
    {
        // CloseSettings shows whichever group is stored here, so it expects OpenSettings to have
        // run first.
        previousGroup = fromGroup;
        fromGroup.SetActive(false);
        settingsMenu.SetActive(true);
    }

    public void CloseSettings()
    {
        settingsMenu.SetActive(false);
        previousGroup.SetActive(true);
    }

  
}
