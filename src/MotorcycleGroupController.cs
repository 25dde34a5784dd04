using UnityEngine;

/// <summary>
/// Drives every listed motorcycle with shared speed and turn input from W, S, A and D.
/// </summary>
public class MotorcycleGroupController : MonoBehaviour
{
    public Transform[] motorcycles; // 오른쪽 날개에 있는 바이크 4대
    public float acceleration = 10f; // 가속도 (에디터에서 조정 가능)
    public float maxSpeed = 50f; // 최대 속도
    public float rotationSpeed = 100f; // 방향 전환 속도
    private float currentSpeed = 0f;

    // ✅ 현재 속도를 외부에서 가져올 수 있도록 getter 추가
    public float GetCurrentSpeed()
    {
        // Reversing reports as a positive speed, so displays cannot tell forward from backward.
        return Mathf.Abs(currentSpeed); // 음수 방지, 양수 값만 반환
    }

    void Update()
    {
        HandleMovement();
        HandleRotation();
    }

    void HandleMovement()
    {
        // W 키 입력 시 가속, 입력이 없으면 감속
        if (Input.GetKey(KeyCode.W))
        {
            currentSpeed += acceleration * Time.deltaTime;
        }
        else if (Input.GetKey(KeyCode.S))
        {
            // W wins when both W and S are held.
            currentSpeed -= acceleration * Time.deltaTime; // S 키로 후진 가능
        }
        else
        {
            // Frame-rate dependent easing toward zero; about 2 percent of the speed is lost per
            // frame at 100 fps.
            currentSpeed = Mathf.Lerp(currentSpeed, 0, 2f * Time.deltaTime); // 입력 없을 때 자연스럽게 감속
        }

        // 속도 제한 설정 (최소 -maxSpeed/2 ~ 최대 maxSpeed)
        currentSpeed = Mathf.Clamp(currentSpeed, -maxSpeed / 2, maxSpeed);

        foreach (Transform motorcycle in motorcycles)
        {
            // Bikes move along their local right axis, so their models must face that way.
            motorcycle.Translate(Vector3.right * currentSpeed * Time.deltaTime, Space.Self);
        }
    }

    void HandleRotation()
    {
        // A, D 키 입력으로 회전
        float rotationInput = 0f;
        if (Input.GetKey(KeyCode.A))
        {
            rotationInput = -1f;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            rotationInput = 1f;
        }

        // Each bike spins about its own pivot, so the group does not turn around a shared centre.
        foreach (Transform motorcycle in motorcycles)
        {
            // Y축 회전을 유지한 채로 부드럽게 회전
            motorcycle.Rotate(Vector3.up, rotationInput * rotationSpeed * Time.deltaTime);
        }
    }
}
