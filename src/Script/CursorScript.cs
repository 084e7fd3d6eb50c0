/*
 * Hides and confines the system cursor, and each frame moves this object to the mouse's world
 * position at z -1.
 */
using UnityEngine;

public class CursorScript : MonoBehaviour
{   
    private Camera cam;

	void Start() 
    {
        cam = Camera.main;
	}

    void Update() 
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Confined;

        Vector3 realWorldPoint = cam.ScreenToWorldPoint(Input.mousePosition);
        
        transform.position = new Vector3(realWorldPoint.x, realWorldPoint.y, -1);
    }
}
