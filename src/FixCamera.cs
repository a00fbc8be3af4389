using UnityEngine;

/// <summary>
/// Keeps the camera at the offset it had from the player when the scene started.
/// </summary>
public class FixCamera : MonoBehaviour
{
    public Vector3 vec3;
    public GameObject _player;
    // Start is called before the first frame update
    void Start()
    {
        vec3 = this.transform.position - _player.transform.position;
    }

    // Update is called once per frame
    private void LateUpdate()
    {
        // LateUpdate runs after the player has moved this frame, so the camera does not lag a
        // frame behind.
        transform.position = _player.transform.position + vec3;
    }
}
