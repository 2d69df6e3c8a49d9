/*
 * Drives the main menu: buttons start a divination or description scene, open a quick single-rune
 * reading, or switch the text language, and Escape closes whatever is open or quits. Scene changes
 * go through LoadNextLevel, which fades the loading panel and then sets the static loadFromMenu.
 * The Runes scene reads that flag together with typeDivination. runFastDivination is shared with
 * OtherGames: 0 means nothing is open, 1 the quick reading, 2 the other-games panel, and Update's
 * Escape handling branches on it.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {

	public OtherGames otherGames;
	/// <summary>
	/// Set from the pressed button's name before leaving the menu; Runes uses a value above zero to
	/// choose two or three selection slots.
	/// </summary>
	public static int typeDivination;
	public static int loadFromMenu;
	public AllText allText;
	public TweenPosition tpFastDivination;
	public UILabel labelFastDivination;
	public UISprite spriteFastDivination;
	public int runFastDivination;
	public TweenAlpha taLoading;
	public UIButton languageButton;
	public TweenPosition tpHelp;
	
	public void LoadDivination ()
	{
		// The button name's first character must be a digit: a button named "2..." gives 2.
		typeDivination = int.Parse (UIButton.current.name.Substring (0,1));
		Debug.Log (typeDivination);
		StartCoroutine (LoadNextLevel (1));
	}

	public void FastDivination ()
	{
		// The panel is reset on every call, even when the reading is already open, so the text
		// starts at the top.
		labelFastDivination.panel.transform.localPosition = Vector3.zero;
		labelFastDivination.panel.clipOffset = Vector2.zero;

		if (runFastDivination > 0)
			return;
		
		runFastDivination = 1;
		tpFastDivination.PlayForward ();
		// Picks 0–49 and pads it to two digits, e.g. 7 becomes "07", matching the runesDescription
		// keys and sprite names like "07_".
		string runeKey = Random.Range (0, 50).ToString ();
		if (runeKey.Length == 1) {
			runeKey = "0" + runeKey;
		}
		labelFastDivination.text = allText.runesDescription[runeKey];
		spriteFastDivination.spriteName = runeKey + "_";
	}

	public void CloseFastDivination ()
	{
		runFastDivination = 0;
		tpFastDivination.PlayReverse ();
	}

	public void Description ()
	{
		StartCoroutine (LoadNextLevel (2));
	}

	IEnumerator LoadNextLevel (int level){
		taLoading.PlayReverse ();
		yield return new WaitForSeconds (1.1f);
		// Set after the fade so Runes plays its entrance animation; a level of -1 quits instead of
		// loading.
		loadFromMenu = 1;
		if (level==-1)
			Application.Quit ();
		else
			Application.LoadLevel (level);
	}

	void Start ()
	{
		if (!PlayerPrefs.HasKey ("FirstRun")) {
			PlayerPrefs.SetInt("FirstRun",1);
			tpHelp.PlayForward();
		}
		if (!PlayerPrefs.HasKey ("Language")) {
			if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Ukrainian)
				PlayerPrefs.SetString ("Language", "Russian");
			else
				PlayerPrefs.SetString ("Language", "English");
		}

		switch (PlayerPrefs.GetString ("Language")) {
		case "English":
			languageButton.normalSprite = "language_en";
			Localization.language = "English";
			allText.GetTextData (2);
			break;
		case "Russian":
			languageButton.normalSprite = "language_ru";
			Localization.language = "Russian";
			allText.GetTextData (1);
			break;
		}
	}

	public void SwitchLanguage(){
		switch (UIButton.current.name) {
		case "Language_en":
			languageButton.normalSprite = "language_en";
			PlayerPrefs.SetString ("Language", "English");
			Localization.language = "English";
			allText.GetTextData (2);
			break;
		case "Language_ru":
			languageButton.normalSprite = "language_ru";
			PlayerPrefs.SetString ("Language", "Russian");
			Localization.language = "Russian";
			allText.GetTextData (1);
			break;
		default:
			break;
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(runFastDivination==1){
				CloseFastDivination ();
			}else if(runFastDivination==2){
				otherGames.HideOterGames();
				runFastDivination=0;
			}else{
				StartCoroutine (LoadNextLevel (-1));
			}
		}
	}
}
