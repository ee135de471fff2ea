/*
 * Drives the scrolling song list: it unlocks songs in one pass per song-data version, builds the
 * rows for the chosen tab and serves them to an EnhancedScroller as its delegate. The order of
 * songData.listSong is the unlock chain, because a song may open when the song before it has
 * enough stars. loadListSong fills listSongs and sets the index field; the scroller then calls
 * GetNumberOfCells, GetCellView and GetCellViewSize, which read both. In the all-songs tab a
 * placeholder row with id "text_notice" can be inserted before the first song that is still out of
 * reach.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class ListSongController : MonoBehaviour, IEnhancedScrollerDelegate
{
	/// <summary>
	/// The order here is the order UpdateNewSongData adds songs to SongData, so it sets row numbers
	/// and which song counts as previous or next when unlocking.
	/// </summary>
	public static string[] listSongIds = new string[]
	{
		"katy-perry_part-of-me", 
		"katy-perry_the-one-that-got-away",
		"katy-perry_california-gurls",
		"katy-perry_firework",
		"katy-perry_et", 
		"katy-perry_last-friday-night",
		"katy-perry_wide-awake",
		"katy-perry_roar",
		"katy-perry_dark-horse",
		"katy-perry_birthday", 
		"katy-perry_unconditionally", 
		"katy-perry_circle-the-drain",
		"katy-perry_walking-on-air",
		"katy-perry_rise",
		"katy-perry_chained-to-the-rhythm",
		"katy-perry_bon-appetit",
		"katy-perry_witness",
		"bruno-mars_24k-magic",
		"bruno-mars_count-on-me",
		"bruno-mars_finesse",
		"bruno-mars_grenade", 
		"bruno-mars_it-will-rain", 
		"bruno-mars_just-the-way-you-are", 
		"bruno-mars_locked-out-of-heaven",
		"bruno-mars_marry-you",
		"bruno-mars_thats-what-i-like",
		"bruno-mars_the-lazy-song",
		"bruno-mars_treasure",
		"bruno-mars_versace-on-the-floor", 
		"bruno-mars_when-i-was-your-man", 
		"bts_dna",
		"bts_mic-drop", 
		"charlie-puth_one-call-away", 
		"charlie-puth_we-dont-talk-anymore",
		"charlie-puth_attention",
		"charlie-puth_how-long",
		"charlie-puth_if-you-leave-me-now",
		"charlie-puth_change", 
		"despacito",
		"drake_gods-plan", 
		"drake_fake-love", 
		"drake_hold-on-were-going-home",
		"drake_hotline-bling", 
		"drake_one-dance", 
		"drake_passionfruit", 
		"drake_signs", 
		"drake_take-care",
		"ed-sheeran_perfect", 
		"ed-sheeran_shape-of-you", 
		"ed-sheeran_thinking-out-loud",
		"ed-sheeran_photograph", 
		"ed-sheeran_afire-love", 
		"ed-sheeran_all-of-the-stars", 
		"ed-sheeran_bloodstream", 
		"ed-sheeran_castle-on-the-hill", 
		"ed-sheeran_dont", 
		"ed-sheeran_galway-girl", 
		"ed-sheeran_give-me-love", 
		"ed-sheeran_hands-of-gold", 
		"ed-sheeran_happier", 
		"ed-sheeran_how-would-you-feel", 
		"ed-sheeran_i-see-fire", 
		"ed-sheeran_kiss-me", 
		"ed-sheeran_lego-house", 
		"ed-sheeran_one",
		"ed-sheeran_save-myself", 
		"ed-sheeran_sing", 
		"ed-sheeran_small-bump", 
		"ed-sheeran_supermarket-flowers", 
		"ed-sheeran_the-a-team", 
		"ed-sheeran_the-simpsons-cameo", 
		"ed-sheeran_touch-and-go", 
		"fifth-harmony_worth-it",
		"fifth-harmony_im-in-love-with-a-monster",
		"fifth-harmony_work-from-home",
		"fifth-harmony_write-on-me",
		"harry-styles_dont-let-me-go",
		"harry-styles_sign-of-the-times",
		"harry-styles_sweet-creature",
		"justin-bieber_all-around-the-world", 
		"justin-bieber_all-that-matters", 
		"justin-bieber_as-long-as-you-love-me", 
		"justin-bieber_baby", 
		"justin-bieber_beauty-and-a-beat", 
		"justin-bieber_boyfriend", 
		"justin-bieber_company", 
		"justin-bieber_die-in-your-arms", 
		"justin-bieber_fa-la-la", 
		"justin-bieber_friends", 
		"justin-bieber_heartbreaker", 
		"justin-bieber_ill-show-you", 
		"justin-bieber_love-me-like-you-do", 
		"justin-bieber_love-yourself", 
		"justin-bieber_mistletoe", 
		"justin-bieber_never-say-never", 
		"justin-bieber_nothing-like-us", 
		"justin-bieber_pray", 
		"justin-bieber_purpose", 
		"justin-bieber_she-dont-like-the-lights", 
		"justin-bieber_sorry", 
		"justin-bieber_that-should-be-me", 
		"justin-bieber_the-christmas-song", 
		"justin-bieber_the-feeling", 
		"justin-bieber_what-do-you-mean", 
		"niall-horan_this-town", 
		"niall-horan_slow-hands", 
		"niall-horan_too-much-to-ask", 
		"niall-horan_on-the-loose",
		"nicki-minaj_starships", 
		"nicki-minaj_super-bass",
		"nicki-minaj_fly",
		"nicki-minaj_right-by-my-side",
		"one-direction_what-makes-you-beautiful", 
		"one-direction_one-thing",
		"one-direction_forever-young",
		"one-direction_they-dont-know-about-us",
		"one-direction_little-things",
		"one-direction_i-want",               
		"one-direction_more-than-this",
		"one-direction_live-while-were-young",
		"one-direction_moments",
		"one-direction_kiss-you",
		"one-direction_best-song-ever",
		"one-direction_gotta-be-you",
		"one-direction_story-of-my-life",
		"one-direction_one-way-or-another",
		"one-direction_you-and-i",
		"one-direction_over-again",
		"one-direction_up-all-night",
		"one-direction_na-na-na",
		"one-direction_steal-my-girl",
		"one-direction_night-changes",
		"one-direction_drag-me-down",
		"one-direction_18",
		"one-direction_fireproof",
		"one-direction_midnight-memories",
		"one-direction_perfect",
		"one-direction_if-i-could-fly",
		"one-direction_history",
		"one-direction_love-you-goodbye", 
		"one-direction_infinity",
		"one-direction_end-of-the-day", 
		"one-direction_i-want-to-write-you-a-song",
		"taylor-swift_you-belong-with-me",
		"taylor-swift_22", 
		"taylor-swift_all-too-well", 
		"taylor-swift_back-to-december", 
		"taylor-swift_bad-blood", 
		"taylor-swift_begin-again", 
		"taylor-swift_blank-space", 
		"taylor-swift_call-it-what-you-want",
		"taylor-swift_enchanted", 
		"taylor-swift_everything-has-changed", 
		"taylor-swift_eyes-open", 
		"taylor-swift_fearless",
		"taylor-swift_getaway-car", 
		"taylor-swift_gorgeous", 
		"taylor-swift_i-knew-you-were-trouble", 
		"taylor-swift_last-christmas", 
		"taylor-swift_look-what-you-made-me-do", 
		"taylor-swift_love-story", 
		"taylor-swift_mean", 
		"taylor-swift_mine", 
		"taylor-swift_new-years-day", 
		"taylor-swift_ours", 
		"taylor-swift_out-of-the-woods", 
		"taylor-swift_ready-for-it", 
		"taylor-swift_red", 
		"taylor-swift_sad-beautiful-tragic", 
		"taylor-swift_safe-sound", 
		"taylor-swift_shake-it-off", 
		"taylor-swift_sparks-fly", 
		"taylor-swift_speak-now", 
		"taylor-swift_state-of-grace", 
		"taylor-swift_style",
		"taylor-swift_sweeter-than-fiction", 
		"taylor-swift_teardrops-on-my-guitar", 
		"taylor-swift_the-story-of-us", 
		"taylor-swift_the-way-i-loved-you", 
		"taylor-swift_we-are-never-ever-getting-back-together", 
		"taylor-swift_white-horse", 
		"taylor-swift_wildest-dreams",
		"zayn_i-dont-wanna-live-forever",
		"the-greatest-showman_never-enough",
		"the-greatest-showman_a-million-dreams",
		"the-greatest-showman_from-now-on",
		"the-greatest-showman_rewrite-the-stars",
		"the-greatest-showman_the-greatest-show",
		"the-greatest-showman_this-is-me",
		"the-greatest-showman_tightrope",
		"rihanna_unfaithful",
		"rihanna_california-king-bed",
		"rihanna_we-found-love",
		"rihanna_diamonds",
		"rihanna_stay",
		"rihanna_love-the-way-you-lie-part-2",
		"rihanna_only-girl",
		"rihanna_umbrella",
		"rihanna_you-da-one",
		"rihanna_whats-my-name",
		"rihanna_where-have-you-been",
		"rihanna_what-now",
		"rihanna_four-five-seconds",
		"rihanna_rude-boy",
		"rihanna_work",
		"rihanna_american-oxygen",
		"rihanna_close-to-you",
		"rihanna_kiss-it-better",
		"rihanna_nothing-is-promised",
		"rihanna_love-on-the-brain",
		"rihanna_sledgehammer",
		"wolfgang-amadeus-mozart_twinkle-twinkle-little-star",
		"johann-pachelbel_pachelbels-canon",
		"ludwig-van-beethoven_fur-elise",
		"ludwig-van-beethoven_moonlight-sonata-3rd-movement",
		"ludwig-van-beethoven_moonlight-sonata",
		"ludwig-van-beethoven_ode-to-joy",
		"ludwig-van-beethoven_symphony-no-5",
		"wolfgang-amadeus-mozart_eine-kleine-nachtmusik",
		"wolfgang-amadeus-mozart_sonata-no16-k545-1st-movement",
		"wolfgang-amadeus-mozart_sonata-no16-k545-2nd-movement",
		"wolfgang-amadeus-mozart_turkish-march"
	};

	/// <summary>
	/// Static initializers run in textual order, so listSongIds already holds its values when its
	/// first entry is copied here; that entry is unlocked from the start.
	/// </summary>
	public static string[] listSongIdsDefaultUnlock = new string [] {
		listSongIds[0]
	};

	/// <summary>
	/// Tab codes stored in currentTab; its initial 0 matches neither until loadListSong runs.
	/// </summary>
	public const int ALL_SONGS = 1;
	public const int FAVOURITE_SONGS = 2; 

	public EnhancedScroller scroller;
	public SongUI songPrefab;
	public SongUI textNoticeSongPrefab;

	public SongData songData;

	/// <summary>
	/// Rows actually shown; in the all-songs tab it may hold one placeholder Song whose id is
	/// "text_notice" and whose other fields are empty.
	/// </summary>
	public List<Song> listSongs = new List<Song>();
	public int currentTab = 0;

	/// <summary>
	/// Data index of the placeholder row in listSongs; 9999 means there is none, so no real row
	/// matches it in GetCellViewSize.
	/// </summary>
	private int index = 9999;

 	private void Start() {
		// Only shuffles a copy of listSongIds and logs it; the song order used by the game is
		// unchanged.
		if (Application.isEditor && GameConfig.AUTO_PLAY) {
			RandomListSong ();
		}

		// The unlock pass runs once per SONG_DATA_VERSION. Raising it makes it run again for
		// existing players.
		if (!GameStatic.ins.isSetupStatusListSong (GameConfig.SONG_DATA_VERSION)) {
			// The version is marked as done before the loop, so the pass is not repeated even for
			// songs that stay locked.
			GameStatic.ins.setupStatusListSong (GameConfig.SONG_DATA_VERSION);

			// check status of song from high score
			foreach (Song song in songData.listSong) {
				// default status
				if (CommonFunction.checkArrayContainString (listSongIdsDefaultUnlock, song.id)) {
					GameStatic.ins.setSongStatus (song.id, 1);
					continue;
				}

				// check high score of current song, if star >= 2 => unlock it
				if (GameStatic.getHighScoreStar (song.id) >= GameConfig.NUMBER_STAR_TO_UNLOCK_SONG) {
					GameStatic.ins.setSongStatus (song.id, 1);
					continue;
				}

				// check the previous song
				Song lastSong = getPreviousSong (song.id);
				if (lastSong == null) {
					continue;
				}
				// check high score
				if (GameStatic.getHighScoreStar (lastSong.id) >= GameConfig.NUMBER_STAR_TO_UNLOCK_SONG) {
					GameStatic.ins.setSongStatus (song.id, 1);
					continue;
				}
			}

			// The list is built from Start only on the run that performs the unlock pass; on other
			// runs Start leaves listSongs empty.
			loadListSong (ALL_SONGS);
		}
	}

	/// <summary>
	/// Clears songData and refills it in listSongIds order, reading each song's name and singer
	/// from a LevelData created from its id.
	/// </summary>
	public static void UpdateNewSongData (ref SongData songData) {
		songData.ClearData ();
		for (var i = 0; i < listSongIds.Length; i++) {
			var songId = listSongIds[i];
			Debug.Log ("Load song " + songId);
			var level = new LevelData (songId);

			songData.AddSong (level.songName, level.singer, songId);
		}
	}

	public void loadListSong (int listSongType) {
		currentTab = listSongType;
		// Falls back to the shared songData when none was assigned in the inspector.
		if (songData == null) {
			songData = GameStatic.ins.songData;
		}

		listSongs.Clear ();
		// Reset before rebuilding so a placeholder position from an earlier tab does not shift
		// numbers or sizes.
		index = 9999;
		int scrollToSongIndex = 0;

		if (listSongType == ALL_SONGS) {
			int textNoticeIndex = -1;
			for (int i = 0; i < songData.listSong.Count; i++) {
				var song = songData.listSong [i];
				// add text notice
				// first song will not require top 3
				if (textNoticeIndex == -1 && i > 0) {
					var highScoreStar = GameStatic.getHighScoreStar (song.id);
					var numberAdsUnlock = GameConfig.NUMBER_ADS_TO_UNLOCK_SONG - GameStatic.ins.getNumberAdsOfSong (song.id);
					var isUnlock = GameStatic.ins.isSongUnlock (song.id);
					var hightScoreOfPrevSong = GameStatic.getHighScoreStar (songData.listSong [i - 1].id);

					// The placeholder goes before the first song that is locked, short of the star
					// threshold itself, still needs ads, and whose previous song is short too; for
					// songs A, B, C with only B meeting this, listSongs becomes A, notice, B, C
					// and index is 1.
					if (!isUnlock && highScoreStar < GameConfig.NUMBER_STAR_TO_UNLOCK_SONG && numberAdsUnlock > 0 && hightScoreOfPrevSong < GameConfig.NUMBER_STAR_TO_UNLOCK_SONG) {
						textNoticeIndex = i;
						index = i;
						listSongs.Add (new Song ("text_notice", string.Empty, string.Empty));
					}
				}
				listSongs.Add (song);
			}
			// getFirstSongLock indexes songData.listSong, but the placeholder never comes before
			// the first locked song, so the row before it sits at the same index in listSongs.
			scrollToSongIndex = getFirstSongLock();
		} else if (listSongType == FAVOURITE_SONGS) {
			foreach (Song song in songData.listSong) {
				if (GameStatic.ins.isFavoriteSong (song.id)) {
					listSongs.Add (song);
				}
			}
		}

		// The delegate must be set before ReloadData, which asks it for the cell count and views.
		scroller.Delegate = this;
		scroller.ReloadData ();
		// jump to the first locked song
		scroller.JumpToDataIndex (scrollToSongIndex, 0f, 0f, true, EnhancedScroller.TweenType.easeInOutQuad, 2f);
	}

	#region EnhancedScroller API
	/// <summary>
	/// Returns the notice prefab for the placeholder row and a filled song cell for every other
	/// row.
	/// </summary>
	public EnhancedScrollerCellView GetCellView (EnhancedScroller scroller, int dataIndex, int cellIndex) {
		Song song = listSongs [dataIndex];
		if (song.id.Equals ("text_notice")) {
			var textNoticeCellView = scroller.GetCellView (textNoticeSongPrefab) as SongUI;
			return textNoticeCellView;
		}
		SongUI cellView = scroller.GetCellView (songPrefab) as SongUI;

		int highScore = GameStatic.getHighScoreStar (song.id);

		// Ads left is 0 when the Song's own unlock flag is set; otherwise it is the required
		// number minus the ads already watched for that song.
		int numberOfAdds = song.unlock ? 0 : GameConfig.NUMBER_ADS_TO_UNLOCK_SONG - GameStatic.ins.getNumberAdsOfSong (song.id);

		bool isFavorite = GameStatic.ins.isFavoriteSong (song.id);

		// Rows before the placeholder show dataIndex + 1, rows after it show dataIndex, so song
		// numbers skip the placeholder: with the notice at 1, rows 0, 2 and 3 show 1, 2 and 3.
		int index = dataIndex >= this.index ? dataIndex : dataIndex + 1;

		bool isUnlock = GameStatic.ins.isSongUnlock (song.id);

		cellView.SetInfo (index.ToString (), song.songName, song.singer, highScore, song.id, numberOfAdds, isFavorite, isUnlock);

		return cellView;
	}

	public int GetNumberOfCells (EnhancedScroller scroller) {
		return listSongs.Count;
	}

	/// <summary>
	/// The placeholder row is 200 units tall and song rows 276; with index 9999 every row is 276.
	/// </summary>
	public float GetCellViewSize (EnhancedScroller scroller, int dataIndex) {
		if (index == dataIndex) {
			return 200;
		}
		return 276;
	}

	#endregion

	/// <summary>
	/// Gives 0 when the song has no previous song, the same as a song with no stars.
	/// </summary>
	public int getStarOfLastSong (string songID) {
		var song = getPreviousSong (songID);
		if (song == null) {
			return 0;
		}
		return GameStatic.getHighScoreStar (song.id);
	}

	/// <summary>
	/// Gives 0 for the last song or an unknown id.
	/// </summary>
	public int getStarOfNextSong (string songID) {
		var song = getNextSong (songID);
		if (song == null) {
			return 0;
		}
		return GameStatic.getHighScoreStar (song.id);
	}

	/// <summary>
	/// Linear search over songData.listSong; null when the id is missing.
	/// </summary>
	public Song getSongByID (string songID) {
		foreach (Song song in songData.listSong) {
			if (song.id.Equals(songID)) {
				return song;
			}
		}
		return null;
	}

	/// <summary>
	/// Starting at 1 means the first song never matches and yields null.
	/// </summary>
	public Song getPreviousSong (string songID) {
		for (int i = 1; i < songData.listSong.Count; i++) {
			Song song = songData.listSong [i];
			if (song.id.Equals(songID)) {
				return songData.listSong[i-1];
			}
		}
		return null;
	}

	/// <summary>
	/// Stopping before the last entry means the last song never matches and yields null.
	/// </summary>
	public Song getNextSong (string songID) {
		for (int i = 0; i < songData.listSong.Count - 1; i++) {
			Song song = songData.listSong [i];
			if (song.id.Equals(songID)) {
				return songData.listSong[i+1];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the index of the song just before the first locked one, so that unlocked song is in
	/// view; for unlocked, unlocked, locked it returns 1, and it returns 0 when the first song is
	/// locked or none are.
	/// </summary>
	public int getFirstSongLock () {
		for (int i = 0; i < songData.listSong.Count; i++) {
			if (!GameStatic.ins.isSongUnlock(songData.listSong[i].id)) {
				return i == 0 ? 0 : i - 1;
			}
		}

		return 0;
	}

	#region Random List Song by Suggest
	/// <summary>
	/// Builds a random order by drawing and removing ids from a copy until it is empty; the result
	/// is only written to the log as quoted, comma-separated ids.
	/// </summary>
	private void RandomListSong () {
		List<string> old_songs = new List<string>(listSongIds);
		List<string> newSong = new List<string>();

		string str = string.Empty;

		while (old_songs.Count > 0) {
			int temp_index = UnityEngine.Random.Range(0, old_songs.Count);
			newSong.Add(old_songs[temp_index]);

			str += "\"" + old_songs[temp_index] + "\",";

			// A line break follows the entry drawn while 9, 19, 29 and so on ids remain, so breaks
			// come every ten entries.
			if (old_songs.Count % 10 == 9)
				str += "\n";
			
			old_songs.RemoveAt(temp_index);
		}

		Debug.Log (str);
	}
	#endregion
}
