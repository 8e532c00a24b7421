using UnityEngine;
using UnityEngine.UI;

public class c_game_cam : MonoBehaviour {

	bool bo_camshake;
	int in_shakepower = 12;
	int in_camshake_n = 80;
	Vector3 v_campos;
	Scrollbar s_zoom;
	public bool b_zoom = false;
	float fl_camfov;
	// Use this for initialization
	void Start () {
		if (GameObject.Find ("s_zoom") != null) {
			s_zoom = GameObject.Find ("s_zoom").GetComponent<Scrollbar> ();
		}
		fl_camfov = gameObject.GetComponent<Camera> ().fieldOfView;
		v_campos = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if (bo_camshake) {
			in_camshake_n--;
			if (in_camshake_n > 0) {
				// Offset range narrows as the counter falls, e.g. 80 frames at power 12 starts at
				// about ±6 units and shrinks to zero.
				int o = Random.Range (-in_camshake_n/in_shakepower, in_camshake_n/in_shakepower);
				int t = Random.Range (-in_camshake_n/in_shakepower, in_camshake_n/in_shakepower);
				gameObject.transform.position = new Vector3 (v_campos.x, v_campos.y + o,v_campos.z + t);
			} else {
				bo_camshake = false;
				// Restores the position saved when the shake began.
				gameObject.transform.position = v_campos;
			}
		}
	}

	public void f_shake(int n, int t){
		in_shakepower = n;
		in_camshake_n = t;
		// Captured only when no shake runs, so a shake that starts during another returns to the
		// spot from before both, not to a shaken one.
		if (!bo_camshake) {
			v_campos = gameObject.transform.position;
		}
		bo_camshake = true;
	}

	public void f_change_zoom(){
		// Slider 0.5 keeps the starting field of view; 0 and 1 shift it by +40 and -40 degrees.
		gameObject.GetComponent<Camera> ().fieldOfView = fl_camfov - 80f * (s_zoom.value-0.5f);
		b_zoom = true;
	}
}
