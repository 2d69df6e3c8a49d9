/*
 * Runs a rune-drawing scene: 25 distinct runes out of 50 are dealt face down into a grid and flown
 * in from one corner. The player then taps two or three of them into slots, depending on
 * typeDivination, and AfterSelectAllRunes lists each chosen rune's description. Each rune object's
 * name, "NN_RR", carries its table index and rune id, which SelectRune reads back. Menu's static
 * typeDivination and loadFromMenu decide the slot count and whether the entrance is animated.
 * RestartDivination, ReloadScene and PreReloadScene fly the runes out and reload level 1.
 */
using UnityEngine;
using System.Collections;

public class Runes : MonoBehaviour {

	public int typeDivination = 1;
	public AllText allText;
	public Transform cloneRune;
	public Transform runesParent;
	public TweenPosition[] tpRunesOnTable;
	public bool[] selectPrepareRunes;
	public int curentSelectRune;
	public int emptySlot;
	public bool selectAvaliable;
	public TweenPosition tpRunesTable;
	public TweenPosition tpResultDescription;
	public string[] selectedRunes;
	public Transform parentResult;
	public Transform cloneResult;
	private float scaleLabel;
	public TweenAlpha taLoading;
	public TweenPosition tpButtonBack;
	public TweenPosition tpButtonSound;
	private bool readyInstanceDescription;
	private bool reloadScene;

	public void  ResetScene ()
	{
		StartCoroutine (LoadNextLevel (0));
	}

	IEnumerator LoadNextLevel (int level){
		// loadFromMenu is 0 when the scene was not reached from the menu, e.g. after ReloadScene;
		// the loading tween is then forced to fade from 0 to 1, otherwise the fade started in
		// Start is reversed.
		if (Menu.loadFromMenu == 0) {
			taLoading.from = 0;
			taLoading.to = 1;
			taLoading.PlayForward ();
		} else {
			taLoading.PlayReverse ();
		}
		yield return new WaitForSeconds (1.1f);
		Application.LoadLevel (level);
	}

