/*
 * Swings a door by slerping portaGb toward 90 or 0 degrees on Z, toggled by E inside its trigger
 * once the swing is near an end. a records the starting state; after 6 seconds away from it the
 * door goes back and fecha plays.
 */
using UnityEngine;

public class porta : MonoBehaviour
{
    public GameObject portaGb;
    public float Xspeed;
    public bool abertofechado;
    public AudioSource abre;
    public AudioSource fecha;
    public float temp;
    public bool a;
    // E is read each frame and handed to the next physics step's trigger contact, once.
    bool apertouE, usarE;

    // Start is called before the first frame update
    void Start()
    {
        // Any inspector value for abre is replaced by this object's AudioSource; fecha stays as
        // assigned.
        abre = gameObject.GetComponent<AudioSource>();
        if (!abertofechado)
        {
            a = true;
        }
        else
        {
            a = false;
        }
    }

    void FixedUpdate()
    {
        usarE = apertouE;
        apertouE = false;
    }

    // Update is called once per frame
    void Update()
    {
        apertouE |= Input.GetKeyDown(KeyCode.E);
        if (abertofechado == true)
        {
            if (a)
            {
                temp += Time.deltaTime;
            }
            portaGb.transform.rotation = Quaternion.Slerp(portaGb.transform.rotation, Quaternion.Euler(0,0,90), Time.deltaTime * Xspeed);
        }
        else
        {
            
            if (!a)
            {
                temp += Time.deltaTime;
            }

            portaGb.transform.rotation = Quaternion.Slerp(portaGb.transform.rotation,Quaternion.Euler(0,0,0), Time.deltaTime * Xspeed);
        }
        // Both branches return the door to its starting state, so a door that started open reopens
        // here while still playing fecha.
        if (temp >= 6)
        {
            if (a)
            {
                abertofechado = false;
                temp = 0;
                fecha.Play();
            }
            else
            {
                abertofechado = true;
                temp = 0;
                fecha.Play();
            }
        }
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        if (usarE)
        {
            usarE = false;
            abre.Play();

            // A toggle is taken only near the end of a swing, such as 88 to 90 degrees when open
            // or 0 to 3 when closed.
            if(portaGb.transform.localEulerAngles.z>=88 && abertofechado)
            {
                abertofechado = false;
                temp = 0;
            }
            if (portaGb.transform.localEulerAngles.z <= 3 && !abertofechado)
            {
                abertofechado = true;
                temp = 0;
            }
        }
        
    }
}
