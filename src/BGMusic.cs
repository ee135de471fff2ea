using UnityEngine;
using SimpleJSON;
using System;

public class BGMusic : MonoBehaviour {

    // MARK: - Property
    const string bg_music_name = "bg_music_data";

    private int index;
    private JSONArray totalNotes;

    public GameController gameController;

    // MARK: - Lifecycle
    private void Start () {
        index = 0;
        createListNote ();
	}

    /// <summary>
    /// Each call plays one block: every note in it starts together, each with its own length.
    /// </summary>
    public void playNextNote () {
        JSONArray notes = getNextNotes ();
        /// Play all notes in JSONArray
        for (int i = 0; i < notes.Count; i++) {
            int noteID = notes[i]["note_id"].AsInt;
            float tempo = notes[i]["length"].AsFloat;
            gameController.playSound(noteID, tempo);
        }
    }

    #region Create ListNote
    private void createListNote () {
        string jsonDataFile = string.Empty;

        // Read JSON file from bundle Resource
        try {
            jsonDataFile = (Resources.Load (bg_music_name) as TextAsset).text;
            JSONNode jsonData = JSON.Parse (jsonDataFile);
            totalNotes = jsonData ["notes"].AsArray;
        } catch (System.IO.IOException ex) { 
            Debug.LogError(ex.ToString()); 
        }
    }

    /// <summary>
    /// Wraps to block 0 after the last one, so the melody loops forever. Needs createListNote to
    /// have run first.
    /// </summary>
    public JSONArray getNextNotes () {
        /// Reload when all notes are played.
        if (index >= totalNotes.Count)
            index = 0;

        /// Get one block (play all notes in this block at the same time)
        JSONArray notes = totalNotes [index].AsArray;
        index++;
        return notes;
    }

    #endregion
}
