/*
 * Editor-creatable asset that holds the song list. ClearData replaces the list, and AddSong
 * appends an entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Update", menuName = "Data/SongList", order = 1)]
public class SongData : ScriptableObject {
    public List<Song> listSong;
    public SongData() {
    }

    public void ClearData () {
        listSong = new List<Song>();
    }

    public void AddSong (string name, string singer, string id) {
        // Song takes the id first, then name and singer.
        Song song = new Song(id,name, singer, false);
        listSong.Add(song);
    }
}
