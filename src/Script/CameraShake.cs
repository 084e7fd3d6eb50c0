/*
 * Adds a random x and y offset of up to shakeIntesity to the object's position in LateUpdate,
 * after Update code has placed it. The intensity drops by one per second and is clamped to 0..1,
 * so a value of 0.4 dies out in 0.4 seconds.
 */
using UnityEngine;


public class CameraShake : MonoBehaviour
{
    public bool startShake;
    public float shakeIntesity;
    private int index;
    private Vector3 startPos;

    void LateUpdate()
    {
        if (startShake) 
        {
            startPos = transform.position;
            startShake = false; 
        }
                
        shakeIntesity -= Time.deltaTime;        
        shakeIntesity = Mathf.Clamp(shakeIntesity, 0f, 1f);
        RandomLerp();
    }
    void RandomLerp()
    {
        transform.position = Vector3.Lerp(startPos, transform.position + new Vector3(Random.Range(-shakeIntesity, shakeIntesity), Random.Range(-shakeIntesity, shakeIntesity), -10f), 1);
    }
}
