using UnityEngine;

/// <summary>
/// Moves a fixed distance per physics step in local space, so speed depends on the fixed timestep.
/// </summary>
public class PlayerControler : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.A))
        {
            // Translate is local by default, and the player faces the mouse, so keys move relative
            // to facing.
            this.transform.Translate(-speed,0,0);
        }
        if (Input.GetKey(KeyCode.D))
        {
            this.transform.Translate(speed, 0, 0); 
        }
        if (Input.GetKey(KeyCode.W))
        {
            this.transform.Translate(0, speed, 0);
        }
        if (Input.GetKey(KeyCode.S))
        {
            this.transform.Translate(0, -speed, 0);
        }
    }
}
