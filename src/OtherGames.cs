using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Fetches a list of other games from a spreadsheet web service and builds one store-link tile per
/// game.
/// </summary>
public class OtherGames : MonoBehaviour {

	public Menu menu;
	public GameObject dataDestinationObject; // the object that show the data at screen
	public string webServiceUrl = string.Empty; // url for webservice
	public string spreadsheetId = string.Empty; // doc id from the url
	public string worksheetName = string.Empty; // the name of the page inside the worksheet document
	public string password = string.Empty;
	public float maxWaitTime = 10.0f; // maximum time the servideo will wait for the webservice to respond
	public string othergamesWorksheetName = string.Empty; // the name of the page inside the worksheet document
	public bool debugMode = false;
	public bool amazonStore = false;
	
	private bool updating; // flag to know if we are in the middle of the update.
	private string currentStatus; // string to show if there was a problem or any other status
	private JsonData[] ssObjects = null; // our itens with the key name are inside of it
	
	private Platform platform = Platform.pl_androind;
	private string[] urlLink;
	private int counterShowtime;
	public  Transform contentParent;
	public  Transform clone;
	
	private enum Platform{
		pl_androind,
		pl_ios,
		pl_wp8,
		pl_amazon
	};
	
	/// <summary>
	/// The "otherGames" counter starts at 2 and rises by one on each start, and the panel shows
	/// when it reads 3. So it shows on the second start and then on every fourth start, since it
	/// resets to 0.
	/// </summary>
	void Start(){
		if (!PlayerPrefs.HasKey("otherGames")) {
			PlayerPrefs.SetInt("otherGames",2);
		}
		counterShowtime = PlayerPrefs.GetInt ("otherGames");
		if (counterShowtime == 3) {
			ShowOtherGames ();
			counterShowtime=0;
			// Makes Escape in Menu hide this panel instead of quitting.
			menu.runFastDivination=2;
		}  
		else {	
			counterShowtime ++;
		}
		Debug.Log (counterShowtime);
		PlayerPrefs.SetInt("otherGames",counterShowtime);
		
	}
	
	public void ShowOtherGames(){
		transform.localPosition = Vector3.zero;
		// Only Android or Amazon is chosen here, so only the "googleplay" or "amazon" columns are
		// read.
		platform = Platform.pl_androind;
		if (amazonStore)
			platform = Platform.pl_amazon;
		// Clearing the flag here means Connect's guard never blocks a repeated show.
		updating = false;
		currentStatus = "Offline";
		Connect ();
	}
	
	void Connect(){
		if (updating)
			return;
		updating = true;
		
		StartCoroutine (GetData ());
	}
	
	// load the json from url
	IEnumerator GetData(){
		// building url
		string connectionString = webServiceUrl + "?ssid=" + spreadsheetId + "&sheet=" + worksheetName + "&pass=" + password + "&action=GetData";
		if (debugMode)
			Debug.Log ("Connecting to webservice on " + webServiceUrl);
		
		// starting www
		WWW www = new WWW (connectionString);
		
		// counter to control the time to wait until connection is timeout
		float elapsedTime = 0.0f;
		
		currentStatus = "Stablishing Connection... ";
		
		// update while status isn't done 
		while (!www.isDone) {
			// The timeout is counted in frame time. After a break, isDone is still false and the
			// check below handles it.
			elapsedTime += Time.deltaTime;
			if (elapsedTime >= maxWaitTime) // time gone, get out of here.
			{
				currentStatus = "Max wait time reached, connection aborted.";
				Debug.Log (currentStatus);
				updating = false;
				break;
			}
			yield return null;
		}
		
		// if not done (timout), show the problem and retun to avoid crash in flow
		if (!www.isDone || (!string.IsNullOrEmpty (www.error))) {
			currentStatus = "Connection error after" + elapsedTime.ToString () + "seconds: " + www.error;
			Debug.LogError (currentStatus);
			updating = false;
			yield break;
		}
		
		// connection done, getting the text as response
		string response = www.text;
		currentStatus = "Connection stablished, parsing data...";
		
		// verify if pass is wrong
		if (response == "\"Incorrect Password.\"") {
			currentStatus = "Connection error: Incorrect Password.";
			Debug.LogError (currentStatus);
			updating = false;
			yield break;
		}
		
		// parse the response into ssObject array
		try {
			// The response must be a JSON array of objects, each with "name", "img" and a store
			// column.
			ssObjects = JsonMapper.ToObject<JsonData[]> (response);
		} catch {
			currentStatus = "Data error: could not parse retrieved data as json.";
			Debug.LogError (currentStatus);
			updating = false;
			yield break;
		}
		
		currentStatus = "Data Successfully Retrieved!";
		updating = false;
		
		// work with retrieved data
		DoSomethingWithTheData (ssObjects);
	}
	
