using UnityEngine;

/// <summary>
/// Pulls this body toward the chariot each physics step.
/// </summary>
public class TetherMasterController : MonoBehaviour
{
    public Transform chariot; // 전차 (추적 대상)
    public float followSpeed = 10f; // 전차 추적 속도 (에디터에서 조정 가능)
    public float followDelay = 0.1f; // 전차 추적 딜레이 (에디터에서 조정 가능)

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();

        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }

        // Rigidbody 설정
        rb.isKinematic = false; // 물리 기반으로 설정
        rb.mass = 50f;
        rb.drag = 5f;
        rb.angularDrag = 10f;
    }

    void FixedUpdate()
    {
        if (chariot != null)
        {
            Vector3 targetPosition = chariot.position;
            // MovePosition on a non-kinematic body teleports rather than moving through forces;
            // the lerp fraction exceeds 1 when followSpeed times the step is above 1.
            rb.MovePosition(Vector3.Lerp(transform.position, targetPosition, followSpeed * Time.deltaTime));
        }
    }
}
