/*
 * Each time it is enabled, copies the camera's mouse sensitivity into the slider, or does nothing
 * when no slider is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    [SerializeField] private Slider sensitivitySlider;
    [SerializeField] private PlayerCam cam;

    private void OnEnable()
    {
        if (!sensitivitySlider)
        {
            return;
        }

        sensitivitySlider.value = cam.mouseSens;
    }
}
