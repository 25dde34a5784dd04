using UnityEngine;

/// <summary>
/// Player shot: direct hit damage to an Enemy, then area damage in explosionRadius.
/// </summary>
public class Projectile : MonoBehaviour
{
    public float damage = 25f; // 적 직격 시 주는 피해량 (에디터에서 조정 가능)
    public float explosionDamage = 15f; // 주변 폭발 데미지 (에디터에서 조정 가능)
    public float explosionRadius = 3f; // 폭발 범위 (에디터에서 조정 가능)
    public GameObject explosionEffectPrefab; // 폭발 이펙트 (에디터에서 조정 가능)

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log($"⚡ 플레이어 투사체 충돌: {collision.gameObject.name}, 태그: {collision.gameObject.tag}");

        if (collision.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("💥 적에게 직격!");
            EnemyAI enemy = collision.gameObject.GetComponent<EnemyAI>();
            if (enemy != null)
            {
                enemy.TakeDamage(damage);
            }
        }

        // Explodes on every collision, whatever it hit.
        Explode(); // 직격 후 즉시 폭발
    }

    void Explode()
    {
        Debug.Log("🔥 투창 폭발!");

        // 폭발 이펙트 생성
        if (explosionEffectPrefab != null)
        {
            GameObject explosion = Instantiate(explosionEffectPrefab, transform.position, Quaternion.identity);

            // 🔹 폭발 이펙트의 크기를 `explosionRadius`에 맞게 조정
            explosion.transform.localScale = new Vector3(explosionRadius * 2, explosionRadius * 2, explosionRadius * 2);

            Destroy(explosion, 2f); // 이펙트 제거
        }

        // 폭발 범위 내 적들에게 데미지
        Collider[] hitEnemies = Physics.OverlapSphere(transform.position, explosionRadius);

        foreach (Collider nearbyObject in hitEnemies)
        {
            if (nearbyObject.CompareTag("Enemy"))
            {
                Debug.Log($"💥 폭발 범위 내 적 {nearbyObject.name}이(가) 피해를 입음!");

                EnemyAI enemy = nearbyObject.GetComponent<EnemyAI>();
                if (enemy != null)
                {
                    enemy.TakeDamage(explosionDamage);
                }
            }
        }

        Destroy(gameObject); // 투창 제거
    }

    void OnDrawGizmosSelected()
    {
        // 폭발 범위 표시
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }
}
