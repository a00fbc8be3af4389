using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drawer that slides between two anchor children while open or closed; E inside the trigger
/// toggles it, and it closes by itself after 5 seconds open.
/// </summary>
public class AbrirGaveta : MonoBehaviour
{
    public GameObject gaveta;
    public float speed;

    public bool abertofechad;
    public bool ativarItem;
    float tempo=0;
    // E pressed since the last physics step, and E that this step's trigger contact may use once.
    bool apertouE, usarE;
    // Start is called before the first frame update
    void Start()
    {
    }

    private void FixedUpdate()
    {
        usarE = apertouE;
        apertouE = false;
    }

    // Update is called once per frame
    private void Update()
    {
        apertouE |= Input.GetKeyDown(KeyCode.E);
        // The timer only runs while open, so the drawer shuts 5 seconds after it was opened.
        if (tempo>=5)
        {
            abertofechad = false;
            tempo = 0;
        }
        if (abertofechad)
        {
            tempo += Time.deltaTime;
            // Child 0 of this object is the open anchor; Lerp by deltaTime*speed eases toward it
            // without ever quite arriving.
            gaveta.transform.position = Vector3.Lerp(gaveta.transform.position, this.transform.GetChild(0).transform.position, Time.deltaTime * speed);
            if (ativarItem)
            {
                // The item collider is only reachable while the drawer is open, so a hidden photo
                // cannot be picked up through a closed drawer.
                gaveta.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        else
        {
            tempo = 0;
            gaveta.transform.position = Vector3.Lerp(gaveta.transform.position, this.transform.GetChild(1).transform.position, Time.deltaTime * speed);
            if (ativarItem)
            {
                gaveta.transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Toggling fires on key-down while anything stays in the trigger, not only the player.
    /// </summary>
    private void OnTriggerStay2D(Collider2D col)
    {
        if (usarE) {
            usarE = false;
            abertofechad = !abertofechad;
        }
    }
}
