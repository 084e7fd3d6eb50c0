/*
 * Drives one of four players according to the object's name. Start picks that player's input axes
 * and aiming triangle. Update aims the triangle, rolls and pushes the body, handles jumping and
 * dashing, and removes the player below y -50 by setting the dead flag on the triangle's
 * RespawnScript. Blue aims at the object named Cursor; the others aim with the right stick.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour 
{
    private string playerColor, xAxis, RStickX, RStickY, jump, dash, triName;
    private GameObject pointer;
    private Rigidbody2D rigid;
    private float jumpPower = 400;
    private bool inAir, inAirDash, hasJumped = false, hasDashed = false;
    private float timeStamp;
    private float cooldown = 0;
  
	void Start() 
    {              
        // The name must be one of the four colors; it selects the numbered input axes and the
        // triangle object looked up below.
        switch (name)
        {
            case "Blue":
                xAxis = "Horizontal1";
                RStickX = "RStickX1";
                RStickY = "RStickY1";
                jump = "Jump1";
                dash = "Dash1";
                triName = "Blue Triangle";
                break;
            case "Red":
                xAxis = "Horizontal2";
                RStickX = "RStickX2";
                RStickY = "RStickY2";
                jump = "Jump2";
                dash = "Dash2";
                triName = "Red Triangle";
                break;
            case "Green":
                xAxis = "Horizontal3";
                RStickX = "RStickX3";
                RStickY = "RStickY3";
                jump = "Jump3";
                dash = "Dash3";
                triName = "Green Triangle";
                break;
            case "Yellow":
                xAxis = "Horizontal4";
                RStickX = "RStickX4";
                RStickY = "RStickY4";
                jump = "Jump4";
                dash = "Dash4";
                triName = "Yellow Triangle";
                break;
            default:
                Debug.Log("There is a player script on something that's not a player");
                break;
        }

        rigid = gameObject.GetComponent<Rigidbody2D>();
        pointer = GameObject.Find(triName);
    }

    void Update() 
    { 
        //Pointer method             
        if (name == "Blue")
        {
            // Places the triangle just in front of the player and turns its up axis toward the aim
            // direction. It then moves the triangle one unit along that axis, so it circles the
            // player at radius one.
            pointer.transform.position = transform.position + new Vector3(0, 0, -1);
            pointer.transform.rotation = Quaternion.LookRotation(Vector3.forward, GameObject.Find("Cursor").transform.position - transform.position);
            pointer.transform.Translate(Vector2.up, Space.Self);
        }
        else
        {
            pointer.transform.position = transform.position + new Vector3(0, 0, -1);
            pointer.transform.rotation = Quaternion.LookRotation(Vector3.forward, new Vector3(Input.GetAxis(RStickX), -Input.GetAxis(RStickY), -1).normalized);
            pointer.transform.Translate(Vector2.up, Space.Self);
        }

        //Movement
        if(rigid.angularVelocity < 500 && rigid.angularVelocity > -500)
        {            
            // Input applies only while spin stays under 500 degrees per second in either
            // direction. A positive axis gives negative (clockwise) torque and a rightward push.
            rigid.AddTorque(Input.GetAxis(xAxis) * Time.deltaTime * -500);       
            rigid.AddForce(Vector2.left * Input.GetAxis(xAxis) * Time.deltaTime * -500);
        }
        
        //JumpReset
        if (rigid.IsTouchingLayers())
        {
            // IsTouchingLayers with no mask counts contact with a collider on any layer as
            // grounded, and the timestamp records the last grounded frame.
            inAir = false;
            hasJumped = false;
            hasDashed = false;
            timeStamp = Time.time;
        }
        else
        {
            inAirDash = true;
            // inAir turns true only 0.3 s after leaving the ground, so a jump just after walking
            // off a ledge does not use up the air jump.
            if (timeStamp < Time.time - .3f)
            {
                inAir = true;
            }
        }
        
        //Jump
        if (Input.GetButtonDown(jump) && !hasJumped) 
        {
            // Zeroing vertical speed first makes each jump the same height, whether the player is
            // rising or falling.
            rigid.velocity = new Vector2(rigid.velocity.x, 0);
            rigid.AddForce(Vector2.up * jumpPower);  
            
            // A jump from the air sets hasJumped, which allows one air jump per ground contact.
            if(inAir)
                hasJumped = true;
        }		
        
        //Dash
        if(Input.GetAxis(dash) > .3f && !hasDashed && cooldown < Time.time)
        {
            // A dash trigger past 0.3 gives an impulse of 50 toward the pointer, which sits one
            // unit from the player in the aim direction.
            rigid.AddForce(50 * (pointer.transform.position - transform.position).normalized, ForceMode2D.Impulse);
            cooldown = Time.time + 1.5f;

            if (inAirDash)
                hasDashed = true;
        }

        // This is true for the first 0.5 s of the 1.5 s cooldown, so drag 5 brakes the dash
        // briefly.
        if(cooldown - 1 > Time.time)
        {
            rigid.drag = 5;
        }
        else
        {
            rigid.drag = 0;
        }

        if(transform.position.y < -50)
        {
            pointer.GetComponent<RespawnScript>().dead = true;
            Destroy(gameObject);
        }
    }   
}
