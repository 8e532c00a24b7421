/*
 * Runs a bingo round for the player count stored under "player" in PlayerPrefs. Start builds one
 * table per player and deals nine cards per table, each showing a random picture number. Update
 * then drives a phase string: "showdeck" fades the cards in, the labels fade out, "showdice"
 * spawns a dice, and "player" accepts presses. A press on a card with the dice's number and not
 * yet filled sends the dice to it with f_fill as the callback, while any other press un-fills one
 * of that player's cards. Three or more completed lines end the game with a win.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.UI;

public class c_game_5_bingo : MonoBehaviour {


	string phase = "";
	int in_p =2;
	List<GameObject>[] g_decks;
	List<GameObject>[] g_edges;
	Text[] te_exs;
	Image[] im_oxs;
	string st_func = "";
	object[] vars;
	/// <summary>
	/// Frames left before phase_next and st_func take effect; while above zero all input is
	/// ignored.
	/// </summary>
	int in_wait =0;
	int in_wait_default = 60;
	string phase_next = "";
	/// <summary>
	/// Set once the deal finishes and never cleared, so any label or mark later set to full alpha
	/// fades out again over about 67 frames.
	/// </summary>
	bool bo_setting;
	/// <summary>
	/// Index of the grid cell currently fading in, 0 to 9.
	/// </summary>
	int in_showdeck_n = 0;
	GameObject g_dice;
	int in_wave;
	void Start () {
		// With no stored count GetInt gives 0, and a count other than 2, 3 or 4 matches no case in
		// f_make_stage.
		in_p = PlayerPrefs.GetInt("player"); 
		g_decks = new List<GameObject>[in_p];
		g_edges = new List<GameObject>[in_p];
		for(int i=0; i<in_p; i++)
		{
			g_decks[i] = new List<GameObject>();
			g_edges[i] = new List<GameObject>();
		}	

		// The tables must exist first, since f_ready_card finds cards by the child names
		// f_rename_table gives them.
		f_make_stage();
		f_ready_card();
	}
	
	// Update is called once per frame
	void Update () {

			if (in_wait > 0) {
				in_wait--;
				if (in_wait <= 0) {
					if (phase_next != "") {
						phase = phase_next;
						phase_next = "";
					}
					if (st_func != "") {
						f_func (st_func, vars);
						st_func = "";
					}
				}
			} else {
				Vector2 ve;

				if (Application.platform != RuntimePlatform.Android) {
					ve = Input.mousePosition;
					if (Input.GetMouseButtonDown (0)) {
						f_pan_start (ve);
					}
				}
				Vector2 v;
				if (Input.touchCount > 0) {
					v = Input.GetTouch (0).position;
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						f_pan_start (v);
					}
				}
				if (Input.GetKeyDown (KeyCode.Escape) || ((Input.GetMouseButtonDown (1) && Application.platform != RuntimePlatform.Android))) {

					// Escape, or a right click off Android, only prints the current phase.
					print (phase);

				}
				if (bo_setting) {
					foreach (Text te in te_exs) {
						if (te.color.a > 0) {
							Color co = te.color;
							float a = co.a - 0.015f;
							if (a > 1) {
								a = 1;
							}
							te.color = new Color (co.r, co.g, co.b, a);
						}
						// The round moves to phase_next only when the last element's fade ends, so
						// after the deal "showdice" waits for the labels.
						if (te_exs [te_exs.Length - 1].color.a <= 0) {
							if (phase_next != "") {
								phase = phase_next;
								phase_next = "";
								st_func = "";
							}
						}
					}
					foreach (Image im in im_oxs) {
						if (im.color.a > 0) {
							Color co = im.color;
							float a = co.a - 0.015f;
							if (a > 1) {
								a = 1;
							}
							im.color = new Color (co.r, co.g, co.b, a);
						}
						if (im_oxs [im_oxs.Length - 1].color.a <= 0) {
							if (phase_next != "") {
								phase = phase_next;
								phase_next = "";
								st_func = "";
							}
						}
					}
				}


				if (phase == "showdeck") {
					for (int i = 0; i < in_p; i++) {
						// Each frame raises the alpha of cell in_showdeck_n on every player's
						// grid, moving to the next cell once the last grid's cell is at 0.5.
						// After all nine, the labels are shown and the dice comes next.
						if (in_showdeck_n < 9) {
							Color _c = g_decks [i] [in_showdeck_n].GetComponent<MeshRenderer> ().materials [1].color;
							g_decks [i] [in_showdeck_n].GetComponent<MeshRenderer> ().materials [1].color = new Color (_c.r, _c.g, _c.b, _c.a + 0.05f);
							_c = g_decks [i] [in_showdeck_n].GetComponent<MeshRenderer> ().materials [1].color;
							if (_c.a >= 0.5f && i == in_p - 1) {
								in_showdeck_n++;
								if (in_showdeck_n == 9) {
									foreach (Text te in te_exs) {
										te.color = new Color (1, 1, 1, 1);
									}
									bo_setting = true;
									phase_next = "showdice";
								}
							}
						}
					}
				}

				if (phase == "showdice") {
					f_show_dice ();
					// g_dice is created just before presses are allowed, so f_press always has a
					// dice to read.
					phase = "player";
				}
			}
	}

	void f_pan_start(Vector2 v){
		// Presses count only in "player"; "fill", "end" and the dealing phases ignore them.
		if(phase.Contains("player")){
			GameObject g = f_raycast(v);
			if(g != null) f_press(g);
		}

	}
	GameObject f_raycast(Vector3 v){
		GameObject g_obj = null;
		Vector3 pos = new Vector3(v.x, v.y, 0);
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
			if(hit.collider != null) g_obj = hit.collider.gameObject;
		}
		return g_obj;
	}

	void f_make_stage(){
		GameObject g_table0 = (GameObject) Resources.Load("prefab/5/table0");
		GameObject g_table1 = (GameObject) Resources.Load("prefab/5/table1");

		// Unused labels and marks are destroyed, and the kept ones are listed in player order;
		// three players use ex_2_0 plus the relabelled ex_4_2 and ex_4_3.
		switch(in_p){
			case 2 :
			for(int i=0; i<4; i++) {
				Destroy(GameObject.Find("ex_4_"+i.ToString()));
				Destroy(GameObject.Find("ox_4_"+i.ToString()));
			}

			te_exs = new Text[2];
			te_exs[0] = GameObject.Find("ex_2_0").GetComponent<Text>();
			te_exs[1] = GameObject.Find("ex_2_1").GetComponent<Text>();
			im_oxs = new Image[2];
			im_oxs[0] = GameObject.Find("ox_2_0").GetComponent<Image>();
			im_oxs[1] = GameObject.Find("ox_2_1").GetComponent<Image>();			

			GameObject g0 = (GameObject) Instantiate(g_table0, new Vector3(-1000, 0, 0), g_table0.transform.rotation);
			f_rename_table(g0, "0");

			GameObject g1 = (GameObject) Instantiate(g_table0, new Vector3(-1000, 0, 0), new Quaternion(0, 0, 0, 1));
			f_rename_table(g1, "1");
			break;
			case 3 :
			Destroy(GameObject.Find("ex_4_0"));
			Destroy(GameObject.Find("ex_4_1"));
			Destroy(GameObject.Find("ex_2_1"));
			Destroy(GameObject.Find("ox_4_0"));
			Destroy(GameObject.Find("ox_4_1"));
			Destroy(GameObject.Find("ox_2_1"));
				GameObject.Find("ex_4_2").GetComponent<Text>().text = "2PLAYER";
				GameObject.Find("ex_4_3").GetComponent<Text>().text = "3PLAYER";
			te_exs = new Text[3];
				te_exs[0] = GameObject.Find("ex_2_0").GetComponent<Text>();
				te_exs[1] = GameObject.Find("ex_4_2").GetComponent<Text>();
				te_exs[2] = GameObject.Find("ex_4_3").GetComponent<Text>();
				im_oxs = new Image[3];
				im_oxs[0] = GameObject.Find("ox_2_0").GetComponent<Image>();
				im_oxs[1] = GameObject.Find("ox_4_2").GetComponent<Image>();
				im_oxs[2] = GameObject.Find("ox_4_3").GetComponent<Image>();

			g0 = (GameObject) Instantiate(g_table0, new Vector3(-1000, 0, 0), g_table0.transform.rotation);
			f_rename_table(g0, "0");

			g0 = (GameObject) Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation);
			Vector3 vv = g0.transform.localScale;
			// A negative local scale on x and/or z mirrors a table into its seat; f_ready_card and
			// the thief card's snap both test these signs.
			g0.transform.localScale = new Vector3(-vv.x, vv.y, -vv.z);
			f_rename_table(g0, "1");

			g0 = (GameObject) Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation);
			vv = g0.transform.localScale;
			g0.transform.localScale = new Vector3(-vv.x, vv.y, vv.z);
			f_rename_table(g0, "2");
			break;
			case 4 :
			Destroy(GameObject.Find("ex_2_0"));
			Destroy(GameObject.Find("ex_2_1"));
			Destroy(GameObject.Find("ox_2_0"));
			Destroy(GameObject.Find("ox_2_1"));
			te_exs = new Text[4];
			te_exs[0] = GameObject.Find("ex_4_0").GetComponent<Text>();
			te_exs[1] = GameObject.Find("ex_4_1").GetComponent<Text>();
			te_exs[2] = GameObject.Find("ex_4_2").GetComponent<Text>();
			te_exs[3] = GameObject.Find("ex_4_3").GetComponent<Text>();
			im_oxs = new Image[4];
			im_oxs[0] = GameObject.Find("ox_4_0").GetComponent<Image>();
			im_oxs[1] = GameObject.Find("ox_4_1").GetComponent<Image>();
			im_oxs[2] = GameObject.Find("ox_4_2").GetComponent<Image>();
			im_oxs[3] = GameObject.Find("ox_4_3").GetComponent<Image>();

			g0 = (GameObject) Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation);
			f_rename_table(g0, "0");
			g0 = (GameObject) Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation);
			vv = g0.transform.localScale;
			g0.transform.localScale = new Vector3(vv.x, vv.y, -vv.z);
			f_rename_table(g0, "1");
			g0 = (GameObject) Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation);
			vv = g0.transform.localScale;
			g0.transform.localScale = new Vector3(-vv.x, vv.y, -vv.z);
			f_rename_table(g0, "2");
			g0 = (GameObject) Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation);
			vv = g0.transform.localScale;
			g0.transform.localScale = new Vector3(-vv.x, vv.y, vv.z);
			f_rename_table(g0, "3");
			break;
		}
	}

	void f_rename_table(GameObject g, string ss){
		g.name = ss;
		g.GetComponent<MeshRenderer>().materials[1].color = Color.gray;
		for(int i=0; i<g.transform.childCount; i++){
			// A child named "3" becomes "3_player1" and "3_e" becomes "3_e_player1", the names
			// f_ready_card looks up.
			g.transform.GetChild(i).name = g.transform.GetChild(i).name + "_player"+ss;
		}
	}
	void f_ready_card(){
		for(int i=0; i<in_p; i++){
			for(int j=0; j<9; j++){
				GameObject _g = GameObject.Find(j.ToString()+"_player"+i.ToString());
				Transform pa = _g.transform.parent;
				// A parent mirrored on one axis only gives a negative product, so the card's x
				// scale is flipped to undo the mirror; scale (-x, y, -z) gives a positive product
				// and no flip.
				if((pa.localScale.x)*(pa.localScale.z)<0){
					Vector3 _v = _g.transform.localScale;
					_g.transform.localScale = new Vector3(-_v.x, _v.y, _v.z);
				}
				g_decks[i].Add( GameObject.Find(j.ToString()+"_player"+i.ToString()));
				g_edges[i].Add(GameObject.Find(j.ToString()+"_e_player"+i.ToString()));
				// Range with integers excludes the top, so numbers run 0 to 21 and may repeat
				// within one grid.
				int in_n = Random.Range(0, 22);
				g_decks[i][j].GetComponent<MeshRenderer>().materials[1].mainTexture = Resources.Load("texture/5/"+in_n.ToString()) as Texture;
				// Alpha 0 hides the picture until the "showdeck" fade raises it.
				g_decks[i][j].GetComponent<MeshRenderer>().materials[1].color = new Color(1, 1, 1, 0);
				g_decks[i][j].GetComponent<c_game_5_bingo_card>().in_number = in_n;
				g_decks[i][j].GetComponent<c_game_5_bingo_card>().in_player = i;
				g_decks[i][j].GetComponent<c_game_5_bingo_card>().g_edge = GameObject.Find(j.ToString()+"_e_player"+i.ToString());
			}
		}
		f_show_edge(null, false, false);
		phase = "showdeck";
	}

	void f_show_edge(GameObject o, bool show, bool ani){
		// A null object stands for every edge of every player; ani true means green and animated,
		// false yellow and still.
		if(o != null){
			o.SetActive(show);
			o.GetComponent<Animator>().enabled = ani;
			if(ani){
				o.GetComponent<MeshRenderer>().materials[0].color = Color.green;
			}else{
				o.GetComponent<MeshRenderer>().materials[0].color = Color.yellow;
			}
		}else{
			for(int i=0; i<in_p; i++){
				foreach(GameObject g in g_edges[i]){
					g.SetActive(show);
					g.GetComponent<Animator>().enabled = ani;
					if(ani){
						g.GetComponent<MeshRenderer>().materials[0].color = Color.green;
					}else{
						g.GetComponent<MeshRenderer>().materials[0].color = Color.yellow;
					}
				}
			}
		}
	}

	void f_show_dice(){
		GameObject g_obj = (GameObject) Resources.Load ("prefab/5/card");
		// A new dice is instantiated on each "showdice", and f_press reads only the latest one
		// through g_dice.
		g_dice = (GameObject) Instantiate(g_obj, new Vector3(-1220, 10, 0), g_obj.transform.rotation);

	}
	/// <summary>
	/// Public because f_func finds methods through GetMethod(string), which searches only public
	/// members; the dice move reaches it as its callback.
	/// </summary>
	public void f_fill(GameObject o){
		o.GetComponent<MeshRenderer>().materials[1].color = new Color(1, 1, 1, 1);
		o.GetComponent<c_game_5_bingo_card>().bo_fill = true;
		f_show_edge(o.GetComponent<c_game_5_bingo_card>().g_edge, true, false);
		int p = o.GetComponent<c_game_5_bingo_card>().in_player;
		// A single fill can complete several lines, so the total can jump past 3 at once.
		if(f_bingo_count(p)>=3){
			f_end(p);
		}else{
			phase = "showdice";
		}
	}
	int f_bingo_count(int p){
		// All edges are first reset to their fill state, so only lines still complete end up green
		// and animated.
		foreach(GameObject g in g_decks[p]){
			f_show_edge(g.GetComponent<c_game_5_bingo_card>().g_edge, g.GetComponent<c_game_5_bingo_card>().bo_fill, false);
		}
		int in_b_cnt =0;
		// Each of the eight lines counts on its own: a full top row plus a full left column give
		// 2, sharing cell 0.
		if(f_bingocheck(p, 0, 1, 2)){in_b_cnt++;}		
		if(f_bingocheck(p, 3, 4, 5)){in_b_cnt++;}
		if(f_bingocheck(p, 6, 7, 8)){in_b_cnt++;}
		if(f_bingocheck(p, 0, 3, 6)){in_b_cnt++;}
		if(f_bingocheck(p, 1, 4, 7)){in_b_cnt++;}
		if(f_bingocheck(p, 2, 5, 8)){in_b_cnt++;}
		if(f_bingocheck(p, 0, 4, 8)){in_b_cnt++;}
		if(f_bingocheck(p, 2, 4, 6)){in_b_cnt++;}
		return in_b_cnt;
	}
	bool f_bingocheck(int p, int a0, int a1, int a2){
		bool bo = false;
		bool b0 = (f_card(p, a0)).bo_fill;
		bool b1 = (f_card(p, a1)).bo_fill;
		bool b2 = (f_card(p, a2)).bo_fill;
		if(b0 && b1 && b2){
			c_game_5_bingo_card c0 = f_card(p, a0);
			c_game_5_bingo_card c1 = f_card(p, a1);
			c_game_5_bingo_card c2 = f_card(p, a2);
			f_show_edge(c0.g_edge, true, true);
			f_show_edge(c1.g_edge, true, true);
			f_show_edge(c2.g_edge, true, true);
			bo = true;
		}
		return bo;
	}
	void f_unfilled(int p){
		bool bo = false;
		int in_g = -1;
		// Only the lowest-indexed filled card is cleared; with none filled the wrong press only
		// shows the mark and sound.
		for(int i=0; i<9; i++){
			if(g_decks[p][i].GetComponent<c_game_5_bingo_card>().bo_fill){
				bo = true;
				in_g = i;
				break;
			}
		}
		if(bo){
			g_decks[p][in_g].GetComponent<MeshRenderer>().materials[1].color = new Color(1, 1, 1, 0.5f);
			g_decks[p][in_g].GetComponent<c_game_5_bingo_card>().bo_fill = false;
			f_show_edge(g_decks[p][in_g].GetComponent<c_game_5_bingo_card>().g_edge, false, false);
			// Recounting redraws the edges so a line broken by this card stops glowing.
			f_bingo_count(p);
			f_particle("p_rect", g_decks[p][in_g].transform.position, 1);
		}

	}
	void f_end(int p){
		f_particle("p_flower", new Vector3(-1000, 0, 0), 1);
		te_exs[p].text = "WIN!";
		te_exs[p].color = new Color(1, 1, 1, 1);
		phase = "end";
		f_sound("s_wow_02");
	}
	void f_press(GameObject o){
		c_game_5_bingo_dice cd = g_dice.GetComponent<c_game_5_bingo_dice>();
		c_game_5_bingo_card cb = o.GetComponent<c_game_5_bingo_card>();
		int in_player = cb.in_player;
		int in_card = cb.in_number;
		int in_dice = cd.in_number;
		// Setting "fill" blocks further presses until f_fill sets "showdice".
		if(in_card == in_dice && !cb.bo_fill){
			phase = "fill";
			cd.f_move(o, "f_fill", new object[]{o});
			f_sound("match");
		}else{
			// The mark appears at full alpha and the bo_setting fade in Update lowers it again.
			im_oxs[in_player].color = new Color(1, 1, 1, 1);
			f_unfilled(in_player);
			f_sound("error");
		}
	}
	c_game_5_bingo_card f_card(int p, int n){
		return g_decks[p][n].GetComponent<c_game_5_bingo_card>();
	}
	void f_wait(int waittime, string func, object[] vs){
		// -1 selects the default of 60 frames.
		if(waittime == -1){
			waittime = in_wait_default;
		}

		in_wait = waittime;
		st_func = func;
		vars = vs;
	}
	public void f_func(string ss, object[] vs){
		// Arguments in vs must match the method's parameters in count and type for Invoke to
		// succeed.
		MethodInfo theMethod = GetType().GetMethod(ss);
		if(theMethod != null){
			theMethod.Invoke(this, vs);
		}else{
			print("mothod is null");
		}
	}
	void f_particle(string nm, Vector3 pos, float scl){
		GameObject g = Resources.Load("particle/"+nm) as GameObject;
		
		GameObject g2 = (GameObject) Instantiate(g, pos, g.transform.rotation);
		g2.transform.localScale = g2.transform.localScale * scl;
	}
	void f_sound(string nm){
		// Sounds rotate over the three sources "as0", "as1" and "as2", so up to three can overlap.
		AudioSource au = GameObject.Find("as"+in_wave.ToString()).GetComponent<AudioSource>();
		au.clip = Resources.Load("wav/"+nm) as AudioClip;
		au.Play();
		in_wave++;
		if(in_wave >2){
			in_wave = 0;
		}
	}
}
