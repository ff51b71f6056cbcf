using UnityEngine;

public class PreLogo : MonoBehaviour {


	// Use this for initialization
	void Start () {
		// Acts only as a bootstrap that loads the Logo scene at once.
		Application.LoadLevel("Logo");
    }

	// Update is called once per frame
	void Update () {
	
	}



}
