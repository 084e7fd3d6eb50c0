/*
 * Moves the camera to follow the average position of every object tagged Player, clamped to x from
 * -10 to 10 and y from 0 to 100. Update rebuilds the player list each frame. A change in the
 * player count starts a timed Slerp from the camera's current spot. ResetCam then writes the
 * position every frame, from startPos toward that target, or toward the origin when no players
 * remain.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour 
{
    private GameObject[] players;
    private Vector3 averagePos;
    private Vector3 startPos;
    private int lastPlayerLength;
    private float lerp;
    private bool start = true;

    void Start() 
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        lastPlayerLength = players.Length;
    }

    void Update()
    {
        if (Input.GetButtonDown("Reset"))
        {
            Application.Quit();
        }

        players = GameObject.FindGameObjectsWithTag("Player");
        averagePos = Vector3.zero;

        for (int i = 0; i < players.Length; i++)
        {
            averagePos += players[i].transform.position;            
        }
        
        averagePos /= players.Length;
        averagePos = new Vector3(Mathf.Clamp(averagePos.x, -10, 10), Mathf.Clamp(averagePos.y, 0, 100), 1);

        if(players.Length > 0 && players.Length == lastPlayerLength)
        {
            transform.position = new Vector3(averagePos.x, averagePos.y, -10);
        }
        else if (start)
        {
            // A count change opens a new transition only when the previous one has finished (start
            // is true), so startPos is not re-captured mid-glide.
            lerp = 0;
            startPos = transform.position;
            start = false;
        }
        lastPlayerLength = players.Length;

        ResetCam();
    }

    void ResetCam()
    {
        if (players.Length > 0)
        {
            transform.position = Vector3.Slerp(startPos, new Vector3(averagePos.x, averagePos.y, -10), lerp);
        }
        else
        {
            transform.position = Vector3.Slerp(startPos, new Vector3(0, 0, -10), lerp);
        }        
        // Slerp clamps t to 1, so after one second of frames the result equals the target and
        // start is set again.
        lerp += Time.deltaTime;
        if (lerp >= 1)
        {
            start = true;
        }
    }
}
