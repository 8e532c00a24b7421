/*
 * Drives one bingo card through a string-valued phase. In "show" it sweeps back and forth along x,
 * spins, and now and then swaps its face texture. In "move" it steps toward a target object, and
 * in "fadeout" it fades its materials out. f_phase and f_move are the outside entry points. Both
 * store a callback name and its arguments, which are handed to the camera's c_game_5_bingo f_func
 * just before the card destroys itself at the end of a fade or a move. Setting phase to "stop"
 * freezes all per-frame work.
 */
using UnityEngine;

public class c_game_5_bingo_dice : MonoBehaviour {

	public int in_number;
	public int in_cd;
	object[] vars;

	//move
	Vector3 v_target;
	GameObject g_target;
	public string phase = "show";
	string func = string.Empty;
	float fl_x_add = 8f; 
	float fl_z_add = 8f;

	//show
	float fl_move_add = 2f;
	int in_change_time = 150;
	public int in_player;


	void Start () {
		f_change ();
	}
	
	// Update is called once per frame
	void Update () {
		if (phase != "stop") {
			if (phase == "fadeout") {
				// Only the first material's alpha is read, and both materials get the same reduced
				// colour, so the second also takes the first material's RGB; at 0.01 per frame a
				// fully opaque card fades in about 100 frames.
				Color co = GetComponent<MeshRenderer> ().materials [0].color;
				if (co.a <= 0) {
					if (func != string.Empty) {
						Camera.main.GetComponent<c_game_5_bingo> ().f_func (func, vars);
					}
					Destroy (gameObject);
				} else {
					GetComponent<MeshRenderer> ().materials [0].color = new Color (co.r, co.g, co.b, co.a - 0.01f);
					GetComponent<MeshRenderer> ().materials [1].color = new Color (co.r, co.g, co.b, co.a - 0.01f);
				}
			}
			// Each moving axis is checked on its own (one with a zero step is not); whichever axis
			// reaches the target first ends the move, so the card snaps to the target rather than
			// overshooting.
			if (phase == "move") {
				gameObject.transform.position = new Vector3 (gameObject.transform.position.x+fl_x_add,gameObject.transform.position.y ,gameObject.transform.position.z +fl_z_add);
					if (fl_x_add > 0){ if (gameObject.transform.position.x >= v_target.x) {f_end_move ();}}
					else if (fl_x_add < 0){ if (gameObject.transform.position.x <= v_target.x) {f_end_move ();}}
					if (fl_z_add > 0){ if (gameObject.transform.position.z >= v_target.z) {f_end_move ();}}
					else if (fl_z_add < 0){ if (gameObject.transform.position.z <= v_target.z) {f_end_move ();}}
			}
			if (phase == "show") {
				Vector3 v = gameObject.transform.position;
				Vector3 rv = gameObject.transform.eulerAngles;
				gameObject.transform.position = new Vector3 (v.x + fl_move_add,v.y,v.z);
				gameObject.transform.eulerAngles = new Vector3 (rv.x,rv.y+1,rv.z);
				v = gameObject.transform.position;
				// Reversing the step at either edge keeps the card bouncing between x -1220 and
				// -780.
				if (v.x >= -780 || v.x <= -1220) {
					fl_move_add = -fl_move_add;
				}
				in_change_time--;
				if (in_change_time <= 0) {
					// The next face change comes after 150 to 249 frames, since the int overload
					// excludes the upper bound.
					in_change_time = Random.Range (150, 250);
					f_change ();
				}
			}
		}
	}

	void f_change(){
		// Picks face 0 to 21 and loads the texture with that number from Resources.
		in_number = Random.Range (0, 22);
		GetComponent<MeshRenderer> ().materials [1].mainTexture = Resources.Load ("texture/5/"+in_number.ToString()) as Texture;
	}

	public void f_phase(string phas, string fun, object[] vs){
		// A call with the phase already set is ignored, so its callback and arguments do not
		// replace the stored ones.
		if (phase != phas) {
			phase = phas;
			func = fun;
			vars = vs;
		}
	}

	public void f_move(GameObject t, string fun, object[] vs){
		func = fun;
		vars = vs;
		Vector3 v = t.transform.position;
		g_target = t;
		fl_x_add = 8f; 
		fl_z_add = 8f;
		Vector3 vv = gameObject.transform.position;
		// Example: from (0,0,0) to (100,0,50) this gives 1, so both steps stay 8; the tangent 0.5
		// then makes the z step 4, so the card moves 8 in x and 4 in z per frame.
		float fl_dist = Mathf.Sqrt (Mathf.Pow (v.x - vv.x, 2f) + Mathf.Pow (v.y - vv.y, 2f)) / 100f;
		if (fl_dist > 0) {
			fl_x_add *=  fl_dist;
			fl_z_add *= fl_dist;
		}
		float fl_tangent = 2.0f;
		if (v.x - vv.x != 0) {
			fl_tangent = (v.z - vv.z)/(v.x - vv.x);
		} else {
			// With no x difference the card moves along z only, and the tangent keeps its default
			// of 2.
			fl_x_add = 0;
		}
		if (v.x < vv.x) {
			fl_x_add *= -1;
		}
		fl_z_add *= fl_tangent;
		// Signs are set again after the tangent multiply, because a negative tangent can point the
		// z step the wrong way.
		if (v.z < vv.z && fl_z_add > 0) {
			fl_z_add *= -1;
		}
		if (v.z > vv.z && fl_z_add < 0) {
			fl_z_add *= -1;
		}
		v_target = v;
		phase = "move";
	}

	void f_end_move(){
		// Both axis checks in Update can call this in the same frame; the phase test makes the
		// second call do nothing.
		if (phase == "move") {
			phase = "endmove";
			gameObject.transform.position = g_target.transform.position;
			gameObject.transform.localScale = g_target.transform.localScale;
			gameObject.transform.rotation = g_target.transform.rotation;
			// Under a mirrored parent (negative z scale) the card is turned 180 degrees about y.
			if (g_target.transform.parent.localScale.z < 0) {
				Vector3 v = gameObject.transform.eulerAngles;
				gameObject.transform.eulerAngles = new Vector3 (v.x,v.y+180,v.z);
			}
			if (func != string.Empty) {
				Camera.main.GetComponent<c_game_5_bingo> ().f_func (func, vars);
			}
			func = string.Empty;
			Destroy (gameObject);
		}
	}
}
