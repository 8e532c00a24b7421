/*
 * Quits the app 20 frames after Escape or a right click, unless another screen clears bo_end
 * within that time; in that case it only sets bo_end back to true for the next press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class c_ui_main : MonoBehaviour {

	public GameObject g_game_exp;
	public GameObject g_option;
	public int in_n;
	public bool bo_end = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) || (Input.GetMouseButtonDown(1) && (Application.platform != RuntimePlatform.WindowsEditor))) {
			// Each new press restarts the 20-frame countdown.
			in_n = 20;
			if (!g_game_exp.activeSelf) {
				if (!g_option.activeSelf) {
				}
			}
		}
		if (in_n > 0) {
			in_n--;
			if (in_n <= 0) {
				if (bo_end) {
					print ("quit");
					Application.Quit ();
				} else {
					bo_end = true;
				}
			}
		}
	}
	public void f_press_othergame(){
		SceneManager.LoadScene ("othergame");
	}

	public void f_press_Evaluategame(){
		Application.OpenURL ("market://details?id=com.lorbevio.boardfriend");
	}
}
