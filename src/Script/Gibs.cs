/*
 * Fades a blood particle burst: emission starts at the parent's speed times 100 and falls by 5000
 * per second. For example, speed 12 gives 1200, which reaches zero after 0.24 s, and the effect
 * then detaches from its parent.
 */
using UnityEngine;

public class Gibs : MonoBehaviour
{
    private ParticleSystem system;
    

    void Start()
    {
		system = gameObject.GetComponent<ParticleSystem>();
        system.emissionRate = transform.parent.GetComponent<Rigidbody2D>().velocity.magnitude* 100;
    }

    void Update()
    {
        system.emissionRate -= Time.deltaTime * 5000;

        if (system.emissionRate <= 0)
        {
            transform.parent = null;
        }
    }
}
