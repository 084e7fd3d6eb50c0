/*
 * Runs on each player's aiming triangle and brings that player back. PlayerMovement sets dead when
 * its player falls; Update then waits five seconds and instantiates the Player prefab from
 * Resources, with the color name and the matching material.
 */
using UnityEngine;

public class RespawnScript : MonoBehaviour
{
    private GameObject[] players;
    private int pastPlayers;
    private string newName;
    public bool dead;
    private bool spawn;
    private Color playerColor;
    private float timer;

    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        pastPlayers = GameObject.FindGameObjectsWithTag("Player").Length;        
        // The triangle's name maps to the name the new player gets, which PlayerMovement.Start
        // then uses to pick its controls.
        switch (name)
        {
            case "Blue Triangle":
                playerColor = Color.cyan;
                newName = "Blue";
                break;
            case "Red Triangle":
                playerColor = new Color(255, 84, 0);
                newName = "Red";
                break;
            case "Green Triangle":
                playerColor = new Color(0, 255, 107);
                newName = "Green";
                break;
            case "Yellow Triangle":
                playerColor = Color.yellow;
                newName = "Yellow";
                break;
        }
    }
    void Update()
    {        
        if (dead)
        {
            dead = false;
            spawn = true;
            timer = Time.time + 5;
        }

        if(Time.time >= timer && spawn)
        {
            spawn = false;
            // Integer Random.Range excludes its maximum, so x runs from -20 to 19; y 20 drops the
            // player in from above.
            GameObject newPlayer = Instantiate(Resources.Load("Player"), new Vector3(Random.Range(-20, 20), 20, 0), transform.rotation) as GameObject;
            // Start runs only before the new object's first Update, so the name is set before
            // PlayerMovement reads it.
            newPlayer.name = newName;
            newPlayer.GetComponent<Renderer>().material = Resources.Load(newName) as Material;
        }

        pastPlayers = GameObject.FindGameObjectsWithTag("Player").Length;
    }    
}
