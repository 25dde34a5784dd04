using UnityEngine;

/// <summary>
/// Drags the chariot toward the centre of the motorcycle group and turns it to their average
/// heading.
/// </summary>
public class ChariotController : MonoBehaviour
{
    public Transform[] motorcycles; // 4개의 바이크 위치 추적
    public float followSpeed = 5f; // 기본 추적 속도
    public float followDelay = 0.1f; // 추적 딜레이
    public float rotationSpeed = 5f; // 회전 속도 (바이크 방향을 따름)

    private Vector3 targetPosition;
    private Quaternion targetRotation;

    void Start()
    {
        // Rigidbody 물리 설정 강화
        Rigidbody rb = GetComponent<Rigidbody>();
        // Heavy mass plus high drag keeps physics forces from pushing the chariot off the path set
        // below.
        rb.mass = 300f; // 전차를 무겁게 만들어 바이크에 끌려가도록 설정
        rb.drag = 7f; // 속도 감속 추가 → 전차가 바이크를 따라가도록 설정
        rb.angularDrag = 15f; // 회전 저항 증가 → 덜 흔들림, 안정성 증가
        rb.centerOfMass = new Vector3(0, -1f, 0); // 전차의 무게 중심 아래로 낮춤
    }

    void FixedUpdate()
    {
        // Needs at least four entries because the heading sum reads indices 0 to 3 directly.
        if (motorcycles.Length < 4)
            return; // 바이크가 4개 미만이면 실행 안 함

        // 바이크 그룹의 중앙 위치를 계산하여 전차가 따라가도록 설정
        Vector3 avgPosition = Vector3.zero;
        foreach (Transform motorcycle in motorcycles)
        {
            avgPosition += motorcycle.position;
        }
        // Averages every entry, so with five bikes the position uses five while the heading still
        // uses only the first four.
        avgPosition /= motorcycles.Length; // 바이크 4대의 중앙 좌표 계산

        // 전차가 바이크 그룹의 위치로 이동
        targetPosition = Vector3.Lerp(transform.position, avgPosition, followDelay);

        // ✅ 바이크 회전 방향을 따라 전차도 방향 변경
        Vector3 avgForward = motorcycles[0].forward + motorcycles[1].forward + motorcycles[2].forward + motorcycles[3].forward;
        // If the bikes face opposite ways the sum can be zero, and LookRotation of a zero vector
        // yields no usable heading.
        targetRotation = Quaternion.LookRotation(avgForward.normalized);

        // ✅ 실제 이동
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, followSpeed * Time.deltaTime);
        // Position and rotation are set on the transform directly each physics step, bypassing the
        // Rigidbody's own motion.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }
}
