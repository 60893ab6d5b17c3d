using System.Collections;
using UnityEngine;

/// <summary>
/// Sends the game events stored in "pp_EventLogs" to the player cloud.
/// </summary>
public class EventLogging : MonoBehaviour {

	const string BatchUrl = App42_Storage.CloudUrl + "events/batch?logs=";

	/// <summary>
	/// Sends all stored events in one batch, when there are any; the store is emptied once the cloud has them.
	/// </summary>
	public void LogGameEventsBatch()
	{
		string logs = PlayerPrefs.GetString ("pp_EventLogs");
		if (logs != string.Empty)
			StartCoroutine (SendBatch (new WWW (BatchUrl + WWW.EscapeURL (logs))));
	}

	IEnumerator SendBatch(WWW www)
	{
		yield return www;
		if (www.error == null)
			PlayerPrefs.SetString ("pp_EventLogs", string.Empty);
	}
}