	void Start ()
	{
		switch (PlayerPrefs.GetString ("Language")) {
		case "English":
			allText.GetTextData (2);
			break;
		case "Russian":
			allText.GetTextData (1);
			break;
		}
		// Coming from the menu, the loading panel fades and the buttons slide in; otherwise the
		// buttons are placed at once and the panel is hidden.
		if (Menu.loadFromMenu == 1) {
			taLoading.PlayForward ();
			tpButtonBack.PlayForward ();
			tpButtonSound.PlayForward ();
		} else {
			taLoading.GetComponent<UIPanel>().alpha= 0;
			tpButtonBack.transform.localPosition = Vector3.zero;
			tpButtonSound.transform.localPosition = Vector3.zero;
		}

		if (Menu.typeDivination > 0)
			typeDivination = Menu.typeDivination;

		selectPrepareRunes = new bool[50];
		tpRunesOnTable = new TweenPosition[25];
		int i = 0;
		// Draws repeat until 25 unused ids are found, and with 50 to pick from the loop always
		// ends; i is the table slot, rand the rune id.
		do {
			int rand = Random.Range (0, 50);
			if (!selectPrepareRunes [rand]) {
				AddRuneToTable (i, rand);
				i++;
				selectPrepareRunes [rand] = true;
			}
		} while (i < 25);
		
		
		if (typeDivination == 1)
			selectedRunes = new string[2];
		else if (typeDivination == 2)
			selectedRunes = new string[3];
		
		// Grid positions are computed once, then the grid is switched off so it does not fight the
		// tweens; each rune's grid spot becomes its tween target, and it starts at (200,-320).
		runesParent.GetComponent<UIGrid> ().Reposition ();
		runesParent.GetComponent<UIGrid> ().enabled = false;
		for (int index = 0; index < 25; index++) {
			tpRunesOnTable [index].to = tpRunesOnTable [index].transform.localPosition;
			tpRunesOnTable [index].from = new Vector3 (200, -320, 0);
			tpRunesOnTable [index].transform.localPosition = new Vector3 (200, -320, 0);
			tpRunesOnTable [index].PlayForward ();
		}
		selectAvaliable = true;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			StartCoroutine(LoadNextLevel (0));
		}
	}

	void AddRuneToTable (int number, int spriteName)
	{
		Transform rune = Instantiate (cloneRune);
		rune.parent = runesParent;
		rune.localScale = Vector3.one;
		
		// The name is "table index_rune id", both two digits: index 3 and rune 17 give "03_17".
		if (number < 10)
			rune.name = "0" + number;
		else
			rune.name = number.ToString ();

		if (spriteName < 10)
			rune.name = rune.name + "_0" + spriteName;
		else
			rune.name = rune.name + "_" + spriteName;
		
		rune.GetComponentInChildren<UISprite> ().spriteName = nameRuneBack (spriteName);
		rune.GetComponentInChildren<UIButton> ().normalSprite = nameRuneBack (spriteName);
		tpRunesOnTable [number] = rune.GetComponent<TweenPosition> ();
	}

	public void SelectRune ()
	{
		if (!selectAvaliable)
			return;

		// Disabling the button stops the same rune being picked twice, and reparenting takes it
		// out of the grid.
		UIButton.current.enabled = false;
		Transform rune = UIButton.current.transform;

		rune.parent = runesParent.parent;
		TweenPosition tween = rune.GetComponent<TweenPosition> ();
		tween.from = rune.localPosition;
		tween.to = GetPositionSlotForRune ();
		tween.ResetToBeginning ();
		tween.PlayForward ();
		// After the 1.2 s move, from is replaced so that a later PlayReverse sends this rune to
		// (0,-90) rather than back to the table.
		StartCoroutine (SetTweenPosition (tween));
		
		// For "03_17", emptySlot becomes 3 and the rune id "17"; the sprite switches from the back
		// to the rune's face, and depth 10+n keeps later picks on top.
		emptySlot = int.Parse (rune.name.Substring (0, 2));
		selectedRunes [curentSelectRune] = rune.name.Substring (3, 2);
		rune.GetComponentInChildren<UISprite> ().depth = 10 + curentSelectRune;
		rune.GetComponentInChildren<UISprite> ().spriteName = selectedRunes [curentSelectRune];
		curentSelectRune++;
		if ((typeDivination == 1 && curentSelectRune >= 2) || (typeDivination == 2 && curentSelectRune >= 3))
			selectAvaliable = false;
	}

	IEnumerator SetTweenPosition (TweenPosition tp)
	{
		yield return new WaitForSeconds (1.2f);
		tp.from = new Vector3 (0, -90, 0);
	}

	Vector3 GetPositionSlotForRune ()
	{
		// Reads curentSelectRune before SelectRune increments it; a count past the last slot gives
		// Vector3.zero.
		if (typeDivination == 1) {
			switch (curentSelectRune) {
			case 0:
				return new Vector3 (-50, 400, 0);
			case 1:
				return new Vector3 (50, 400, 0);
			default:
				break;
			}
		} else {
			switch (curentSelectRune) {
			case 0:
				return new Vector3 (-100, 400, 0);
			case 1:
				return new Vector3 (0, 400, 0);
			case 2:
				return new Vector3 (100, 400, 0);
			default:
				break;
			}
		}
		return Vector3.zero;
	}

	public void AfterSelectAllRunes ()
	{
		if ((typeDivination == 1 && curentSelectRune < 2) ||
		    (typeDivination == 2 && curentSelectRune < 3) ||
		    readyInstanceDescription)
			return;
		readyInstanceDescription = true;
		selectAvaliable = false;
		// Labels stack downward from y=335: a label 100 high moves the next one to 335-170=165.
		scaleLabel = 335;
		for (int i = 0, count =selectedRunes.Length; i < count ; i++) {
			Transform result = Instantiate (cloneResult);
			result.parent = parentResult;
			result.localPosition = new Vector3 (-225, scaleLabel, 0);
			result.localScale = Vector3.one;
			result.name = "Result_" + i;
			result.GetComponent<UILabel> ().text = allText.runesDescription [selectedRunes [i]];
			scaleLabel -= (70 + result.GetComponent<UILabel> ().height);
			result.GetComponentInChildren<UISprite> ().spriteName = selectedRunes [i] + "_";
		}
		tpResultDescription.PlayForward ();
	}

	/// <summary>
	/// Gives the face-down sprite for a rune id; every id from 0 to 49 falls in one case, so only
	/// ids outside that range get an empty name.
	/// </summary>
	string nameRuneBack (int number)
	{
		switch (number) {
		case 1:
		case 11:
		case 23:
		case 35:
		case 47:
			return "51";
		case 0:
		case 10:
		case 22:
		case 34:
		case 46:
			return "50";
		case 9:
		case 19:
		case 21:
		case 33:
		case 45:
			return "53";
		case 8:
		case 18:
		case 20:
		case 32:
		case 44:
			return "52";
		case 7:
		case 17:
		case 31:
		case 37:
		case 43:
			return "55";
		case 6:
		case 16:
		case 30:
		case 36:
		case 42:
			return "54";
		case 5:
		case 15:
		case 29:
		case 41:
		case 48:
			return "57";
		case 4:
		case 14:
		case 28:
		case 40:
		case 49:
			return "56";
		case 2:
		case 12:
		case 24:
		case 26:
		case 38:
			return "59";
		case 3:
		case 13:
		case 25:
		case 27:
		case 39:
			return "58";
		default:
			break;
		}
		return string.Empty;
	}

	public void RestartDivination(){
		reloadScene = true;
		tpResultDescription.delay = 0;
		tpResultDescription.PlayReverse ();
	}

	public void ReloadScene(){
		// Acts only after RestartDivination has set the flag; loadFromMenu 0 makes the reloaded
		// scene skip the entrance fade.
		if (reloadScene) {
			Menu.loadFromMenu = 0;
			StartCoroutine (PreReloadScene ());
		}
			
	}

	IEnumerator PreReloadScene(){
		for (int i = 0; i < 25; i++) {
			tpRunesOnTable[i].PlayReverse();
		}
		// The wait lets the reverse tweens finish before the reload.
		yield return new WaitForSeconds(0.9f);
		Application.LoadLevel (1);
	}
}
