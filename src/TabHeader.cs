/*
 * Two-state tab visual: setActive shows one of two child objects and colours the optional label,
 * and Start applies the inspector value.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class TabHeader : MonoBehaviour
{

	public Boolean active = false;

	public GameObject objActive;
	public GameObject objInActive;

	public Text text;


	void Start ()
	{
		setActive (active);
	}

	public void setActive (Boolean isActive)
	{
		active = isActive;
		objActive.SetActive (active);
		objInActive.SetActive (!active);


		if (text != null) {
			text.color = active ? GameConfig.mainColor : GameConfig.disableColor;
		}
	}
}
