using UnityEngine;
using TMPro;
using ArcadeVP; // ✅ ArcadeVehicleController가 포함된 네임스페이스 추가

/// <summary>
/// Shows the PlayerChariot vehicle's speed in km/h, looked up once in Start.
/// </summary>
public class SpeedHUD : MonoBehaviour
{
    public TextMeshProUGUI speedText; // HUD의 Speed 텍스트 (Inspector에서 연결)
    private ArcadeVehicleController playerVehicle; // 플레이어 차량

    void Start()
    {
        // ✅ "PlayerChariot" 태그가 붙은 차량을 자동으로 찾음
        GameObject playerChariot = GameObject.FindGameObjectWithTag("PlayerChariot");

        // If no object has the tag or it lacks the controller, the display stays on the
        // placeholder text.
        if (playerChariot != null)
        {
            playerVehicle = playerChariot.GetComponent<ArcadeVehicleController>();
            if (playerVehicle != null)
            {
                Debug.Log("✅ PlayerChariot 태그가 있는 차량을 성공적으로 찾음!");
            }
            else
            {
                Debug.LogError("❌ PlayerChariot 태그가 있는 오브젝트에 ArcadeVehicleController 컴포넌트가 없습니다!");
            }
        }
        else
        {
            Debug.LogError("❌ PlayerChariot 태그가 달린 오브젝트를 찾을 수 없습니다!");
        }
    }

    void Update()
    {
        if (playerVehicle != null)
        {
            // ✅ 속도 계산 (m/s → km/h 변환)
            float speed = playerVehicle.carVelocity.magnitude * 3.6f;

            // ✅ HUD 텍스트 업데이트
            speedText.text = $"{speed:F0} km/h";
        }
        else
        {
            speedText.text = "Speed: -- km/h";
        }
    }
}
