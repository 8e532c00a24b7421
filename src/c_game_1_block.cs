/*
 * Runs a turn-based block game with a duck resting on blocks. A player presses a block and holds
 * while a power bar swings between 0 and 1, and releasing pushes that block with that power. A
 * timer bar then runs down before the next player's turn. If the duck drops below y 0, the game
 * ends with the defeat message and the return button.
 */
using UnityEngine;
using UnityEngine.UI;
public class c_game_1_block : MonoBehaviour {
	
	
	string phase = "selectblock";
	bool bo_touch;
	Text te_info;
	int in_next;
	bool kor;
	
	GameObject g_time;
	GameObject g_power;
	float fl_power;
	GameObject g_touched;
	GameObject g_duck;
	/// <summary>
	/// Signed step added to fl_power each frame; its sign flips at each end of the swing.
	/// </summary>
	float fl_power_add = 0.02f;
	float fl_time =1f;
	int in_wave;
	void Start () {
		if(PlayerPrefs.GetString("lang")=="kor")
		{
				kor = true;
				GameObject.Find("te_time").GetComponent<Text>().text =  "시간";
				
				GameObject.Find("te_power").GetComponent<Text>().text =  "파워";
			
		}
		te_info=GameObject.Find("te_info").GetComponent<Text>();
		f_set_info();
		
		g_time=GameObject.Find("im_time");
		g_power=GameObject.Find("im_power");
		
		g_duck = GameObject.Find("g_duck");
		
		if(Random.Range(0,2)==0)
		{
			g_duck.GetComponent<MeshRenderer>().materials[0].mainTexture = Resources.Load ("texture/0/duck_1") as Texture;
		}
	}
	void Update () 
	{
		
		if(te_info.color.a>0&&phase!="end"&&phase!="death")
		{
			Color tecolor = te_info.color;
			float f = tecolor.a - 0.015f;
			if(f>1)f=1;
			te_info.color=new Color(tecolor.r,tecolor.g,tecolor.b,f);
		}
		
		// Presses and releases are only read in "selectblock", so no other block can be pushed
		// while the timer runs.
		if(phase =="selectblock")
		{
			if(Application.platform!=RuntimePlatform.Android)
			{
				Vector2 v = Input.mousePosition;
				if(Input.GetMouseButtonDown(0))f_pan_start(v);
				if(Input.GetMouseButtonUp(0)) f_pan_end(v);
			}
			if(Input.touchCount>0)
			{
				Vector2 v = Input.GetTouch(0).position;
				if(Input.GetTouch(0).phase==TouchPhase.Began)f_pan_start(v); else
				if(Input.GetTouch(0).phase==TouchPhase.Moved){} else
				if(Input.GetTouch(0).phase==TouchPhase.Ended)f_pan_end(v);
			}
		}
		
		// Power moves by 0.02 a frame. From 0 it reaches 1 in about 50 frames, then the step turns
		// negative and power falls back, repeating while held.
		if(bo_touch==true)
		{
			fl_power+=fl_power_add;
			if(fl_power>=1||fl_power<=0)
			{
				fl_power_add=-fl_power_add;
			}
			Vector3 vr = g_power.transform.localScale;
			g_power.transform.localScale=new Vector3(fl_power,vr.y,vr.z);
		}
		
		if(phase=="time")
		{
			// At 0.005 per frame the bar empties from 1 in 200 frames, and then f_next hands over
			// the turn.
			fl_time-=0.005f;
			if(fl_time<=0)
				f_next();
			Vector3 vr = g_time.transform.localScale;
			g_time.transform.localScale=new Vector3(fl_time,vr.y,vr.z);
		}
		
		// Checked in every phase except "death", so a duck that falls during the timer also ends
		// the game.
		if(g_duck.transform.position.y<0&&phase!="death")
		{
			f_end();
		}
	}
	
	
	private void f_pan_start(Vector2 v)
	{
		g_touched=f_raycast(v);
		// Only objects whose name contains "b" count as blocks, and the pressed block turns
		// yellow.
		if(g_touched!=null&&g_touched.name.Contains("b"))
		{
			bo_touch = true;
			g_touched.GetComponent<MeshRenderer>().materials[0].color = new Color(1f,1f,0.2f,1f);
		}
	}
	private void f_pan_end(Vector2 v)
	{
		
		// Uses the block from the press, not the release point; a press that hit no block makes
		// the release do nothing.
		if(g_touched!=null&&g_touched.name.Contains("b"))
		{
			bo_touch = false;
			phase="time";
			f_shoot();
		}
	}
	private GameObject f_raycast(Vector3 v)
	{
		GameObject g = null;
		Vector3 v2 = new Vector3(v.x, v.y, 0);
		Ray ray = Camera.main.ScreenPointToRay (v2);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
			if(hit.collider!=null)
			{
				g=hit.collider.gameObject;
			}
		}
		return g;
	}
	
	private void f_shoot()
	{
		f_sound("glass"+Random.Range(0,4));
		// Power scales both effects. At 0.5 the push is 80000 along world forward, and each axis
		// turns by up to 180 degrees either way.
		float fl = fl_power*160000;
		float fx = Random.Range(-360*fl_power, 360*fl_power) +g_touched.transform.eulerAngles.x;
		float fy = Random.Range(-360*fl_power, 360*fl_power) +g_touched.transform.eulerAngles.y;
		float fz = Random.Range(-360*fl_power, 360*fl_power)+g_touched.transform.eulerAngles.z;
		g_touched.transform.eulerAngles = new Vector3(fx,fy,fz);
		g_touched.GetComponent<Rigidbody>().AddForce(Vector3.forward*fl,ForceMode.Force);
	}
	
	private void f_next()
	{
		in_next++;
		f_set_info();
		fl_time =1f;
		fl_power=0f;
		fl_power_add = 0.02f;
		// Both bars return to full width, while fl_power stays 0 until the next hold.
		g_power.transform.localScale = new Vector3(1f,1f,1f);
		g_time.transform.localScale = new Vector3(1f,1f,1f);
		
		phase ="selectblock";
		
		if(g_touched!=null)
		{
			// Clears the yellow press tint from the last block shot.
			g_touched.GetComponent<MeshRenderer>().materials[0].color = new Color(0.73f,0.78f,1f,1f);
		}
		g_touched=null;
	}
	
	private void f_end()
	{
		f_sound("glass4");
		f_sound("s_music_unmyung");
		// Making the duck kinematic stops physics from moving it any further.
		g_duck.GetComponent<Rigidbody>().isKinematic=true;
		// Phase is set before f_set_info so the defeat text is chosen and the fade and fall check
		// stop.
		phase="death";
		gameObject.GetComponent<c_game_cam>().f_shake(10,50);
		f_particle("p_skel",new Vector3(-600f,-120f,-300f),2f);
		f_set_info();
		GameObject.Find("g_returnmenu").GetComponent<c_ui_returnmenu>().f_show_returnbutton();
	}
	
	private void f_set_info()
	{
		string s = string.Empty;
		if(in_next>0)
		{
			s="Next player. Touch a Block and Add Power!";
			if(kor)
				s="다음 선수. 블럭을 선택하고 힘을 주세요!";
		}
		else
		{
			s="First player. Touch a Block and Add Power!";
			if(kor)
				s="첫번째 선수. 블럭을 선택하고 힘을 주세요!";
		}
		
		if(phase=="death")
		{
			s="You defeat!";
			if(kor)
				s=" 당 첨 ";
		}
		te_info.text=s;
		te_info.color = new Color(1f,1f,1f,1f);
	}
	
	
	private void f_particle (string nm,Vector3 pos,float scl)
	{
		GameObject pr = Resources.Load ("particle/"+nm) as GameObject;
		GameObject go = (GameObject)Instantiate (pr, pos, pr.transform.rotation);
		go.transform.localScale = go.transform.localScale*scl;
	}
	
	private void f_sound(string nm)
	{
		// Rotates over as0, as1 and as2, so consecutive sounds, such as the two in f_end, play on
		// different sources.
		AudioSource targetas  =GameObject.Find ("as"+in_wave.ToString ()).GetComponent <AudioSource>();
		targetas.clip = Resources.Load ("wav/"+nm) as AudioClip;
		targetas.Play ();
		in_wave++;
		if(in_wave>2) in_wave=0;
	}
}
