/*
 * Builds a level from the text asset Resources/Level/<name>, parsed with SimpleJSON. It reads song
 * metadata, speed offset, star score thresholds and note-count thresholds. The "track_1" array
 * becomes listSegments: each segment is a Hashtable of timing, speed and name, plus "notes", a
 * list of bars. Each bar is a list of note Hashtables whose "notes" and "extra_notes" hold
 * MusicNoteData objects.
 */
using System.Collections;
using System.IO;
using SimpleJSON;
using UnityEngine;

public class LevelData {
    public int minLength;
    public int maxLength;

    public int numNote;
    public int numberNoteStar1;
    public int numberNoteStar2;
    public int numberNoteStar3;
    public string songName;
    public string singer;
    public string songID;
    public int offsetSpeed;

    public int scoreStar1;
    public int scoreStar2;
    public int scoreStar3;

    public ArrayList listSegments = new ArrayList();

    public LevelData() {

    }

    public LevelData(string name) {
        string loadedLvl = string.Empty;
        try {
            Debug.Log("loadLevel :: " + name);
            // Only IOException is caught below, so any other exception from loading or parsing
            // propagates to the caller.
            loadedLvl = (Resources.Load("Level/" + name) as TextAsset).text;

            JSONNode data = JSON.Parse(loadedLvl);

            minLength = data["min_length"].AsInt;
            maxLength = data["max_length"].AsInt;
            songID = name;
            songName = data["songName"];
            singer = data["singer"];
            numNote = data["num_note"].AsInt;
            offsetSpeed = data["speed_offset"].AsInt;
            // When a score key compares equal to null, the GameConfig default is used instead.
            scoreStar1 = data["score_star_1"] == null ? GameConfig.SCORE_STAR_1 : data["score_star_1"].AsInt;
            scoreStar2 = data["score_star_2"] == null ? GameConfig.SCORE_STAR_2 : data["score_star_2"].AsInt;
            scoreStar3 = data["score_star_3"] == null ? GameConfig.SCORE_STAR_3 : data["score_star_3"].AsInt;

            // Each note threshold is the floor of numNote times a ratio. For example, 105 notes
            // with a ratio of 0.5 gives 52.
            numberNoteStar1 = Mathf.FloorToInt(numNote * GameConfig.NUMBER_NOTE_STAR_1_RATIO);
            numberNoteStar2 = Mathf.FloorToInt(numNote * GameConfig.NUMBER_NOTE_STAR_2_RATIO);
            numberNoteStar3 = Mathf.FloorToInt(numNote * GameConfig.NUMBER_NOTE_STAR_3_RATIO);

            Debug.Log("numNote :: " + numNote);

            // Clearing first keeps only this file's segments in the list.
            this.listSegments.Clear();

            JSONArray tracksArr = data["track_1"].AsArray;

            for (int i = 0; i < tracksArr.Count; i++) {
                JSONClass track = tracksArr[i].AsObject;

                Hashtable segment = new Hashtable();
                segment.Add("start_time", track["start_time"].AsInt);
                segment.Add("end_time", track["end_time"].AsInt);
                segment.Add("speed", track["speed"].AsFloat);
                segment.Add("offset_time", track["offset_time"].AsInt);
                segment.Add("segment_name", track["segment_name"]);


                ArrayList notes = new ArrayList();
                // Each element of a track's "notes" is one bar, which is itself an array of note
                // objects.
                foreach (JSONArray notesInBar in track["notes"].AsArray) {
                    ArrayList listNote = new ArrayList();
                    foreach (JSONClass note in notesInBar) {
                        ArrayList listLongNote = new ArrayList();
                        foreach (JSONClass longNote in note["notes"].AsArray) {
                            int noteID = longNote["note_id"].AsInt;
                            float startTime = longNote["start_time"].AsFloat;
                            int vol = longNote["vol"].AsInt;
                            float length = longNote["length"].AsFloat;
                            float sub_size_y = longNote["sub_size_y"].AsFloat;

                            // Main notes get offset 0, while extra notes below carry their own
                            // "offset_time".
                            MusicNoteData noteData = new MusicNoteData(noteID, vol, startTime, length, 0, sub_size_y);
                            listLongNote.Add(noteData);
                        }

                        ArrayList listShotNote = new ArrayList();
                        foreach (JSONClass shotNote in note["extra_notes"].AsArray) {
                            int noteID = shotNote["note_id"].AsInt;
                            float startTime = shotNote["start_time"].AsFloat;
                            int vol = shotNote["vol"].AsInt;
                            float length = shotNote["length"].AsFloat;
                            int offset = shotNote["offset_time"].AsInt;
                            float sub_size_y = shotNote["sub_size_y"].AsFloat;

                            MusicNoteData noteData = new MusicNoteData(noteID, vol, startTime, length, offset, sub_size_y);
                            listShotNote.Add(noteData);
                        }

                        Hashtable noteInfo = new Hashtable();
                        noteInfo.Add("num", note["num"].AsInt);
                        noteInfo.Add("length", note["length"].AsFloat);
                        noteInfo.Add("size_y", note["size_y"].AsFloat);
                        // The segment speed is copied into every note entry, so each note's
                        // Hashtable also holds the speed of its segment.
                        noteInfo.Add("speed", track["speed"].AsFloat);
                        noteInfo.Add("notes", listLongNote);
                        noteInfo.Add("extra_notes", listShotNote);

                        listNote.Add(noteInfo);
                    }

                    notes.Add(listNote);
                }
                segment.Add("notes", notes);

                this.listSegments.Add(segment);
            }
        } catch (IOException e) {

            Debug.LogError(e.ToString());

        }
    }

    public void ResetData(int trackID) {
    }
}
