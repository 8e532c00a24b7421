/*
 * Keeps the heart count in PlayerPrefs, shows it on screen, and grants hearts as a reward for a
 * watched ad. in_heart_n counts pending changes: Update applies one every 24 frames, adding
 * in_heart_add and spawning a heart particle. in_heart_add is positive for a reward and -1 when
 * c_ui_game starts a game. Once ads are initialised and the count is at or below zero, the charge
 * is offered by itself once, after 100 frames.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class c_ui_heart : MonoBehaviour {

	public int in_heart_n;
	int in_n;
	Text te_heart;
	ShowOptions showopt = new ShowOptions ();
	string id = "YOUR_UNITY_ADS_GAME_ID";
	bool bo_ads_start;
	int in_ads_heart0;
	public int in_heart_add = 1;
	public Text te_help;
	int in_n_max = 24;
	// Use this for initialization
	void Start () {
		f_ads_start ();
		te_heart = gameObject.transform.Find ("te_heart").GetComponent<Text> ();
		te_help.gameObject.SetActive (false);
		f_text_heart ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!bo_ads_start) {
			if(Advertisement.isInitialized){
				bo_ads_start = true;
			}
		}
		if (in_ads_heart0 == 0) {
			if (bo_ads_start) {
				if (PlayerPrefs.GetInt ("heart") <= 0) {
					in_ads_heart0 = 100;
				}
			}
		}
		if (in_ads_heart0 > 0) {
			in_ads_heart0--;
			if (in_ads_heart0 == 0) {
				f_press_charge ();
				// Setting -1 keeps this automatic charge from running again while this object
				// lives.
				in_ads_heart0 = -1;
			}
		}
		if (in_heart_n > 0) {
			in_n++;
			if (in_n >= in_n_max) {
				in_n = 0;
				in_heart_n--;
				GameObject o = Resources.Load ("particle/p_heart") as GameObject;
				Instantiate (o, o.transform.position, o.transform.rotation);
				PlayerPrefs.SetInt ("heart",PlayerPrefs.GetInt ("heart") + in_heart_add);
				f_text_heart ();
			}
		}
	}

	void OnAdsShowResultCallBack(ShowResult result){
		if (result == ShowResult.Finished) {
			in_heart_n = 5;
			// Starting in_n at the maximum makes the first of the five hearts arrive on the next
			// frame instead of 24 frames later.
			in_n = in_n_max;
			in_heart_add = 1;
			f_sound ("heart");
			te_help.gameObject.SetActive (false);
		}
	}

	void f_text_heart(){
		int in_heart = PlayerPrefs.GetInt ("heart");
		if (in_heart < 1) {
			// A first run with no hearts grants five and sets the "first" flag, so this happens
			// only once.
			if (PlayerPrefs.GetInt ("first") == 0) {
				in_heart = 5;
				PlayerPrefs.SetInt ("heart",5);
				PlayerPrefs.SetInt ("first", 1);
			}
		}
		te_heart.text = in_heart.ToString ();
	}
	void f_sound(string nm){
		AudioSource a = GameObject.Find ("as0").GetComponent<AudioSource> ();
		a.clip = Resources.Load("wav/"+nm) as AudioClip;
		a.Play ();
	}

	void f_ads_start(){
		Advertisement.Initialize (id, true);
		showopt.resultCallback = OnAdsShowResultCallBack;
	}

	public void f_press_charge(){
		f_ads_start ();
		if (bo_ads_start) {
			Advertisement.Show (null, showopt);
		}
		string str = string.Empty;
		// NotReachable is the only reachability name containing "Not", so this branch means no
		// connection.
		if (Application.internetReachability.ToString ().Contains ("Not")) {
			if (PlayerPrefs.GetString ("lang") == "kor") {
				str = "인터넷 연결을 먼저 해주세요~";
			} else {
				str = "Please connect to the Internet first.";
			}
		} else if (PlayerPrefs.GetString ("lang") == "kor") {
			str = "하트충전이 잘 안될 경우 계속 눌러보세요 혹은 다시 실행해보세요";
		} else {
			str = "If you are having trouble [HEART CHARGE], keep pushing, or restart";
		}
		te_help.text = str;
		te_help.gameObject.SetActive (true);
	}
}
