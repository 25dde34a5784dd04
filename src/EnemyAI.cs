using UnityEngine;

/// <summary>
/// Chases along its own forward axis at a speed chosen by distance to the player, sways sideways
/// and fires on a fixed interval.
/// </summary>
public class EnemyAI : MonoBehaviour
{
    public Transform player; // 플레이어 (기준점)
    public float moveSpeed = 10f; // 적 기본 이동 속도
    public float maxSpeed = 30.5f; // 최대 속도
    public float acceleration = 20f; // 가속도 (에디터에서 조정 가능)
    public float deceleration = 5f; // 감속도
    public float detectionRange = 100f; // 플레이어 감지 범위
    public float attackRange = 2f; // 투사체 발사 범위
    public float fireRate = 3f; // 투사체 발사 간격
    public float knockbackForce = 50f; // 넉백 세기
    public GameObject enemyProjectilePrefab; // 적 투사체 프리팹
    public Transform firePoint; // 발사 위치
    public float projectileSpeed = 20f; // 투사체 속도
    public float maxHealth = 100f; // 최대 체력 (에디터에서 조정 가능)
    public float lateralMoveRange = 2f; // 좌우 흔들림 범위 (작은 흔들림)
    public float baseMoveSpeed = 5f; // 기본 이동 속도
    
    private float nextFireTime;
    private float currentHealth;
    private Rigidbody rb;
    private Vector3 lateralMovementOffset; // 횡이동을 위한 오프셋

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        currentHealth = maxHealth;

        // Picks a new sideways push immediately and then every 1.5 seconds.
        InvokeRepeating(nameof(UpdateLateralMovement), 0, 1.5f); // 일정 주기로 방향 변경
    }

    void FixedUpdate()
    {
        if (player == null) return;

        float distance = Vector3.Distance(transform.position, player.position);
        // Movement always follows the enemy's own facing; the player only affects which speed is
        // used.
        Vector3 targetDirection = transform.forward; // 기준점(플레이어)을 기준으로 이동

        if (distance > detectionRange)
        {
            // Out of detection range it eases toward baseMoveSpeed using the deceleration rate.
            rb.velocity = Vector3.Lerp(rb.velocity, targetDirection * baseMoveSpeed, deceleration * Time.deltaTime);
        }
        else if (distance <= attackRange)
        {
            // Within attackRange it eases toward maxSpeed; between the two ranges it uses
            // moveSpeed.
            rb.velocity = Vector3.Lerp(rb.velocity, targetDirection * maxSpeed, acceleration * Time.deltaTime);
        }
        else
        {
            rb.velocity = Vector3.Lerp(rb.velocity, targetDirection * moveSpeed, acceleration * Time.deltaTime);
        }

        // 작은 좌우 흔들림 추가 (기준점을 중심으로)
        rb.AddForce(lateralMovementOffset, ForceMode.Acceleration);

        // 투사체 발사
        if (Time.time >= nextFireTime)
        {
            // Fires regardless of distance; attackRange only changes speed.
            ShootProjectile();
            nextFireTime = Time.time + fireRate;
        }
    }

    void UpdateLateralMovement()
    {
        // 좌우 흔들림 값 설정 (기준점을 유지하도록 작은 범위 내에서만 이동)
        float lateralDirection = Random.Range(-lateralMoveRange, lateralMoveRange);
        // Offset is along world X, not the enemy's local right, so the sway direction does not
        // turn with the enemy.
        lateralMovementOffset = new Vector3(lateralDirection, 0, 0);
    }

    public void TakeDamage(float damage)
    {
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            Die();
        }
        else
        {
            // 피격 시 넉백 효과 추가
            // Knockback pushes against the enemy's travel along its forward, at rest too.
            Vector3 knockbackDirection = -transform.forward * knockbackForce;
            rb.AddForce(knockbackDirection, ForceMode.Impulse);
        }
    }

    void Die()
    {
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Wall") || collision.gameObject.CompareTag("Ground"))
        {
            // Any wall or ground contact zeroes velocity, so the enemy stops briefly before
            // FixedUpdate lerps it back up.
            rb.velocity = Vector3.zero; // 적이 장애물/땅을 통과하지 못하도록 설정
        }
    }

    public float GetCurrentHealth()
    {
        return currentHealth;
    }

    /// <summary>
    /// Aims at the player's position at the moment of firing; no leading of a moving target.
    /// </summary>
    void ShootProjectile()
    {
        if (enemyProjectilePrefab == null || firePoint == null) return;

        GameObject projectile = Instantiate(enemyProjectilePrefab, firePoint.position, Quaternion.identity);
        Rigidbody rbProjectile = projectile.GetComponent<Rigidbody>();

        if (rbProjectile != null)
        {
            // 플레이어 방향으로 발사
            Vector3 directionToPlayer = (player.position - firePoint.position).normalized;
            rbProjectile.velocity = directionToPlayer * projectileSpeed;
        }
    }
}
