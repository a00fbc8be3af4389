using UnityEngine;

/// <summary>
/// Data on a pickable item: the sprite shown, whether it counts as a photo, and its current
/// cupboard.
/// </summary>
public class PegaItem : MonoBehaviour
{
    public bool retrato;
    public Sprite img;

    /// <summary>
    /// Set by the enemy when it hides the item, read by the player on pickup.
    /// </summary>
    public GameObject armarioemqueesta;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
