using UnityEngine;
using ArcadeVP;

/// <summary>
/// Enemy shot: slows the player's vehicle on hit and is destroyed on any collision or melee
/// trigger.
/// </summary>
public class EnemyProjectile : MonoBehaviour
{
    public float speed = 20f; // 투사체 속도
    public GameObject explosionEffect; // 벽에 충돌 시 폭발 효과
    public float slowMultiplier = 0.5f; // 감속 비율
    public float slowDuration = 2f; // 감속 유지 시간

    private Rigidbody rb;
    private Transform player; // 플레이어의 Transform

    void Start()
    {
        rb = GetComponent<Rigidbody>();

        // 씬에서 "Player" 태그를 가진 오브젝트를 찾기
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");

        if (playerObj != null)
        {
            player = playerObj.transform;

            // 플레이어 방향으로 투사체 발사
            Vector3 directionToPlayer = (player.position - transform.position).normalized;
            transform.forward = directionToPlayer; // 투사체 방향 설정
            // This overrides whatever velocity the spawner gave, and aims at the Player-tagged
            // object rather than the spawner's target.
            rb.velocity = directionToPlayer * speed; // 투사체 속도 적용
        }
        else
        {
            Debug.LogError("🚨 플레이어를 찾을 수 없습니다! Player 태그를 확인하세요.");
            Destroy(gameObject); // 플레이어를 찾을 수 없으면 투사체 삭제
        }

        // Lifetime cap of 5 seconds if nothing is hit; Destroy on an already-destroyed object is
        // harmless.
        Destroy(gameObject, 5f); // 5초 후 자동 삭제
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log($"🚀 적 투사체 충돌 감지: {collision.gameObject.name}, 태그: {collision.gameObject.tag}");

        // 플레이어와 충돌 시 감속 효과 + 폭발
        if (collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("💥 플레이어가 적의 투사체에 맞음!");
            
            // ArcadeVehicleController 감속 효과 적용
            ArcadeVehicleController playerVehicle = collision.gameObject.GetComponent<ArcadeVehicleController>();
            if (playerVehicle != null)
            {
                // Only applies if the Player-tagged object itself carries the vehicle controller,
                // not a parent.
                playerVehicle.ApplySlow(slowMultiplier, slowDuration);
            }

            Explode();
        }
        // 벽이나 땅에 충돌 시 즉시 삭제
        else if (collision.gameObject.CompareTag("Wall") || collision.gameObject.CompareTag("Ground"))
        {
            Debug.Log("🧱 적 투사체가 벽이나 땅과 충돌! → 삭제됨");
            Explode();
        }
        // 플레이어의 투사체와 충돌 시 적 투사체도 삭제
        else if (collision.gameObject.CompareTag("Projectile"))
        {
            Debug.Log("⚡ 적 투사체가 플레이어의 투사체와 충돌! → 삭제됨");
            // Removes the other Projectile-tagged object without running its own explosion damage.
            Destroy(collision.gameObject); // 플레이어의 투사체 삭제
            Explode(); // 적 투사체도 삭제
        }
        else
        {
            Debug.Log("❌ 기타 오브젝트와 충돌 → 삭제됨");
            Explode();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Melee hits need a trigger collider tagged MeleeAttack; a solid collider would go through
        // OnCollisionEnter instead.
        if (other.CompareTag("MeleeAttack"))
        {
            Debug.Log("⚔️ 적 투사체가 플레이어의 근접 공격에 맞음! → 삭제됨");
            Explode();
        }
    }

    void Explode()
    {
        if (explosionEffect != null)
        {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
        }

        Destroy(gameObject); // 투사체 제거
    }
}
