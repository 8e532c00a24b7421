/*
 * Runs the game-selection screen. A game button fills the explanation panel g_exp with that game's
 * picture and rules, and the player-count buttons store the count in PlayerPrefs. The start button
 * charges one heart through c_ui_heart, then loads the scene named by the game number after a
 * 70-frame delay. Closing the panel by Escape or back clears c_ui_main.bo_end, so the same Escape
 * press does not also quit the app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class c_ui_game : MonoBehaviour {

	public GameObject g_exp;
	public GameObject g_player;

	int in_game;
	int in_loadscene_time;
	// Use this for initialization
	void Start () {
		g_exp.SetActive (false);
		f_set_lang ();
		// Each entry to this screen resets the stored player count to 2.
		PlayerPrefs.SetInt ("player", 2);
	}
	
	// Update is called once per frame
	void Update () {
		if (in_loadscene_time > 0) {
			in_loadscene_time--;
			if (in_loadscene_time <= 0) {
				// Scenes are named by number, so game 3 loads the scene "3".
				SceneManager.LoadScene (in_game.ToString ());
			}
		}
		if (Input.GetKeyDown (KeyCode.Escape) || (Input.GetMouseButtonDown(1) && (Application.platform != RuntimePlatform.WindowsEditor))) {
			if (g_exp.activeSelf) {
				// c_ui_main quits the app 20 frames after Escape unless bo_end is false by then;
				// clearing it here makes this press only close the panel.
				GameObject.Find ("Canvas").GetComponent<c_ui_main> ().bo_end = false;
				g_exp.SetActive(false);
			}
		}
	}

	void f_press(int n){
		g_exp.SetActive (true);
		g_player.SetActive (true);
		// Stored for the delayed scene load that the start button begins.
		in_game = n;
		g_exp.transform.Find ("im_game_image").GetComponent<Image> ().sprite = Resources.Load<Sprite>("texture/gameimage_main/" + n.ToString ());
		string str = string.Empty;
		switch (n) {
		case 0:
			str = "Duck Roulette:\nPlug the knives one by one into the drum.\nIf the duck is stung, defeat";
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "오리룰렛:\n드럼통에 칼을 하나씩 꽂습니다.\n오리가 찔리면 패배";
			} 
			// Games 0 to 2 hide the player-count selector; games 3 to 5 keep it.
			g_player.SetActive (false);
			break;
		case 1:
			str = "Duck Block:\nPush a Block one by one.\nIf the duck falls, defeat";
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "오리벽돌:\n벽돌을 하나씩 빼냅니다.\n오리가 떨어지면 패배";
			} 
			g_player.SetActive (false);
			break;
		case 2:
			str = "Arctic Duck:\nPush a Ice Block one by one.\nIf the duck falls, defeat";
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "북극오리:\n얼음벽돌을 하나씩 빼냅니다.\n오리가 떨어지면 패배";
			} 
			g_player.SetActive (false);
			break;
		case 3:
			str = "Dice Bell:\nIf the sum of the same kind of cards is equal to the number of dice, hit the bell.";
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "주사위벨:\n같은 종류의 카드의 합이 주사위의 숫자와 같으면 벨을 치세요.";
			} 
			break;
		case 4:
			str = "Catch The Thief:\nBring one card from the next player and discard the same card. Thief cards are not matched, so the player holding the thief card at the end is defeated.";
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "도둑잡기:\n다음 플레이어로부터 카드를 한장 가져오고 같은 카드를 버립니다. 도둑 카드는 짝이 없으므로 마지막에 도둑 카드를 들고 있는 플레이어가 패배합니다.";
			} 
			break;
		case 5:
			str = "Bingo Game:\nTouch a card, such as a flying card, to bring it. The player who matches three lines first wins.";
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "빙고게임:\n날아가는 카드와 같은 카드를 터치하여 가져옵니다. 세줄을 먼저 맞추는 플레이어가 승리합니다.";
			} 
			break;
		}
		// Numbers 6 to 8 match no case, so their rules text stays empty.
		g_exp.transform.Find ("te_game_exp").GetComponent<Text> ().text = str;
	}

	void f_exit(){
		GameObject.Find ("Canvas").GetComponent<c_ui_main> ().bo_end = false;
		g_exp.SetActive (false);
	}

	void f_press_player_num(int n){
		PlayerPrefs.SetInt ("player", n);
		GameObject.Find("te_player_num").GetComponent<Text> ().text = n.ToString ();
	}

	public void f_set_lang(){
		// Any language other than "eng", including none chosen yet, gets the Korean labels.
		if (PlayerPrefs.GetString ("lang") == "eng") {
			gameObject.transform.Find("g_game_exp").Find("bu_game_start").GetComponentInChildren<Text>().text = "PLAY !";
			gameObject.transform.Find("g_game_exp").Find("g_player").Find("te_player").GetComponentInChildren<Text>().text = "Players:";
		} else {
			gameObject.transform.Find("g_game_exp").Find("bu_game_start").GetComponentInChildren<Text>().text = "시작 !";
			gameObject.transform.Find("g_game_exp").Find("g_player").Find("te_player").GetComponentInChildren<Text>().text = "인원수:";
		}
	}

	public void f_press_game0(){
		f_press (0);
	}

	public void f_press_game1(){
		f_press (1);
	}

	public void f_press_game2(){
		f_press (2);
	}

	public void f_press_game3(){
		f_press (3);
	}

	public void f_press_game4(){
		f_press (4);
	}

	public void f_press_game5(){
		f_press (5);
	}

	public void f_press_game6(){
		f_press (6);
	}

	public void f_press_game7(){
		f_press (7);
	}

	public void f_press_game8(){
		f_press (8);
	}

	public void f_press_back(){
		f_exit ();
	}

	public void f_press_bu_game_start(){
		g_exp.SetActive (false);
		// With an add of -1 and a count of 1, c_ui_heart takes one heart on its 24-frame tick,
		// before the 70-frame wait below ends.
		GameObject.Find ("g_heart").GetComponent<c_ui_heart> ().in_heart_add = -1;
		GameObject.Find ("g_heart").GetComponent<c_ui_heart> ().in_heart_n = 1;
		in_loadscene_time = 70;
	}

	public void f_press_2(){
		f_press_player_num (2);
	}

	public void f_press_3(){
		f_press_player_num (3);
	}

	public void f_press_4(){
		f_press_player_num (4);
	}
}
