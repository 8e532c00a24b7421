/*
 * Shows a list of other games with buttons that open store pages, and returns to the main scene on
 * Escape or a right click.
 */
using UnityEngine;
using UnityEngine.UI;

public class c_ui_othergame : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Unlike the other screens, this one follows the device language rather than the "lang"
		// PlayerPrefs value; other languages keep the texts set in the scene.
		if (Application.systemLanguage.ToString ().Equals ("Korean")) {
			GameObject.Find("gametext_1").GetComponent<Text>().text = "1.구슬 야구 \n2.보드 골프\n3.대포 대전\n4.블럭깨기 핑퐁\n5.보드 축구";
			GameObject.Find("gametext_2").GetComponent<Text>().text = "폰 하나로 2명이 즐길 수 있는 \n20가지 다양한 미니 게임입니다.\n언제 어디서나 친구, 연인끼리\n폰 하나로 즐겨보세요!";
			GameObject.Find("gametext_3").GetComponent<Text>().text = "1.탱크배틀\n2.탱크슈터\n3.닌자수리검\n4.사천성\n5.보석맞추기\n6.오리날다";
			GameObject.Find("gametext_0").GetComponent<Text>().text = "1.큐브탱크\n2.핑퐁\n3.알까기\n4.장기\n5.오목\n6.체스";
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) || (Input.GetMouseButtonDown(1) && (Application.platform != RuntimePlatform.WindowsEditor))) {
			Application.LoadLevel ("main");
		}
	}

	/// <summary>
	/// Each button opens the market store page of one game.
	/// </summary>
	public void f_press_0(){
		Application.OpenURL("market://details?id=com.sydelix.cubetank");
	}
	public void f_press_1(){
		Application.OpenURL("market://details?id=com.SydeLix.BaseBall2P");
	}
	public void f_press_2(){
		Application.OpenURL("market://details?id=com.lorbevio.minigame3");
	}
	public void f_press_3(){
		Application.OpenURL("market://details?id=com.lorbevio.minigame4");
	}
}
