using UnityEngine;

/// <summary>
/// Wipes every saved PlayerPrefs key as soon as its object starts.
/// </summary>
public class DeleteAllKeys : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		PlayerPrefs.DeleteAll();
		Debug.LogError("Delete all PlayerPref Keys");
	}

	// Update is called once per frame
	void Update()
	{
	}
}
