using UnityEngine;

/// <summary>
/// F triggers a melee hit within a sphere and cone and spawns a moving spear effect.
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    public Transform attackPoint; // 공격이 시작되는 지점 (플레이어 앞)
    public float attackRange = 5f; // 공격 범위 (에디터에서 조정 가능)
    public float attackAngle = 180f; // 공격 시야각 (에디터에서 조정 가능)
    public int attackDamage = 30; // 공격력 (에디터에서 조정 가능)
    public GameObject attackEffectPrefab; // 공격 이펙트 프리팹 (Attack_Charge.fbx 적용)
    public Rigidbody playerRigidbody; // 플레이어의 Rigidbody (공격 방향 판별용)

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F)) // "F" 키 입력 시 근접 공격 발동
        {
            PerformMeleeAttack();
        }
    }

    void PerformMeleeAttack()
    {
        Debug.Log("⚔️ 근접 공격 발동!");

        // ✅ 플레이어 이동 방향 계산 (이전 이동 방향 유지)
        Vector3 moveDirection = playerRigidbody.velocity;

        // ✅ 공격 이펙트 생성 및 방향에 맞게 이동 + 크기 조정
        if (attackEffectPrefab != null)
        {
            GameObject spear = Instantiate(attackEffectPrefab, attackPoint.position, attackPoint.rotation);

            // 🔹 투창 크기를 `attackRange`에 맞게 조정
            spear.transform.localScale = new Vector3(attackRange, attackRange, attackRange);

            Rigidbody spearRb = spear.GetComponent<Rigidbody>();
            if (spearRb != null)
            {
                spearRb.velocity = moveDirection; // 투창을 이동 방향으로 발사
            }

            // The spear is destroyed after 1.5 seconds even if it has not collided.
            Destroy(spear, 1.5f); // 1.5초 후 자동 삭제
        }

        // ✅ 공격 범위 (구체) 내 모든 콜라이더 감지
        Collider[] hitEnemies = Physics.OverlapSphere(attackPoint.position, attackRange);

        foreach (Collider enemy in hitEnemies)
        {
            if (enemy.CompareTag("Enemy")) // 감지된 오브젝트가 적이면
            {
                Vector3 directionToEnemy = (enemy.transform.position - attackPoint.position).normalized;
                
                // ✅ 공격 방향과 적의 위치 비교해서 부채꼴 시야각 적용
                if (Vector3.Angle(transform.forward, directionToEnemy) <= attackAngle / 2)
                {
                    Debug.Log($"🎯 {enemy.name}가 공격을 받음!");
                    // 적 스크립트를 가져와 체력 감소 처리
                    EnemyAI enemyAI = enemy.GetComponent<EnemyAI>();
                    if (enemyAI != null)
                    {
                        enemyAI.TakeDamage(attackDamage);
                    }
                }
            }
        }
    }

    // ✅ 씬 뷰에서 공격 범위 표시 (디버깅용)
    void OnDrawGizmosSelected()
    {
        if (attackPoint == null) return;

        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(attackPoint.position, attackRange);
    }
}
