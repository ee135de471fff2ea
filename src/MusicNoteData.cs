/*
 * MusicNoteData holds one note event. isPlayed is set by BoxBase's note lookups so a note sounds
 * once, and reset clears it and isGenerate for reuse. The shorter constructors leave offsetTime
 * and sizeY at 0. SegmentData groups a segment's timing, speed and notes in one object.
 */
using System.Collections;
using UnityEngine;

public class MusicNoteData {
    public float startTime;
    public int id;
    public int vol;
    public float noteLength;
    public int offsetTime;
    public float sizeY;

    public bool isGenerate;
    public bool isPlayed;

    public MusicNoteData() { }

    public MusicNoteData(int id, int vol, float time_start, float length)
    {
        this.id = id;
        this.vol = vol;
        startTime = time_start;
        noteLength = length;
        isPlayed = false;
        isGenerate = false;
    }

    public MusicNoteData(int id, int vol, float time_start, float length, int offset_time)
    {
        this.id = id;
        this.vol = vol;
        startTime = time_start;
        noteLength = length;
        offsetTime = offset_time;
        isPlayed = false;
        isGenerate = false;
    }

    public MusicNoteData(int id, int vol, float time_start, float length, int offset_time, float size_y)
    {
        this.id = id;
        this.vol = vol;
        startTime = time_start;
        noteLength = length;
        offsetTime = offset_time;
        sizeY = size_y;
        isPlayed = false;
        isGenerate = false;
    }

    /// <summary>
    /// Must run before the same note objects are replayed, since the BoxBase lookups skip any note
    /// already marked isPlayed.
    /// </summary>
    public void reset() {
        isPlayed = false;
        isGenerate = false;
    }

    public void log() {
        Debug.Log("note :: " + id + " - startTime :: " + startTime 
            + " - noteLength :: " + noteLength
            + " - vol :: " + vol
            + " - sizeY :: " + sizeY);
    }
}

/// <summary>
/// Holds the same timing, speed and note fields that LevelData stores under Hashtable keys for each
/// segment.
/// </summary>
public class SegmentData {
    public int startTime;
    public int endTime;
    public int offsetTime;
    public float speed;
    public ArrayList listNotes;

    public SegmentData() { }

    public SegmentData(int startTime, int endTime, int offsetTime, float speed, ArrayList listNotes) {
        this.startTime = startTime;
        this.endTime = endTime;
        this.offsetTime = offsetTime;
        this.speed = speed;
        this.listNotes = listNotes;
    }
}
