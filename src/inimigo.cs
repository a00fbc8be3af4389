/*
 * Moves the enemy along its local right axis and, once the player holds a photo, jumps it at set
 * times to a random spawn point under pontos with a new heading. A linecast to its first child
 * spots the player, after which it keeps facing the player with its collider off. Touching the
 * player sends the last photo back to a random drawer; holding none after having held some loads
 * scene 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class inimigo : MonoBehaviour
{
    public Component[] componentess;
    public GameObject pontos,pontosFotos;
    public bool GameOver;
    public Player scriptp;

    public GameObject PlayerObg;
    public float speed;

    public bool rayInimigo;
    public float rotacao;
    int ponto,proximoSalto;
    float t;

    float angle;
    RaycastHit2D hit;
    public Transform pos;
    // Start is called before the first frame update
    private void Start()
    {
        // Four calls hide up to four photos already listed at start, last first; each returns
        // early on an empty list.
        EsconderItem();
        EsconderItem();
        EsconderItem();
        EsconderItem();
        proximoSalto = 10;
    }
    private void Update()
    {
        t += Mathf.Abs(Time.deltaTime);
        this.transform.Translate(Vector3.right * Time.deltaTime * speed);
        if (scriptp.fotos.Count>0)
        {
            GameOver = true;
            // Every 10 seconds (proximoSalto grows by 10) it jumps to one of ten spawn points;
            // point 9 forces heading 270 and speed 10.
            if (t >= proximoSalto) {
                ponto = Random.Range(0, 10);
                if (ponto==9)
                {
                    rotacao = 270;
                    speed = 10;
                }
                else
                {
                    speed = 3;
                    rotacao = Random.Range(0, 360);
                }
                this.transform.GetComponent<Collider2D>().enabled = true;
                transform.position = pontos.transform.GetChild(ponto).transform.position;
                this.transform.localEulerAngles = new Vector3(0, 0, rotacao);
                rayInimigo = false;
                proximoSalto += 10;
            }
        }
        else if(GameOver)
        {
            // GameOver stays true from the first frame with photos, so losing every photo
            // afterwards leads here.
            SceneManager.LoadScene(0);
        }
        if (rayInimigo)
        {
            this.transform.GetComponent<Collider2D>().enabled = false;

            angle = Mathf.Atan2(PlayerObg.transform.position.y - transform.position.y, PlayerObg.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }
    }
    private void FixedUpdate()
    {
            // The arguments after the end point are a layer mask of 1, so only layer 0 is hit, and
            // a depth range of 0 to 10.
            hit = Physics2D.Linecast(transform.position, transform.GetChild(0).transform.position, 1, 0, 10);
            if (hit.collider != null && hit.collider.gameObject.tag == "Player") {
            rayInimigo = true;
        }
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // && binds tighter than ||, so walls always turn the enemy while furniture turns it only
        // when the player is not spotted.
        if (col.gameObject.tag == "parede" || col.gameObject.tag == "moveis"&&!rayInimigo)
        {
            rotacao = Random.Range(0, 360);

            this.transform.localEulerAngles = new Vector3(0, 0, rotacao);
        }
    }
    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.gameObject.tag == "parede" || col.gameObject.tag == "moveis" && !rayInimigo)
        {
            rotacao = Random.Range(0, 360);

            this.transform.localEulerAngles = new Vector3(0, 0, rotacao);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            t = 0;
            // With t and proximoSalto both 0, the next Update jumps at once if photos remain.
            proximoSalto = 0;
            EsconderItem();
        }
    }
    void EsconderItem()
    {
        // Takes the last photo collected; with an empty list there is none to take.
        int ultima = scriptp.fotos.Count - 1;
        if (ultima <= -1)
        {
            return;
        }
        if (scriptp.fotos[ultima] != null) {
            // Integer Random.Range excludes the upper bound, giving spots 0 to 20, so pontosFotos
            // needs 21 children with pontosArmarios.
            int esconderijo = Random.Range(0, 21);
            GameObject foto = scriptp.fotos[ultima];
            foto.SetActive(true);
            foto.transform.position = pontosFotos.transform.GetChild(esconderijo).transform.position;
            // Parenting to the drawer makes the photo move with it as AbrirGaveta opens and closes
            // it.
            foto.transform.parent = pontosFotos.transform.GetChild(esconderijo).GetComponent<pontosArmarios>().gaveta.transform;
            foto.transform.localPosition = new Vector3(0, 0, -2);
            foto.GetComponent<PegaItem>().armarioemqueesta = pontosFotos.transform.GetChild(esconderijo).GetComponent<pontosArmarios>().armario;
            scriptp.fotos.Remove(foto);

            // Lets that cabinet's AbrirGaveta enable the item collider while its drawer is open.
            pontosFotos.transform.GetChild(esconderijo).GetComponent<pontosArmarios>().armario.GetComponent<AbrirGaveta>().ativarItem = true;
        }
    }
}
