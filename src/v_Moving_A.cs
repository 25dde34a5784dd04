using UnityEngine;

/// <summary>
/// First-person walker: mouse look, camera-relative WASD movement and grounded jumping.
/// </summary>
public class v_Moving_A : MonoBehaviour
{
    public float moveSpeed = 5f; // 이동 속도 (에디터에서 조정 가능)
    public float jumpForce = 5f; // 점프 힘 (에디터에서 조정 가능)
    public float mouseSensitivity = 3f; // 마우스 회전 감도

    private Rigidbody rb;
    private Animator animator; // 애니메이터 참조
    private bool isGrounded;

    private Camera playerCamera; // 메인 카메라
    public Transform cameraPivot; // 캐릭터의 머리 위치를 따라가는 카메라 피벗
    private float rotationX = 0f; // 마우스 상하 회전 값

    KeyCode f_goForward = KeyCode.W;
    KeyCode f_goLeft = KeyCode.A;
    KeyCode f_goRight = KeyCode.D;
    KeyCode f_goBehind = KeyCode.S;
    KeyCode f_Jump = KeyCode.Space;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>(); // 애니메이터 가져오기

        // Locks and hides the cursor; any pause menu needs to unlock it to be clickable.
        Cursor.lockState = CursorLockMode.Locked; // 마우스 커서를 중앙 고정
        Cursor.visible = false; // 마우스 커서 숨기기

        playerCamera = Camera.main;

        if (cameraPivot == null)
        {
            Debug.LogError("Camera Pivot이 설정되지 않았습니다! Inspector에서 할당해주세요.");
        }
    }

    void Update()
    {
        LookAround(); // 마우스로 시점 회전
        Movement(); // 이동

        // Jump needs isGrounded, which only becomes true after touching a Ground-tagged collider,
        // so the first jump waits for that contact.
        if (Input.GetKeyDown(f_Jump) && isGrounded) // 스페이스바로 점프
        {
            Jump();
        }
    }

    void Movement()
    {
        if (cameraPivot == null)
        {
            return;
        }

        float moveHorizontal = 0f; // 좌우 이동
        float moveVertical = 0f; // 앞뒤 이동

        // ✅ 개별 키 입력을 확인하여 값 조정
        if (Input.GetKey(f_goForward)) moveVertical += 1;
        if (Input.GetKey(f_goBehind)) moveVertical -= 1;
        if (Input.GetKey(f_goLeft)) moveHorizontal -= 1;
        if (Input.GetKey(f_goRight)) moveHorizontal += 1;

        // ✅ 이동 벡터 계산 (카메라 기준)
        Vector3 movement = new Vector3(moveHorizontal, 0f, moveVertical).normalized;
        // Uses the pivot's tilted forward; pitching down shortens forward speed because y is
        // dropped afterwards without renormalising.
        Vector3 moveDirection = cameraPivot.forward * movement.z + cameraPivot.right * movement.x;
        moveDirection.y = 0f; // 수직 움직임 제거 (바닥 이동만 허용)

        // ✅ 애니메이션 파라미터 설정
        animator.SetFloat("Speed", movement.magnitude * moveSpeed);

        // ✅ 이동 처리
        rb.velocity = new Vector3(moveDirection.x * moveSpeed, rb.velocity.y, moveDirection.z * moveSpeed);
    }

    void LookAround()
    {
        if (playerCamera == null || cameraPivot == null)
        {
            return;
        }

        // 마우스 입력 감지
        float mouseX = Input.GetAxis("Mouse X") * mouseSensitivity;
        float mouseY = Input.GetAxis("Mouse Y") * mouseSensitivity;

        // ✅ 상하 회전 (카메라만)
        rotationX -= mouseY;
        // Pitch limited to the range from minus 30 to 45 degrees.
        rotationX = Mathf.Clamp(rotationX, -30f, 45f); // 머리 상하 회전 제한
        cameraPivot.localRotation = Quaternion.Euler(rotationX, 0, 0);

        // ✅ 좌우 회전 (캐릭터 회전)
        transform.Rotate(Vector3.up * mouseX);
    }

    void Jump()
    {
        rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        isGrounded = false;
        animator.SetBool("IsJumping", true); // 점프 애니메이션 재생
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            // Any Ground contact resets the flag, including side contact with a ground object.
            isGrounded = true;
            animator.SetBool("IsJumping", false); // 점프 애니메이션 종료
        }
    }
}
