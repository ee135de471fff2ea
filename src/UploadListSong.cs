using UnityEngine;

/// <summary>
/// Holds a SongData reference only. Start and Update do nothing.
/// </summary>
public class UploadListSong : MonoBehaviour
{
	public SongData allSong;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
		
	}
}
