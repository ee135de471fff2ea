/*
 * Walks a LevelData's segments in order and hands out one bar of notes at a time. Each segment's
 * "notes" is a list of bars. A bar is a list of note tables, each holding "notes" and
 * "extra_notes" lists of MusicNoteData. currentSegmentIndex and currentNoteIndex are a shared
 * cursor. The first note's isGenerate flag keeps a bar from being returned twice. resetData clears
 * the cursor and the flags. One overload advances on request, the other waits for the note's
 * startTime. Bonus mode builds up to NUMBER_NOTE_BONUS synthetic bars instead.
 */
using System.Collections;
using UnityEngine;


public class MusicController {
    public GameController gameController;
    public LevelData levelData;
    public int currentSegmentIndex = 0;
    public int currentNoteIndex = 0;
    public float currentSpeed = 0;
    public int currentNoteBonus = 0;
    /// <summary>
    /// Loads the level by name, then resets every note so a fresh controller starts at the first
    /// bar.
    /// </summary>
    public MusicController(string name, GameController gameController) {
        this.gameController = gameController;
        this.levelData = new LevelData(name);
        resetData();
    }

    public void resetData() {
        currentSegmentIndex = 0;
        currentNoteIndex = 0;
        currentNoteBonus = 0;
        // Every note, long and extra, gets reset. Otherwise notes flagged in an earlier pass would
        // block getNextNotes.
        foreach (Hashtable segment in this.levelData.listSegments) {
            ArrayList notes = (ArrayList)segment["notes"];
            foreach (ArrayList notesInBar in notes) {
                foreach (Hashtable note in notesInBar) {
                    ArrayList longNotes = (ArrayList)note["notes"];
                    foreach (MusicNoteData noteData in longNotes) {
                        noteData.reset();
                    }

                    ArrayList shotNotes = (ArrayList)note["extra_notes"];

                    foreach (MusicNoteData noteData in shotNotes) {
                        noteData.reset();
                    }
                }
            }
        }
    }

    public ArrayList getNextNotes(bool isBonusTime = false) {
        if (isBonusTime) {
            return getNextNotesBonusTime();
        }

        // Once all segments are used, this returns null. Unlike the time-based overload, it does
        // not call startNextRound.
        if (currentSegmentIndex >= this.levelData.listSegments.Count) {
            Debug.Log("start next round and inscrease speed");
            return null;
        }

        Hashtable segment = (Hashtable)this.levelData.listSegments[currentSegmentIndex];
        ArrayList notes = (ArrayList)segment["notes"];
        ArrayList notesInBar = (ArrayList)notes[currentNoteIndex];
        Hashtable noteInfo = (Hashtable)notesInBar[0];
        ArrayList allNote = (ArrayList)noteInfo["notes"];
        // Only the first note of the bar's first entry decides whether the whole bar has been
        // handed out.
        MusicNoteData noteData = (MusicNoteData)allNote[0];

        // A bar that is already flagged returns null and leaves the cursor where it is.
        if (!noteData.isGenerate) {
            noteData.isGenerate = true;
            currentNoteIndex++;
            // Example: in a segment with 3 bars, returning bar 2 moves the index to 3. It then
            // wraps to 0 and the next segment begins.
            if (currentNoteIndex >= notes.Count) {
                currentNoteIndex = 0;
                currentSegmentIndex++;
            }
            return notesInBar;
        }

        return null;
    }

    public ArrayList getNextNotesBonusTime() {
        // Once the bonus counter reaches NUMBER_NOTE_BONUS, every call returns null until
        // resetData clears it.
        if (currentNoteBonus >= GameController.NUMBER_NOTE_BONUS) {
            return null;
        }

        currentNoteBonus++;

        ArrayList result = new ArrayList();
        int num = 1;
        // Random.Range with int arguments excludes the maximum, so num is 1 or 2.
        num = Random.Range(1, 3);

        for (int i = 0; i < num; i++) {
            // Each synthetic entry copies the table shape of level notes, so callers can treat
            // bonus bars like normal bars.
            Hashtable noteInfo = new Hashtable();
            noteInfo.Add("num", GameController.BOX_SQUARE_BONUS);
            noteInfo.Add("speed", 1);
            noteInfo.Add("length", 240);
            noteInfo.Add("size_y", 3);
            noteInfo.Add("extra_notes", new ArrayList());

            ArrayList listLongNote = new ArrayList();
            // The first argument is the negation of BOX_SQUARE_BONUS.
            MusicNoteData noteData = new MusicNoteData(-GameController.BOX_SQUARE_BONUS, 1, 0, 240, 0, 0);

            listLongNote.Add(noteData);
            noteInfo.Add("notes", listLongNote);

            result.Add(noteInfo);
        }

        return result;
    }

    public ArrayList getNextNotes(float currentTime) {
        if (currentSegmentIndex >= this.levelData.listSegments.Count) {
            Debug.Log("start next round and inscrease speed");
            // The cursor is left unchanged here.
            gameController.startNextRound();
            return null;
        }

        Hashtable segment = (Hashtable)this.levelData.listSegments[currentSegmentIndex];
        ArrayList notes = (ArrayList)segment["notes"];
        ArrayList notesInBar = (ArrayList)notes[currentNoteIndex];
        Hashtable noteInfo = (Hashtable)notesInBar[0];
        ArrayList allNote = (ArrayList)noteInfo["notes"];
        MusicNoteData noteData = (MusicNoteData)allNote[0];

        // Example: a first note with startTime 2.5 gives null at currentTime 2.4 and the bar at
        // 2.5. Only one bar is returned per call, so several due bars come out on successive
        // calls.
        if (noteData.startTime <= currentTime && !noteData.isGenerate) {
            noteData.isGenerate = true;
            currentNoteIndex++;

            if (currentNoteIndex >= notes.Count) {
                currentNoteIndex = 0;
                currentSegmentIndex++;
            }
            return notesInBar;
        }

        return null;
    }

    private Hashtable _getCurrentSegmentByTime(float currentTime) {
        foreach (Hashtable segment in this.levelData.listSegments) {
            // The unboxing casts need the table to hold ints. The range is half-open, so with
            // start 0 and end 10, time 10 belongs to the next segment.
            int start = (int)segment["start_time"];
            int end = (int)segment["end_time"];
            if (start <= currentTime && currentTime < end) {
                return segment;
            }

        }
        return null;
    }


}
