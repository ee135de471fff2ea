/*
 * Serializable song record with id, title, singer and unlock flag; the constructor defaults to
 * locked.
 */
using UnityEngine;

[System.Serializable]
public class Song
{
	public string songName;
	public string singer;
	public string id;
	public bool unlock;

	public Song () {}

	public Song (string id, string songName, string singer, bool unlock = false) {
		this.id = id;
		this.songName = songName;
		this.singer = singer;
		this.unlock = unlock;
	}
}
