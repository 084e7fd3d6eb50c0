/*
 * Limits a spark effect's life: the object destroys itself after five seconds and stops emitting
 * once detached from its player or one second after it starts.
 */
using UnityEngine;

public class Sparks : MonoBehaviour 
{
    private float startTime;
	void Start()
    {
        Destroy(gameObject, 5);
        startTime = Time.time;
    }
	

	void Update() 
    {
        if (!transform.parent)
        {
            var sparkEmission = gameObject.GetComponent<ParticleSystem>().emission;
            sparkEmission.rate = 0;
        }

        if (Time.time > startTime + 1)
        {
            var sparkEmission = gameObject.GetComponent<ParticleSystem>().emission;
            sparkEmission.rate = 0;
        }
    }
}
