using UnityEngine;

/// <summary>
/// Links one cable bone to its parent bone and springs it to a motorcycle.
/// </summary>
public class TetherController : MonoBehaviour
{
    // 이 스크립트는 케이블의 각 Bone 객체에 할당됩니다.
    
    public Transform motorcycle; // 현재 바이크 (Inspector에서 할당)
    
    // 조인트가 두 개 필요합니다.
    // 1) 바이크와의 연결: 현재 Bone과 바이크를 연결
    private SpringJoint springJoint;
    // 2) 케이블 체인: 이전 Bone과 현재 Bone를 연결
    private ConfigurableJoint configurableJoint;

    // 조정 가능한 파라미터 (Inspector에서 수정 가능)
    public float springStrength = 700f;  // 스프링 강도
    public float damping = 200f;         // 댐핑 값
    public float maxDistance = 1.5f;     // 최대 늘어날 수 있는 거리

    void Start()
    {
    // 현재 오브젝트(케이블의 Bone)의 Rigidbody
        Rigidbody rb = GetComponent<Rigidbody>();
        // 케이블 체인: 이전 Bone(부모 오브젝트가 Bone 체인의 일부인 경우)
        Rigidbody parentBone = transform.parent.GetComponent<Rigidbody>();
        // 바이크 Rigidbody
        Rigidbody bikeRb = motorcycle.GetComponent<Rigidbody>();

        // Adding a body here comes before the check so the bone is always simulated when joints
        // are made.
        if (rb == null)
        {
            // 최상위 Bone에는 Rigidbody가 없을 수 있으니 추가해줍니다.
            rb = gameObject.AddComponent<Rigidbody>();
        }
        // A parent bone whose Start has not run yet gets the body its Start would add.
        if (parentBone == null && transform.parent.GetComponent<TetherController>() != null)
        {
            parentBone = transform.parent.gameObject.AddComponent<Rigidbody>();
        }
        // Without both bodies no joints are added and the default Rigidbody settings stay.
        if (parentBone == null || bikeRb == null)
        {
            Debug.LogError("Spring Joint 연결 오류: Rigidbody가 없습니다.");
            return;
        }

        rb.isKinematic = false;    // 항상 물리 시뮬레이션 상태 유지
        rb.mass = 10f;
        rb.drag = 2f;
        rb.angularDrag = 5f;

        // ----------------------
        // 1. ConfigurableJoint 추가 (회전 효과 비활성화)
        // ----------------------
        configurableJoint = gameObject.AddComponent<ConfigurableJoint>();
        configurableJoint.connectedBody = parentBone;
        // Limited linear motion with default limits and locked rotation keeps each bone rigidly
        // oriented to its parent.
        configurableJoint.xMotion = ConfigurableJointMotion.Limited;
        configurableJoint.yMotion = ConfigurableJointMotion.Limited;
        configurableJoint.zMotion = ConfigurableJointMotion.Limited;
        configurableJoint.angularXMotion = ConfigurableJointMotion.Locked;
        configurableJoint.angularYMotion = ConfigurableJointMotion.Locked;
        configurableJoint.angularZMotion = ConfigurableJointMotion.Locked;

        // ----------------------
        // 2. SpringJoint 추가 (바이크와 연결)
        // ----------------------
        springJoint = gameObject.AddComponent<SpringJoint>();
        springJoint.connectedBody = bikeRb;
        springJoint.spring = springStrength;
        springJoint.damper = damping;
        // The spring only pulls once the gap exceeds maxDistance; within 0 to 1.5 units it is
        // slack.
        springJoint.minDistance = 0f;
        springJoint.maxDistance = maxDistance;
        // Anchors at both origins are used as set; auto configure would move the connected anchor
        // to the start pose.
        springJoint.autoConfigureConnectedAnchor = false;
        springJoint.anchor = Vector3.zero;
        springJoint.connectedAnchor = Vector3.zero;
    }
}