	/// write all data to the gui window
	public void DoSomethingWithTheData(JsonData[] ssObjects){
		// urlLink is indexed by row. A skipped row leaves its slot empty, so the indices stay
		// aligned with the tile names.
		urlLink = new string[ssObjects.Length];
		for (int i = 0; i < ssObjects.Length; i++) {
			switch(platform)
			{
			case Platform.pl_androind:
				StartCoroutine(CreateGamePreview(i,ssObjects[i]["name"].ToString(),ssObjects[i]["googleplay"].ToString(),ssObjects[i]["img"].ToString()));
				break;
			case Platform.pl_ios:
				StartCoroutine(CreateGamePreview(i,ssObjects[i]["name"].ToString(),ssObjects[i]["appstore"].ToString(),ssObjects[i]["img"].ToString()));
				break;
			case Platform.pl_wp8:
				StartCoroutine(CreateGamePreview(i,ssObjects[i]["name"].ToString(),ssObjects[i]["windowsphone"].ToString(),ssObjects[i]["img"].ToString()));
				break;
			case Platform.pl_amazon:
				StartCoroutine(CreateGamePreview(i,ssObjects[i]["name"].ToString(),ssObjects[i]["amazon"].ToString(),ssObjects[i]["img"].ToString()));
				break;
			}
		}
		// StartCoroutine runs each preview up to its first yield immediately, so all tiles are
		// already parented when the grid is asked to reposition.
		contentParent.GetComponent<UIGrid> ().repositionNow = true;
	}
	
	public IEnumerator CreateGamePreview(int number, string gameName, string link ,  string img){
		// A link of the literal text "null" means the game has no entry for this store, and no
		// tile is made.
		if (link == "null") {
			yield break;
		}
		urlLink [number] = link;
		Transform newGame = Instantiate (clone);
		newGame.gameObject.SetActive(true);
		// OpenGameOnStore parses this name back to an index into urlLink.
		newGame.name = number.ToString();
		newGame.parent = contentParent;
		newGame.localScale = Vector3.one;
		newGame.GetChild (0).GetComponent<UILabel> ().text = gameName;
		EventDelegate.Add(newGame.GetComponent<UIButton> ().onClick, OpenGameOnStore);
		
		WWW www = new WWW(img);
		// The tile is already visible, and the image is applied only if the download produced a
		// texture.
		yield return www;
		if(www.texture){
			newGame.GetComponent<UITexture>().mainTexture = www.texture; 
		}

	}
	
	public void OpenGameOnStore(){
		Application.OpenURL (urlLink [int.Parse (UIButton.current.name)]);
	}
	
	public void HideOterGames(){
		menu.runFastDivination = 0;
		// Hidden by moving it off screen rather than deactivating it.
		transform.localPosition = new Vector3 (1000,1000,1000);
	}

	public void DontShowOterGames(){
		// Unchecked stores 5, which Start only increments and so never reaches 3 again. Checked
		// stores 3, so the panel shows on the next start.
		if(!UIToggle.current.value)
			PlayerPrefs.SetInt("otherGames",5);
		else
			PlayerPrefs.SetInt("otherGames",3);
	}
}
