/*
 * Loops every AudioClip found in a Resources folder named Music on one AudioSource: Awake loads
 * the list, Start plays entry 0, and Update moves to the next entry when the current one nears its
 * end, wrapping after the last.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {

    public Object[] myPlaylist;

    public AudioSource _audio;
    AudioClip thisTrack;

    public int audioIndex;

    void Awake()
    {
        _audio = GetComponent<AudioSource>();

        myPlaylist = Resources.LoadAll("Music", typeof(AudioClip));

    }

    // Use this for initialization
    void Start () {

       audioIndex = 0;

       thisTrack = myPlaylist[audioIndex] as AudioClip;

        _audio.clip = thisTrack;

        PlayAudio();

        Debug.Log(thisTrack.length);

    }

    // Update is called once per frame
    void Update () {
        Debug.Log(_audio.time);

        thisTrack = myPlaylist[audioIndex] as AudioClip;

        // The one-second margin means a 30-second clip is switched at 29 seconds.
        if (_audio.time >= thisTrack.length - 1.0f)
        {
            audioIndex++;

            Debug.Log(audioIndex);

            if (audioIndex >= myPlaylist.Length)
            {
                audioIndex = 0;
            }

            PlayAudio();
        }
    }

    public void PlayAudio()
    {
        _audio.clip = myPlaylist[audioIndex] as AudioClip;

        _audio.Play();
    }

    public void SwitchClip()
    {
        // Update resets thisTrack to the clip at audioIndex each frame, so this advances only
        // while that clip is loaded; the modulo wraps, so index 2 of 3 goes to 0.
        if (_audio.clip == thisTrack)
        {
            audioIndex = (audioIndex + 1) % myPlaylist.Length;
            PlayAudio();
        }
    }
}
