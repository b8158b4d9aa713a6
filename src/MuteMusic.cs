using UnityEngine;

public class MuteMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // This reads the music flag only once, when the object starts.
        gameObject.audio.mute = !MainScript.GetPlayMusic();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
