using UnityEngine;

/// <summary>
/// No state or behaviour yet; both Unity callbacks are empty.
/// </summary>
public class TimeLeaderList : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
