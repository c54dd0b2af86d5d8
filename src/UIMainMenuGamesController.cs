/*
 * Component with empty Start and Update methods and no behaviour.
 */
using UnityEngine;

public class UIMainMenuGamesController : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		
	}
}
