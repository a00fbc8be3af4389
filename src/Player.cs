/*
 * Drives the player: it faces the mouse, plays the walking sound when movement starts or stops,
 * hides "sombra" sprites while inside them, shows hint panels near furniture and items, and
 * collects photo items with Space into fotos. The inimigo script reads and empties that list.
 * Canvas children are used by index: 0 is the item image with its own child image, 1 the item hint
 * and 2 the furniture hint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public AudioSource caminhandoAudio;
    public bool carta = false;
    public Transform _camera, _playerPosition;
    public bool interacao;

    /// <summary>
    /// Collected photos, deactivated while held; inimigo pops the last entry to hide it in a drawer
    /// again.
    /// </summary>
    public List<GameObject> fotos = new List<GameObject>();
    public Sprite portaretrato;
    public GameObject canvass;

    public bool audiotrue;
    // Start is called before the first frame update
    void Start()
    {
        audiotrue = true;
        caminhandoAudio = GetComponent<AudioSource>();
        // Both images start fully transparent so CrossFadeAlpha can fade them in later.
        canvass.transform.GetChild(0).GetComponent<Image>().canvasRenderer.SetAlpha(0f);
        canvass.transform.GetChild(0).GetChild(0).GetComponent<Image>().canvasRenderer.SetAlpha(0f);
    }
    private void FixedUpdate()
    {
        // The sound starts once when the player starts to move and once when it stops.
        if ((Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) && audiotrue)
        {
            caminhandoAudio.Play();
            Debug.Log("uma");
            audiotrue = false;
        }
        if (Input.GetAxis("Horizontal") == 0 && Input.GetAxis("Vertical") == 0 && !audiotrue)
        {
            caminhandoAudio.Play();
            audiotrue = true;
            Debug.Log("duas");
        }
        faceMouse();
        // Checked every physics step, so at four photos MostrarPortaRetrato is queued
        // repeatedly; each queued call schedules fim, which loads the end scene.
        if(fotos.Count == 4)
        {
            Invoke("MostrarPortaRetrato",2f);
        }
    }
    void faceMouse()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector2 direction = new Vector2(
            mousePos.x - this.transform.position.x,
            mousePos.y - this.transform.position.y);
        // Setting up to the 2D direction turns the object so its local Y axis points at the
        // cursor.
        this.transform.up = direction;
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "sombra")
        {
            Color colSombra = col.GetComponent<SpriteRenderer>().color;
            // Alpha 0 hides the shadow while the player is in it; OnTriggerExit2D restores alpha
            // 1.
            colSombra.a = 0f;
            col.GetComponent<SpriteRenderer>().color = colSombra;
        }
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag == "moveis")
        {
            canvass.transform.GetChild(2).gameObject.SetActive(true);
        }
        if (col.tag == "Item")
        {
            canvass.transform.GetChild(1).gameObject.SetActive(true);
            // GetKey counts Space while held, not only on the press.
            if (Input.GetKey(KeyCode.Space))
            {
                canvass.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(4f, 3.0f, false);
                canvass.transform.GetChild(0).GetChild(0).GetComponent<Image>().CrossFadeAlpha(4f, 3.0f, false);
                canvass.transform.GetChild(0).GetComponent<Image>().sprite = col.GetComponent<PegaItem>().img;
                if (col.gameObject.GetComponent<PegaItem>().retrato)
                {
                    fotos.Add(col.gameObject);
                    // The picked photo leaves the scene until inimigo reactivates it inside a
                    // drawer.
                    fotos[fotos.Count-1].SetActive(false);
                    // Photo pickups hide the panels after 3 seconds; other items only fade when
                    // the player leaves their trigger.
                    Invoke("EsconderPainel",3f);
                    // Keeps that cabinet's drawer from re-enabling the item collider now that the
                    // photo is taken.
                    col.GetComponent<PegaItem>().armarioemqueesta.GetComponent<AbrirGaveta>().ativarItem = false;
                }
            }

        }
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "sombra")
        {
            Color colSombra = col.GetComponent<SpriteRenderer>().color;
            colSombra.a = 1f;
            col.GetComponent<SpriteRenderer>().color = colSombra;
        }
        if (col.tag == "Item")
        {
            canvass.transform.GetChild(1).gameObject.SetActive(false);
            canvass.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0f, 1.5f, false);
            canvass.transform.GetChild(0).GetChild(0).GetComponent<Image>().CrossFadeAlpha(0f, 1.5f, false);
        }
        if (col.tag == "moveis")
        {
            canvass.transform.GetChild(2).gameObject.SetActive(false);
        }
    }
    void EsconderPainel()
    {
        canvass.transform.GetChild(1).gameObject.SetActive(false);
        canvass.transform.GetChild(0).GetComponent<Image>().CrossFadeAlpha(0f, 1.5f, false);
        canvass.transform.GetChild(0).GetChild(0).GetComponent<Image>().CrossFadeAlpha(0f, 1.5f, false);
    }
    void MostrarPortaRetrato()
    {
        // Shows the frame sprite in the item image; scene 2 loads three seconds later.
        canvass.transform.GetChild(0).GetComponent<Image>().sprite = portaretrato;
        Invoke("fim",3f);
    }
    void fim()
    {
        SceneManager.LoadScene(2);
    }
}
