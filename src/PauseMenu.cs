using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Toggles pause with Escape by setting Time.timeScale to 0 or 1.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenuUI; // 일시정지 메뉴 UI (에디터에서 할당)
    
    private bool isPaused = false; // 현재 일시정지 상태 여부

    void Start()
    {
        if (pauseMenuUI == null)
        {
            // Returns early, but Pause still works afterward and only logs the missing panel.
            Debug.LogError("🚨 PauseMenu 패널이 할당되지 않았습니다! Inspector에서 할당하세요.");
            return;
        }

        pauseMenuUI.SetActive(false); // 게임 시작 시 UI 비활성화
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) // ESC 키 입력 확인
        {
            Debug.Log("💡 ESC 키가 눌렸습니다.");
            
            if (isPaused)
            {
                Debug.Log("✅ 게임 재개!");
                Resume();
            }
            else
            {
                Debug.Log("⏸ 게임 일시정지!");
                Pause();
            }
        }
    }

    public void Resume()
    {
        if (pauseMenuUI != null)
        {
            Debug.Log("🛑 UI 비활성화 (게임 재개)");
            pauseMenuUI.SetActive(false); // 일시정지 UI 비활성화
        }
        
        // Resume is public so UI buttons can call it; it also clears isPaused so Escape stays in
        // sync.
        Time.timeScale = 1f; // 게임 속도 정상화
        isPaused = false;
    }

    public void Pause()
    {
        if (pauseMenuUI != null)
        {
            Debug.Log("✅ UI 활성화 (게임 일시정지)");
            pauseMenuUI.SetActive(true); // 일시정지 UI 활성화
        }
        else
        {
            Debug.LogError("🚨 pauseMenuUI가 NULL입니다! Inspector에서 PauseMenu (Panel) 연결 확인 필요");
        }

        // Timescale 0 stops FixedUpdate and scaled deltaTime, but Update and key input still run,
        // so Escape can unpause.
        Time.timeScale = 0f; // 게임 멈추기
        isPaused = true;
    }

    public void RestartGame()
    {
        // Timescale is global and survives a scene load, so it must be reset or the reloaded scene
        // starts frozen.
        Time.timeScale = 1f; // 다시 실행 전에 타임스케일 초기화
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ExitGame()
    {
        Debug.Log("게임 종료!");
        // Has no effect in the editor.
        Application.Quit();
    }
}
