using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Countdown slider that reloads the current scene when time runs out.
/// </summary>
public class TimerHUD : MonoBehaviour
{
    public Slider timerBar;
    public float maxTime = 60f; // 최대 시간 (60초, 에디터에서 조정 가능)
    private float currentTime;

    void Start()
    {
        currentTime = maxTime;
        timerBar.maxValue = maxTime; // 슬라이더 최대값을 최대 시간으로 설정
        timerBar.value = maxTime; // 슬라이더 초기값
    }

    void Update()
    {
        // Uses scaled time, so the countdown stops while paused.
        currentTime -= Time.deltaTime;
        timerBar.value = currentTime; // 슬라이더 업데이트

        if (currentTime <= 0)
        {
            // Reloading does not reset Time.timeScale.
            RestartGame();
        }
    }

    void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
