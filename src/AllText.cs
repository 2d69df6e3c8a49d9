using UnityEngine;
using System.Collections.Generic;

public class AllText : MonoBehaviour {

	public Dictionary<string, string> runesDescription = new Dictionary<string, string> ();

	// Rows of Resources/RunesText: key, Russian, English; column 1 is Russian, 2 English.
	public void GetTextData (int column)
	{
		runesDescription.Clear ();
		foreach (string line in Resources.Load<TextAsset> ("RunesText").text.Split ('\n')) {
			string[] cells = line.TrimEnd ('\r').Split ('\t');
			if (cells.Length > column)
				runesDescription [cells [0]] = cells [column];
		}
	}
}
