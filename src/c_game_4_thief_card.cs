/*
 * Animates one card of the thief game: it either fades out or glides to a target object. f_move
 * sets up per-frame steps and the "move" phase, Update applies them, and f_end_move snaps the card
 * to the target's pose. When either animation ends, the stored method name and arguments go to
 * f_func on the main camera's c_game_4_thief.
 */
using UnityEngine;

public class c_game_4_thief_card : MonoBehaviour {

	public int in_number;
	public int in_cd;
	public string phase = "";
	private string func = "";
	private object[] vars;
	float fl_x_add = 8;
	float fl_z_add = 8;
	public int in_player;
	Vector3 v_target;
	GameObject g_target;
	

	// Update is called once per frame
	void Update () {
		if(phase == "fadeout"){
			// Both materials take material 0's colour with alpha lowered by 0.01 per frame, so a
			// fully opaque card is gone after about 100 frames.
			Color co = gameObject.GetComponent<MeshRenderer>().materials[0].color;
			if(co.a <= 0){
				if(func != ""){
					Camera.main.GetComponent<c_game_4_thief>().f_func(func, vars);
				}
				Destroy (gameObject);
			}else{
				gameObject.GetComponent<MeshRenderer>().materials[0].color = new Color(co.r, co.g, co.b, co.a-0.01f);
				gameObject.GetComponent<MeshRenderer>().materials[1].color = new Color(co.r, co.g, co.b, co.a-0.01f);
			}
		}
		if(phase == "move"){
			Vector3 g_pos = gameObject.transform.position;
			gameObject.transform.position = new Vector3(g_pos.x + fl_x_add, g_pos.y, g_pos.z + fl_z_add);
			g_pos = gameObject.transform.position;
			// Each moving axis is checked on its own, and the first axis to reach or pass its target
			// ends the move and snaps the card into place; an axis with a zero step is not checked.
			if(fl_x_add > 0){
				if(gameObject.transform.position.x >=v_target.x){
					f_end_move();
				}
			}else if(fl_x_add < 0){
				if(gameObject.transform.position.x <=v_target.x){
					f_end_move();
				}
			}
			if(fl_z_add>0){
				if(gameObject.transform.position.z >=v_target.z){
					f_end_move();
				}
			}else if(fl_z_add < 0){
				if(gameObject.transform.position.z <=v_target.z){
					f_end_move();
				}
			}
		}
	}
	/// <summary>
	/// A request for the phase already running is ignored, and its callback is kept.
	/// </summary>
	public void f_phase(string phas, string fun, object[] vs){
		if(phase != phas){
			phase = phas;
			func = fun;
			vars = vs;
		}
	}

	public void f_move(GameObject t, string fun, object[] vs){
		func = fun;
		vars = vs;
		Vector3 target = t.transform.position;
		g_target = t;
		fl_x_add = 8;
		fl_z_add =8;
		Vector3 my = gameObject.transform.position;
		// Steps scale with a hundredth of the x–y distance: dx 300 and dy 400 give 5, so the base
		// step of 8 becomes 40.
		float fl_dist = Mathf.Sqrt(Mathf.Pow(target.x - my.x, 2) + Mathf.Pow(target.y -my.y, 2))/100;
		if(fl_dist >0){
			fl_x_add *= fl_dist;
			fl_z_add *= fl_dist;
		}
		float fl_tangent = 2;
		if(target.x - my.x != 0){
			fl_tangent = (target.z - my.z) /(target.x - my.x);
		}else{
			fl_x_add = 0;
		}
		if(target.x < my.x){
			fl_x_add *= (-1);
		}
		// The z step is the x step's size times the slope dz/dx (2 when dx is zero), then signed
		// toward the target: dx 200, dz 100 turn an x step of 16 into a z step of 8.
		fl_z_add *= fl_tangent;
		if(target.z < my.z){
			if(fl_z_add > 0){
				fl_z_add *= (-1);
			}
		}
		if(target.z > my.z){
			if(fl_z_add <0){
				fl_z_add *= (-1);
			}
		}
		v_target = target;
		phase = "move";
	}
	void f_end_move(){
		// Only the first axis to arrive runs the snap and callback, even when both arrive in the
		// same frame.
		if(phase == "move"){
			phase = "endmove";
			gameObject.transform.position = g_target.transform.position;
			gameObject.transform.localScale = g_target.transform.localScale;
			gameObject.transform.rotation = g_target.transform.rotation;
			if(g_target.transform.parent.localScale.z < 0){
				Vector3 v = gameObject.transform.eulerAngles;
				gameObject.transform.eulerAngles = new Vector3(v.x, v.y+180, v.z);
			}
			
			if(func != ""){
				Camera.main.GetComponent<c_game_4_thief>().f_func(func, vars);
			}
			func = "";
		}
	}
}
