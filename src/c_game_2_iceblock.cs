/*
 * Runs a turn-based game on a grid of ice blocks under a duck. A player picks a touchable block,
 * holds to charge a power bar, and releases to strike it, which starts a countdown before the next
 * turn. Update passes mouse input (off Android) and the first touch to f_pan_start, f_pan and
 * f_pan_end. Pressing selects a block, dragging orbits g_pivot and cancels the selection, and
 * releasing calls f_shoot. The string phase drives the flow: "selected" swings the power bar,
 * "time" drains the timer until f_next, and "death" is set once the duck falls below y 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class c_game_2_iceblock : MonoBehaviour {

    /// <summary>
    /// Set from the PlayerPrefs key "lang"; when true, Start and f_set_info use the Korean strings.
    /// </summary>
    bool kor = false;

	/// <summary>
	/// The values set or compared in this class are "select", "selected", "time", "death", "end"
	/// and "s".
	/// </summary>
	private string phase = "select";
    /// <summary>
    /// Fraction of the countdown left, from 1 down to 0, shown as the x scale of im_time.
    /// </summary>
    private float fl_time = 1f;
    /// <summary>
    /// Per-frame step of fl_power; its sign flips at the bounds so the bar sweeps back and forth.
    /// </summary>
    private float fl_power_add = 0.02f;
	private bool bo_touch = false;
	private Vector2 v2_pan_ori;
	private Text te_info;
	private int in_next = 0;
    private GameObject g_pivot;
    /// <summary>
    /// Screen width in pixels, used to scale drag distance so rotation per drag is the same at any
    /// resolution.
    /// </summary>
    private int in_wid = 0;
    private GameObject g_duck;
    private GameObject g_time;
    private GameObject g_power;
    private float fl_power = 0;
    private GameObject g_touched;
	
    /// <summary>
    /// Index of the next of the three AudioSources "as0" to "as2" that f_sound uses in turn.
    /// </summary>
    private int in_wave = 0;
    // Use this for initialization
    void Start () {
        if (PlayerPrefs.GetString("lang") == "kor")  {
            kor = true;
            GameObject.Find("te_time").GetComponent<Text>().text = "시간";
            GameObject.Find("te_power").GetComponent<Text>().text = "파워";
        }
        te_info = GameObject.Find("te_info").GetComponent<Text>();
        g_pivot = GameObject.Find("g_pivot");
        g_duck = GameObject.Find("g_duck");
        g_power = GameObject.Find("im_power");
        g_time = GameObject.Find("im_time");

        f_set_info();

        // Random.Range(0, 2) yields 0 or 1, so half of the runs use the duck_1 texture.
        if (Random.Range(0, 2) == 0)
        {
            g_duck.GetComponent<MeshRenderer>().materials[0].mainTexture = Resources.Load("texture/0/duck_1") as Texture;
        }

        in_wid = Screen.width;

        f_set_touchable();
    }
	
	// Update is called once per frame
	void Update () {
		// Fades the info text by 0.015 alpha per frame, so full opacity is gone after about 67
		// frames; f_set_info restores alpha 1.
		if ( te_info.color.a > 0 && phase != "end" && phase != "death")  {
			Color col = te_info.color;
			float fl_alpha = col.a - 0.015f;
			if(fl_alpha > 1){
				fl_alpha = 1;
			}
			te_info.color = new Color(col.r, col.g, col.b, fl_alpha);
		}
		if(Application.platform != RuntimePlatform.Android){
			Vector2 v = Input.mousePosition;
			if(Input.GetMouseButtonDown(0)){
				f_pan_start(v);
			}
			if(Input.GetMouseButtonUp(0)){
				f_pan_end(v);
			}
			// While the button is held, the position is fed to f_pan every frame.
			if(bo_touch){
				f_pan(v);
			}
		}
		if(Input.touchCount > 0){
			Vector2 v1 = Input.GetTouch(0).position;
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				f_pan_start(v1);
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Moved){
				f_pan(v1);
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Ended){
				f_pan_end(v1);
			}
		}
		if(phase == "selected")  {
			fl_power += fl_power_add;
			// The bound is checked after the add, so the value can go one step past 1 or 0 before
			// it turns; from 0 it reaches 1 in about 50 frames.
			if(fl_power >= 1 || fl_power <= 0)  {
				fl_power_add = -fl_power_add;
			}
			Vector3 sc = g_power.transform.localScale;
			g_power.transform.localScale = new Vector3(fl_power, sc.y, sc.z);
		}
		if(phase == "time")  {
			// At 0.005 per frame, a full countdown takes 200 frames.
			fl_time -= 0.005f;
			if(fl_time <= 0){
				f_next();
			}
			Vector3 sc = g_time.transform.localScale;
            g_time.transform.localScale = new Vector3(fl_time, sc.y, sc.z);
		}
		// The phase check stops f_end from running again on later frames while the duck stays low.
		if(g_duck.transform.position.y < 0 && phase != "death")  {
			f_end();
		}
	}
	/// <summary>
	/// Records the drag origin, and selects a block only outside "death" and "time", when the hit
	/// object is tagged selectable and b_touchable. A selection is tinted yellow and its neighbours
	/// refreshed; otherwise g_touched is cleared so that release does not shoot.
	/// </summary>
	void f_pan_start(Vector2 v){
        bo_touch = true;
        v2_pan_ori = v;
        g_touched = f_raycast(v);
        if(phase != "death" && g_touched != null && g_touched.tag == "selectable" && phase != "time" && g_touched.GetComponent<c_game_2_iceblock_each>().b_touchable)  {
            bo_touch = true;
            g_touched.GetComponent<MeshRenderer>().materials[0].color = new Color(1, 1, 0.2f, 1);
            g_touched.GetComponent<c_game_2_iceblock_each>().f_check_around();
            phase = "selected";
        }else{
            g_touched = null;
        }
	}
	void f_pan(Vector2 v){
        // No rotation while the camera reports a zoom; f_pan_end clears b_zoom on every release.
        if (!Camera.main.GetComponent<c_game_cam>().b_zoom) {
            Vector3 v3 = g_pivot.transform.localEulerAngles;
            // Deltas are in percent of screen width: a 54-pixel move on a 1080-pixel screen gives
            // 5 degrees.
            float fl_x = (v.x - v2_pan_ori.x) / in_wid * 100;
            float fl_y = (v.y - v2_pan_ori.y) / in_wid * 100;
            if (Mathf.Abs(fl_x) > 1 || Mathf.Abs(fl_y) > 1 && phase != "time")  {
                // Dragging cancels a selection; f_reset_value clears g_touched, so the following
                // release shoots nothing.
                if (phase == "selected")  {
                    f_reset_value();
                }
            }
            float x = v3.x;
            // Tilt stays strictly between 0 and 50 degrees: a move that would leave that range
            // keeps x unchanged, while yaw has no limit.
            if(v3.x - fl_y > 0 && v3.x - fl_y < 50)  {
                x = v3.x - fl_y;
            }
            g_pivot.transform.localEulerAngles = new Vector3(x, v3.y + fl_x, v3.z);
            // Moving the origin each call makes the deltas incremental rather than totals since
            // the press.
            v2_pan_ori = v;
        }
	}
	void f_pan_end(Vector2 v){
        bo_touch = false;
        Camera.main.GetComponent<c_game_cam>().b_zoom = false;
        // Only a selection that survived the drag is struck.
        if (g_touched != null && g_touched.tag == "selectable"){
            bo_touch = false;
            phase = "time";
            f_shoot();
        }
	}
	GameObject f_raycast(Vector3 v){
        GameObject g = null;
        var touch = new Vector3(v.x, v.y, 0);
        Ray ray = Camera.main.ScreenPointToRay(touch);
        RaycastHit hit;
        // Returns the first collider hit along the ray from the screen point, or null.
        if (Physics.Raycast(ray, out hit, Mathf.Infinity)){
            if (hit.collider != null)
            {
                g = hit.collider.gameObject;
            }
        }
        return g;
	}
    void f_end(){
        f_sound("glass4");
        f_sound("s_music_unmyung");
        // Making the duck kinematic freezes it in place; phase must be "death" before f_set_info
        // so the defeat text is chosen.
        g_duck.GetComponent<Rigidbody>().isKinematic = true;
        phase = "death";
        gameObject.GetComponent<c_game_cam>().f_shake(10, 50);
        f_particle("p_skel", g_pivot.transform.position, 2);
        f_set_info();
        StartCoroutine("f_show_returnmenu");
    }
    IEnumerator f_show_returnmenu()  {
        yield return new WaitForSeconds(1f);
        GameObject.Find("g_returnmenu").GetComponent<c_ui_returnmenu>().f_show_returnbutton();
    }
    /// <summary>
    /// Restores both bars, then recolours every block white if touchable and red if not, and clears
    /// the selection. Update acts on no branch for "s", so the bars stay idle until the next
    /// selection.
    /// </summary>
    void f_reset_value(){
        fl_time = 1;
        fl_power = 0;
        fl_power_add = 0.02f;
        g_power.transform.localScale = new Vector3(0, 1, 1);
        g_time.transform.localScale = new Vector3(1, 1, 1);

        for(int i = 0 ; i < GameObject.Find("ice").transform.childCount ; i++){
            Transform tr_ice = GameObject.Find("ice").transform.GetChild(i);
            if(tr_ice.GetComponent<c_game_2_iceblock_each>().b_touchable)  {
                tr_ice.GetComponent<MeshRenderer>().materials[0].color = new Color(1, 1, 1, 1);
            }else{
                tr_ice.GetComponent<MeshRenderer>().materials[0].color = new Color(1,0.2f,0.2f,1);
            }
        }
        g_touched = null;
        phase = "s";
    }
    /// <summary>
    /// Runs when the countdown reaches 0. f_reset_value comes after f_set_touchable so that the
    /// colours match the newly drawn flags.
    /// </summary>
    void f_next(){
		in_next++;
        f_set_info();
        f_set_touchable();
        f_reset_value();
        phase = "select";
    }

    void f_set_touchable(){
        int in_total = GameObject.Find("ice").transform.childCount;
        // Random picks can repeat, so up to a third of the blocks become untouchable; with 9
        // blocks, 3 picks are drawn from 0 to 8.
        int in_count = in_total / 3;
        for (int i = 0; i < in_total; i++) {
            GameObject.Find("ice").transform.GetChild(i).GetComponent<c_game_2_iceblock_each>().b_touchable = true;
        }
        for(int i = 0 ; i < in_count ; i++){
            int in_rnd = Random.Range(0, in_total);
            GameObject.Find("ice").transform.GetChild(in_rnd).GetComponent<MeshRenderer>().materials[0].color = new Color(1, 0.2f, 0.2f, 1);
            GameObject.Find("ice").transform.GetChild(in_rnd).GetComponent<c_game_2_iceblock_each>().b_touchable = false;
        }
    }
    void f_shoot() {
        f_sound("glass" + Random.Range(0, 4));
        Camera.main.GetComponent<c_game_cam>().f_shake(4, 25);

        // Power above 0.6 frees the block and pushes it down with power times 60000; at 0.8 that
        // is a force of 48000. Weaker hits only sink it by fl_power.
        float fl_p = fl_power * 60000;
        int in_mul = 3;
        if(fl_power > 0.6f)  {
            g_touched.GetComponent<c_game_2_iceblock_each>().f_remove();
            g_touched.GetComponent<Rigidbody>().AddForce(Vector3.up * -fl_p);
        }else{
            g_touched.GetComponent<c_game_2_iceblock_each>().f_pos(fl_power);
            in_mul = 2;
        }
        for (int i = 0; i < GameObject.Find("ice").transform.childCount; i++) {
            // Every block sinks a little: with in_mul 3, Range(0, 3) gives 0, 1 or 2, so the sinks
            // are 0, 0.05 or 0.1; with in_mul 2 they are 0 or 0.05.
            float fl_rnd = Random.Range(0, in_mul) / 10f;
            GameObject.Find("ice").transform.GetChild(i).GetComponent<c_game_2_iceblock_each>().f_pos(fl_rnd / 2);
        }
        // The neighbours found by f_check_around when the block was selected sink four times as
        // far, for example 0.4 after a strong hit.
        for(int i = 0; i < 6; i++)  {
            if(g_touched.GetComponent<c_game_2_iceblock_each>().g_sides[i] != null)   {
                // Neighbours already freed have no parent and are skipped.
                if(g_touched.GetComponent<c_game_2_iceblock_each>().g_sides[i].transform.parent != null)  {
                    float fl_rnd = Random.Range(0, in_mul) / 10f;
                    g_touched.GetComponent<c_game_2_iceblock_each>().g_sides[i].GetComponent<c_game_2_iceblock_each>().f_pos(fl_rnd * 2);
                }
            }
        }
        f_reset_value();
        phase = "time";
    }
    /// <summary>
    /// Chooses the first or next player text from in_next, replaces it with the defeat text in
    /// "death", and resets alpha so the fade starts again.
    /// </summary>
    void f_set_info()  {
		string te = string.Empty;
		if(in_next > 0){
            te = "Next player. Touch a Block and Add Power!";
            if(kor)  {
                te = "다음 선수. 블럭을 선택하고 힘을 주세요!";
            }
		}else{
            te = "First player. Touch a Block and Add Power!";
            if (kor)  {
                te = "첫번째 선수. 블럭을 선택하고 힘을 주세요!";
            }
		}

        if(phase == "death")  {
			te = "You defeat!";
            if(kor)  {
                te = " 당 첨 ";
            }
		}

		te_info.text = te;
		te_info.color = new Color(1, 1, 1, 1);
    }
    void f_particle(string nm, Vector3 pos, float scl){
        GameObject g_prefab = Resources.Load("particle/" + nm) as GameObject;
        GameObject particle = (GameObject)Instantiate(g_prefab, pos, g_prefab.transform.rotation);
        particle.transform.localScale = particle.transform.localScale * scl;
    }
    /// <summary>
    /// Rotating through three sources lets up to three clips overlap; each call replaces the clip
    /// on the source it uses.
    /// </summary>
    void f_sound(string nm) {
        AudioSource aud = GameObject.Find("as" + in_wave.ToString()).GetComponent<AudioSource>();
        aud.clip = Resources.Load("wav/" + nm) as AudioClip;
        aud.Play();
        in_wave++;
        if(in_wave > 2)  {
            in_wave = 0;
        }
    }
}
