using UnityEngine;
using TMPro;
public class GameOverUIAnim : MonoBehaviour
{
    [SerializeField]
    private TimerDisplay timer;
    
    [SerializeField]
    private TextMeshProUGUI timerText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs each time the panel is shown and reads the timer at that moment. Example: 125.7 s shows
    /// "2 : 5"; seconds are not zero-padded.
    /// </summary>
    private void OnEnable()
    {
        Debug.LogError($"Time: {timer.time}");
        float t = timer.time;
        int seconds = (int)(t % 60);
        int minutes = (int)(t / 60);
        timerText.text = "Your Score:\n" + minutes + " : " + seconds;
    }
}
