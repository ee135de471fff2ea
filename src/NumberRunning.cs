/*
 * Animates a Text from one number to another over several frames, with an optional prefix, suffix
 * and dot formatting. startRun picks a fixed integer step per frame, and Update applies it until
 * the target is reached, then stops and fires the callback.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using UnityEngine.Events;

public class NumberRunning:MonoBehaviour {

	public Text text;

	public double numFrom;
	public double numTo;

	public string prefix;
	public string suffix;

	public float timeRun;

	public Boolean isDotFormat = false;

	private Action _callback;
	private int _offset = 0;

	private Boolean _isRunning = false;

	void Start () {
		if(text == null) {
			text = GetComponent<Text>();
		}
	}

	void Update () {
		if(_isRunning) {
			if(_offset > 0) {
				// Stops one step short and then sets the target exactly, so it never overshoots.
				if (numFrom < numTo - _offset ) {
					numFrom += _offset;
				} else {
					numFrom = numTo;
					_isRunning = false;
					if(_callback != null) {
						_callback();
					}
				}
			} else {
				if (numFrom > numTo - _offset ) {
					numFrom += _offset;
				} else {
					numFrom = numTo;
					_isRunning = false;
					if(_callback != null) {
						_callback();
					}
				}
			}

			text.text = prefix + getNumberStr(numFrom) + suffix;
		}
	}

	public void startRun(double numFrom, double numTo, float timeRun, Action cb = null) {
		this.numFrom = numFrom;
		this.numTo = numTo;

		// Step = range / frames. Example: 100 to 40 over 0.5 at deltaTime 0.02 gives -60 / 25 =
		// -2.4, truncated to -2, so the run takes 30 frames.
		_offset = (int) ((numTo - numFrom) / (timeRun / Time.deltaTime));

		// Small ranges would truncate to 0; forcing ±1 keeps the run moving.
		if(_offset == 0 && this.numFrom < this.numTo) {
			_offset = 1;
		} else if(_offset == 0 && this.numFrom > this.numTo ) {
			_offset = -1;
		}
		_isRunning = true;
		_callback = cb;

		Debug.Log("numFrom :: " + numFrom);
		Debug.Log("numTo :: " + numTo);
		Debug.Log("offset :: " + _offset);

		// When start and target are equal, the callback runs at once and is cleared, so the stop
		// in Update does not run it again.
		if(_offset == 0 && cb != null) {
			_callback = null;
			cb();
		}
	}

	public void setText(string txt) {
		text.text = txt;
	}

	public void setPrefix(string txt) {
		this.prefix = txt;
	}

	public void setSuffic(string txt) {
		this.suffix = txt;
	}

	private string getNumberStr(double number) {
		if(isDotFormat) {
			return CommonFunction.getNumberDot(number);
		} else {
			return number + string.Empty;
		}
	}
}
