using UnityEngine;
using TMPro; // TextMeshPro 사용 시 필요

/// <summary>
/// Shows the motorcycle group's speed; both references must be set or nothing updates.
/// </summary>
public class HUDSpeedDisplay : MonoBehaviour
{
    public MotorcycleGroupController motorcycleController; // 바이크 속도 스크립트 참조
    public TextMeshProUGUI speedText; // TextMeshPro UI 참조

    void Update()
    {
        if (motorcycleController != null && speedText != null)
        {
            float speed = motorcycleController.GetCurrentSpeed();
            // Speed is shown as the raw unit value labelled km/h, with no conversion.
            speedText.text = $"Speed: {Mathf.Round(speed)} km/h"; // 정수 형태로 표시
        }
    }
}
