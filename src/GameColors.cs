/*
 * Maps a count to a box color by bucket. The first five values each get their own entry, and wider
 * ranges share later entries. The static ins is set in Start, so it is null before then.
 */
using UnityEngine;

public class GameColors : MonoBehaviour {

    public static GameColors ins;

    public Color[] boxColors;

	// Use this for initialization
	void Start () {
        ins = this;
    }

    /// <summary>
    /// Lookup example: 25 falls in the "&lt; 30" bucket and takes boxColors[8]. Values of 0 or
    /// below reach the "&lt; 10" branch, giving index 5. The highest index used is 13, so boxColors
    /// needs 14 entries.
    /// </summary>
    public Color getBoxColor(int number) {
        if (number == 1) {
            return boxColors[0];
        }
        else if (number == 2) {
            return boxColors[1];
        }
        else if (number == 3) {
            return boxColors[2];
        }
        else if (number == 4)
        {
            return boxColors[3];
        }
        else if (number == 5)
        {
            return boxColors[4];
        }
        else if (number < 10)
        {
            return boxColors[5];
        }
        else if (number < 15)
        {
            return boxColors[6];
        }
        else if (number < 20)
        {
            return boxColors[7];
        }
        else if (number < 30)
        {
            return boxColors[8];
        }
        else if (number < 40)
        {
            return boxColors[9];
        }
        else if (number < 50)
        {
            return boxColors[10];
        }
        else if (number < 70)
        {
            return boxColors[11];
        }
        else if (number < 100)
        {
            return boxColors[12];
        }
        else {
            return boxColors[13];
        }
    }
}
