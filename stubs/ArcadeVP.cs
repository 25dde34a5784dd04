// Stand-in for the vehicle asset's controller (ArcadeVP): while W is held it drives its body along its
// forward (S backs) up to a top speed, which ApplySlow lowers for a while; carVelocity is the body's
// velocity in the vehicle's own axes.
using UnityEngine;

namespace ArcadeVP
{
    public class ArcadeVehicleController : MonoBehaviour
    {
        const float topSpeed = 20f, acceleration = 10f;

        public Vector3 carVelocity;
        float slowMultiplier = 1f, slowUntil;
        Rigidbody rb;

        void Start()
        {
            rb = GetComponent<Rigidbody>();
        }

        void FixedUpdate()
        {
            float top = Time.time < slowUntil ? topSpeed * slowMultiplier : topSpeed;
            float input = Input.GetKey(KeyCode.W) ? 1f : Input.GetKey(KeyCode.S) ? -1f : 0f;
            float speed = Vector3.Dot(rb.velocity, transform.forward);
            rb.velocity += transform.forward * (Mathf.Clamp(speed + input * acceleration * Time.deltaTime, -top, top) - speed);
            carVelocity = Quaternion.Inverse(transform.rotation) * rb.velocity;
        }

        public void ApplySlow(float multiplier, float duration)
        {
            slowMultiplier = multiplier;
            slowUntil = Time.time + duration;
        }
    }
}
