using UnityEngine;

/// <summary>
/// One hiding spot: the drawer a photo is parented to and the cupboard whose AbrirGaveta controls
/// it.
/// </summary>
public class pontosArmarios : MonoBehaviour
{
    public GameObject gaveta;
    public GameObject armario;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
