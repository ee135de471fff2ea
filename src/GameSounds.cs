/*
 * Central audio player that uses two sources: one for background music and one for overlapping
 * one-shot effects played with PlayOneShot. Start publishes the instance in the static ins field
 * and applies the saved music and sound toggles from GameStatic.
 */
using UnityEngine;

public class GameSounds : MonoBehaviour {
    public static GameSounds ins;
    public AudioSource audioSound;
    public AudioSource audioMusic;
    public AudioClip[] boxTrigger;//thanh am khi bang vao cac box 1 2 3 4 5
    public AudioClip buttonClick;
    public AudioClip gameMusic;
    public AudioClip menuMusic;
    public AudioClip addBallMusic;
    public AudioClip gameOver;
    public BGMusic bgMusic;

    void Start() {
        // ins is only set in Start, so other scripts that read GameSounds.ins before this Start
        // runs get null.
        ins = this;
        setMusic(GameStatic.isMusicEnale());
        setSound(GameStatic.isSoundEnale());

    }

    public void setMusic(bool isEnable) {
        // Muting works by setting the volume to zero rather than stopping the source, so a clip
        // that is playing keeps playing silently.
        audioMusic.volume = isEnable ? 1 : 0;
    }

    public void setSound(bool isEnable) {
        audioSound.volume = isEnable ? 1 : 0;
    }

    public void playBoxTriggerSound(int number) {
        // Numbers 1–5 map to clips 0–4. Above that, ranges share a clip: 6–9 use 5, 10–14 use 6,
        // and 70 and up use 12. For example, 12 plays boxTrigger[6]. Zero or negative numbers fall
        // into the below-10 branch. The array needs at least 13 clips.
        if (number == 1) audioSound.PlayOneShot(boxTrigger[0]);
        else if (number == 2) audioSound.PlayOneShot(boxTrigger[1]);
        else if (number == 3) audioSound.PlayOneShot(boxTrigger[2]);
        else if (number == 4) audioSound.PlayOneShot(boxTrigger[3]);
        else if (number == 5) audioSound.PlayOneShot(boxTrigger[4]);
        else if (number < 10) audioSound.PlayOneShot(boxTrigger[5]);
        else if (number < 15) audioSound.PlayOneShot(boxTrigger[6]);
        else if (number < 20) audioSound.PlayOneShot(boxTrigger[7]);
        else if (number < 30) audioSound.PlayOneShot(boxTrigger[8]);
        else if (number < 40) audioSound.PlayOneShot(boxTrigger[9]);
        else if (number < 50) audioSound.PlayOneShot(boxTrigger[10]);
        else if (number < 70) audioSound.PlayOneShot(boxTrigger[11]);
        else if (number < 100) audioSound.PlayOneShot(boxTrigger[12]);
        else audioSound.PlayOneShot(boxTrigger[12]);

    }


    public void playGameMusic() {
        // This only stops the music source. gameMusic is not assigned or played here.
        audioMusic.Stop();
    }

    public void playMenuMusic() {
        audioMusic.clip = menuMusic;
        audioMusic.Play();
    }

    public void playNewBallAdded() {
        audioSound.PlayOneShot(addBallMusic);
    }

    public void playButtonClick() {
        // Button clicks play bgMusic's next note instead of the buttonClick clip.
        bgMusic.playNextNote();
    }
    public void playGameOver() {
        audioSound.PlayOneShot(gameOver);
    }
}
