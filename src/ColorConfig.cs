/*
 * Tints the Image, Text and SpriteRenderer on the same GameObject with one of the shared
 * GameConfig colours, once, when the object starts. The first true flag, checked in the order
 * main, button, brighter, darker, picks the colour; later flags are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorConfig : MonoBehaviour
{
	/// <summary>
	/// Defaults to true, so the other flags only take effect when this is switched off; with every
	/// flag false nothing is recoloured.
	/// </summary>
	public bool isMain = true;
	
	public bool isButton;
	public bool isBrighter;
	public bool isDarker;
	// Use this for initialization
	void Start () {
		if (isMain) {
			// change color
			if (GetComponent<Image>() != null) {
				GetComponent<Image>().color = GameConfig.mainColor;
			}
			if (GetComponent<Text>() != null) {
				GetComponent<Text>().color = GameConfig.mainColor;
			}
			if (GetComponent<SpriteRenderer>() != null) {
				GetComponent<SpriteRenderer>().color = GameConfig.mainColor;
			}
		} else if (isButton) {
			GetComponent<SpriteRenderer>().color = GameConfig.buttonColor;
		} else if (isBrighter) {
			if (GetComponent<Image>() != null) {
				GetComponent<Image>().color = GameConfig.brighterColor;
			}
			if (GetComponent<Text>() != null) {
				GetComponent<Text>().color = GameConfig.brighterColor;
			}
			if (GetComponent<SpriteRenderer>() != null) {
				GetComponent<SpriteRenderer>().color = GameConfig.brighterColor;
			}
		} else if (isDarker) {
			if (GetComponent<Image>() != null) {
				GetComponent<Image>().color = GameConfig.darkerColor;
			}
			if (GetComponent<Text>() != null) {
				GetComponent<Text>().color = GameConfig.darkerColor;
			}
			if (GetComponent<SpriteRenderer>() != null) {
				GetComponent<SpriteRenderer>().color = GameConfig.darkerColor;
			}
		}
	}
}
