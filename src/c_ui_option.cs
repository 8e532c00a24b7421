/*
 * Handles the language setting. With no language stored, the chooser g_lang opens at start.
 * Choosing stores "eng" or "kor" in PlayerPrefs, relabels the menu buttons, and makes c_ui_game
 * relabel its panel too.
 */
using UnityEngine;
using UnityEngine.UI;

public class c_ui_option : MonoBehaviour {

	public GameObject g_lang;
	public GameObject g_game;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetString ("lang") == string.Empty) {
			g_lang.SetActive (true);
		} else {
			f_set_lang ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) || (Input.GetMouseButtonDown(1) && (Application.platform != RuntimePlatform.WindowsEditor))) {
			if (g_lang.activeSelf) {
				// Stops c_ui_main's pending quit, so this Escape only closes the chooser.
				GameObject.Find ("Canvas").GetComponent<c_ui_main> ().bo_end = false;
				g_lang.SetActive(false);
			}
		}
	}

	void f_set_lang(){
		g_lang.SetActive (false);
		// Only "eng" gets English labels; any other value, including "kor", gets Korean.
		if (PlayerPrefs.GetString ("lang") == "eng") {
			gameObject.transform.Find ("bu_lang").GetComponentInChildren<Text> ().text = "ENG";
			GameObject.Find ("bu_heart_charge").GetComponentInChildren<Text> ().text = "Heart charge";
			GameObject.Find ("bu_othergame").GetComponentInChildren<Text> ().text = "Other Game";
			GameObject.Find ("bu_Evaluategame").GetComponentInChildren<Text> ().text = "Evaluate game";
		} else {
			gameObject.transform.Find ("bu_lang").GetComponentInChildren<Text> ().text = "한글";
			GameObject.Find ("bu_heart_charge").GetComponentInChildren<Text> ().text = "하트충전";
			GameObject.Find ("bu_othergame").GetComponentInChildren<Text> ().text = "다른게임들";
			GameObject.Find ("bu_Evaluategame").GetComponentInChildren<Text> ().text = "게임평가하기";
		}
		// The game panel reads the stored language itself, so it is refreshed after the new value
		// is saved.
		g_game.GetComponent<c_ui_game> ().f_set_lang ();
	}

	public void f_press_english(){
		PlayerPrefs.SetString ("lang", "eng");
		f_set_lang ();
	}

	public void f_press_korean(){
		PlayerPrefs.SetString ("lang", "kor");
		f_set_lang ();
	}

	public void f_press_lang(){
		g_lang.SetActive (true);
	}
}
