/*
 * Each Space press gives the attached Rigidbody an upward impulse of jumpForce.
 */
using UnityEngine;

public class v_Jump_A : MonoBehaviour
{
    public float jumpForce = 5f; // 점프 힘 (에디터에서 조정 가능)
    private Rigidbody rb;
    private bool isGrounded;
    
    KeyCode f_Jump;
    
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        
        f_Jump = KeyCode.Space;	// 점프
    }

    void Update()
    {
        if (Input.GetKeyDown(f_Jump)) // 스페이스바로 점프
        {
            Jump();
        }
    }

    void Jump()
    {
        // Impulse adds jumpForce / mass to velocity at once: 5 on a 1 kg body gives 5 m/s upward.
        rb.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
    }

    void OnCollisionEnter(Collision collision)
    {
    }
}
