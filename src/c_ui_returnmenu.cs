/*
 * Labels the return-to-menu button by the stored language, shows it on request through
 * f_show_returnbutton, and loads the main scene when pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class c_ui_returnmenu : MonoBehaviour {

	public Button bu_returnmenu;
	// Use this for initialization
	void Start () {
		bu_returnmenu.GetComponentInChildren<Text> ().text = "Return  Menu";
		if (PlayerPrefs.GetString ("lang") == "kor") {
			bu_returnmenu.GetComponentInChildren<Text> ().text = "메뉴로  돌아가기";
		}
	}

	public void f_show_returnbutton(){
		bu_returnmenu.gameObject.SetActive (true);
	}

	public void f_press_returnmenu(){
		SceneManager.LoadScene ("main");
	}
}
