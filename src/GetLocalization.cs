/*
 * Logs the label texts at start as two CSV-style blocks, one line per label ("text","text"), for
 * each half of the array; null labels are skipped.
 */
using UnityEngine;

public class GetLocalization : MonoBehaviour {

	public UILabel[] labels;

	void Start () {
		string result = string.Empty;
		for (int i = 0; i < labels.Length/2; i++) {
			if (labels[i]) {
				result += labels[i].text + ",\"" + labels[i].text + "\"" + '\n';
			}
		}
		Debug.Log (result);

		result = string.Empty;
		for (int i = labels.Length/2; i < labels.Length; i++) {
			if (labels[i]) {
				result += labels[i].text + ",\"" + labels[i].text + "\"," + '\n';
			}
		}
		Debug.Log (result);
	}
	
	void Update () {
	
	}
}
