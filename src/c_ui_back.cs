/*
 * Escape or a right click toggles the pause panel g and freezes game time while it shows; the
 * right click is ignored in the Windows editor. OK returns to the main scene and Cancel closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class c_ui_back : MonoBehaviour {

	public GameObject g;

	bool b_active;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetString ("lang") == "kor") {
			g.transform.Find ("g_back_te_title").GetComponent<Text> ().text = "메인메뉴로 돌아가기";
			g.transform.Find ("g_back_bu_ok").GetComponentInChildren<Text>().text = "확인";
			g.transform.Find ("g_back_bu_cancel").GetComponentInChildren<Text>().text = "취소";
		}
		g.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) || (Input.GetMouseButtonDown(1) && (Application.platform != RuntimePlatform.WindowsEditor))) {
			if (b_active) {
				g.SetActive (false);
				b_active = false;
				Time.timeScale = 1;
			} else {
				g.SetActive (true);
				b_active = true;
				Time.timeScale = 0;
			}
		}
	}

	public void f_press_ok(){
		// Time scale is global and survives a scene load, so it is reset before leaving.
		Time.timeScale = 1;
		SceneManager.LoadScene ("main");
	}

	public void f_press_cancel(){
		Time.timeScale = 1;
		g.SetActive (false);
		b_active = false;
	}
}
