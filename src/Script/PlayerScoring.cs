/*
 * Reacts to a player's collisions. Hitting another player pushes this one away and shakes the main
 * camera, and above speed 5 it also spawns colored gibs on the other player. Hitting an Obstacle
 * above speed 6 spawns sparks, which OnCollisionStay2D keeps tuned and OnCollisionExit2D detaches.
 * Speed is cached in LateUpdate, so collision callbacks read the value from before the physics
 * step that produced the contact.
 */
using UnityEngine;

public class PlayerScoring : MonoBehaviour 
{
    private string lastHit;
    private float colForce = 200, impactReductionModifier = 5;
    private CameraShake shakeScript;
    public GameObject sparksPrefab, gibsPrefab;
    private Rigidbody2D rigid;
    private GameObject sparks, gibs;
    private Vector2 velocityVector;
    private float speed;
    public AudioSource concrete;
	
    void Start()
    {        
        // This only logs, and only when the object is not named as one of the four players; it
        // sets no per-player state.
        switch (name)
        {            
            case "Blue":
                break;
            case "Red":
                break;
            case "Green":
                break;
            case "Yellow":                
                break;
            default:
                Debug.Log("There is a player script on something that's not a player");
                break;
        }    
        shakeScript = Camera.main.GetComponent<CameraShake>();

        rigid = gameObject.GetComponent<Rigidbody2D>();        
    }
    
    void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            lastHit = col.gameObject.name;
            // Pushes away along the offset from the other player, scaled by 200 times this body's
            // current speed divided by 5. For example, an offset of 1 and a speed of 10 give a
            // force of 400.
            rigid.AddForce((transform.position - col.transform.position) * colForce * rigid.velocity.magnitude / impactReductionModifier);

            //camerashake:
            if (speed > 1 && speed < 40)
            {
                // Speed 20 gives 20 * 0.1 / 5 = 0.4, which CameraShake fades out over 0.4 s.
                shakeScript.shakeIntesity = (speed * 0.1f) / impactReductionModifier;
            }
            
            //blood effect:
            if (speed > 5)
            {
                // Gibs are parented to the other player, whose velocity Gibs reads for its
                // starting emission, and they face from this player toward it.
                gibs = Instantiate(gibsPrefab, col.transform.position, Quaternion.LookRotation(col.transform.position - transform.position), col.transform) as GameObject;

                switch (col.gameObject.name)
                {
                    case "Blue":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.cyan;
                        break;
                    case "Red":
                        gibs.GetComponent<ParticleSystem>().startColor = new Color(1, 0.33f, 0);
                        break;
                    case "Green":
                        gibs.GetComponent<ParticleSystem>().startColor = new Color(0, 1, 0.42f);
                        break;
                    case "Yellow":
                        gibs.GetComponent<ParticleSystem>().startColor = Color.yellow;
                        break;
                    default:
                        Debug.Log("Not real");
                        break;
                }
            }
        }

        //Spark Effect
        if (col.gameObject.tag == "Obstacle" && speed > 6)
        {            
            if (speed > 10)
            {
                concrete = gameObject.GetComponent<AudioSource>();
            }
            
            // Sparks start at the first contact point, parented to this player and oriented along
            // its velocity; speed 8 gives emission 800 and particle speed 80. The sparks field
            // holds only the latest instance.
            sparks = Instantiate(sparksPrefab, col.contacts[0].point, Quaternion.LookRotation(Vector3.forward, rigid.velocity), transform) as GameObject;
            var sparkEmission = sparks.GetComponent<ParticleSystem>().emission;
            sparkEmission.rate = speed * 100;
            sparks.GetComponent<ParticleSystem>().startSpeed = speed * 10;
        }
    }
    void OnCollisionStay2D (Collision2D col)
    {
        if (col.gameObject.tag != "Player" && sparks)
        {
            var sparkEmission = sparks.GetComponent<ParticleSystem>().emission;
            // While contact lasts, the rate tracks speed up to a cap of 1000, and particle speed
            // equals body speed.
            sparkEmission.rate = Mathf.Clamp(speed * 100, 0, 1000);
            sparks.GetComponent<ParticleSystem>().startSpeed = speed;
        }
    }
    void OnCollisionExit2D(Collision2D col)
    {
        if (col.gameObject.tag != "Player" && sparks)
        {
            // Detaching leaves the sparks where they are. Sparks then sees no parent and stops
            // emitting, and the object is destroyed a second later.
            Destroy(sparks, 1);
            sparks.transform.parent = null;            
        }
    }

    void LateUpdate()
    {        
        speed = rigid.velocity.magnitude;
        velocityVector = rigid.velocity;
    }
}
