using UnityEngine;

public class CustomDebug : MonoBehaviour {

    public class p {
        public static string pDocument;

        /// <summary>
        /// Every message is also appended to pDocument, which grows for the life of the process.
        /// </summary>
        public static void log(string text) {
            pDocument += "\n" + text;
            Debug.Log(text + " PikaDebug ");
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		
	}

	public static void Log(string text) {
		CustomDebug.p.log(text);
	}

}
