/*
 * Each frame, copies one enemy's current health into a slider whose maximum is set from that enemy
 * at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthHUD : MonoBehaviour
{
    public Slider healthBar;
    public EnemyAI enemy; // 적의 EnemyAI 스크립트 참조

    void Start()
    {
        healthBar.maxValue = enemy.maxHealth;
        healthBar.value = enemy.maxHealth;
    }

    void Update()
    {
        healthBar.value = enemy.GetCurrentHealth();
    }
}
