/*
 * Runs a block game in which dragging turns a pivot on two axes while pressing a block charges and
 * releases a push. Each press is raycast. If a block is hit, it is highlighted and the power bar
 * swings until release, which pushes it and starts the "time" phase. When the timer empties,
 * f_next gives the turn to the next player. A duck below y 0 sets "death" and shows the defeat
 * message, and input is read only in "selecthole".
 */
using UnityEngine;
using UnityEngine.UI;
public class c_game_2_blocktop : MonoBehaviour {
	
	string phase = "selecthole";
	bool kor;
	
	bool bo_touch;
	bool bo_pan;
	Vector2 v2_pan_ori;
	Text te_info;
	
	int in_next;
	GameObject g_pivot;
	/// <summary>
	/// The cached screen width scales drag movement on both axes.
	/// </summary>
	int in_wid;
	
	GameObject g_duck;
	GameObject g_time;
	GameObject g_power;
	float fl_power;
	GameObject g_touched;
	float fl_power_add = 0.02f;
	float fl_time =1f;
	void Start () {
		if(PlayerPrefs.GetString("lang")=="kor")
		{
				kor = true;
			
			
		}
		te_info=GameObject.Find("te_info").GetComponent<Text>();
		g_pivot=GameObject.Find("g_pivot");
		g_duck = GameObject.Find("g_duck");
		g_power=GameObject.Find("im_power");
		g_time=GameObject.Find("im_time");
		
		f_set_info();
		if(Random.Range(0,2)==0)
		{
			g_duck.GetComponent<MeshRenderer>().materials[0].mainTexture = Resources.Load ("texture/0/duck_1") as Texture;
		}
		in_wid=Screen.width;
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
		
		if(phase=="selecthole")
		{
			if(Application.platform!=RuntimePlatform.Android)
			{
				Vector2 v = Input.mousePosition;
				if(Input.GetMouseButtonDown(0))f_pan_start(v);
				if(Input.GetMouseButtonUp(0)) f_pan_end(v);
				// Rotation runs whenever the pointer is down, even while a block is held, so
				// dragging during a charge also turns the view.
				if(bo_touch)f_pan(v);
			}
			if(Input.touchCount>0)
			{
				Vector2 v = Input.GetTouch(0).position;
				if(Input.GetTouch(0).phase==TouchPhase.Began)f_pan_start(v); else
				if(Input.GetTouch(0).phase==TouchPhase.Moved)f_pan(v); else
				if(Input.GetTouch(0).phase==TouchPhase.Ended)f_pan_end(v);
			}
		}
		// While a block is held, power bounces between 0 and 1 as in c_game_1_block; the release
		// sets the force.
		if(bo_touch==true&&g_touched!=null&&g_touched.name.Contains("b"))
		{
			fl_power+=fl_power_add;
			if(fl_power>=1||fl_power<=0)
			{
				fl_power_add=-fl_power_add;
			}
			Vector3 vp = g_power.transform.localScale;
			g_power.transform.localScale=new Vector3(fl_power,vp.y,vp.z);
		}
		// At 0.005 per frame the timer empties from 1 in 200 frames.
		if(phase=="time")
		{
			fl_time-=0.005f;
			if(fl_time<=0)
				f_next();
			Vector3 vr = g_time.transform.localScale;
			g_time.transform.localScale=new Vector3(fl_time,vr.y,vr.z);
		}
		// Checked in every phase except "death", including during the timer.
		if(g_duck.transform.position.y<0&&phase!="death")
		{
			f_end();
		}
	}
	
	private void f_pan_start(Vector2 v)
	{
		// bo_touch is set for every press, so a press on empty space still drags the view.
		bo_touch = true;
		v2_pan_ori = v;
		
		g_touched=f_raycast(v);
		if(g_touched!=null&&g_touched.name.Contains("b"))
		{
			bo_touch = true;
			g_touched.GetComponent<MeshRenderer>().materials[0].color = new Color(1f,1f,0.2f,1f);
		}
	}
	private void f_pan_end(Vector2 v)
	{
		bo_touch = false;
		bo_pan = false;
		
		// Pushes the block from the press, whatever lies under the release point.
		if(g_touched!=null&&g_touched.name.Contains("b"))
		{
			bo_touch = false;
			phase="time";
			f_shoot();
		}
	}
	private void f_pan(Vector2 v)
	{
		Vector3 vr = g_pivot.transform.localEulerAngles;
		// Both axes are divided by screen width, so equal pixel moves give equal angles. For
		// example, on an 800 px screen a 16 px move right adds 2 degrees of yaw, and moving up
		// lowers the x rotation.
		float fx = (v.x-v2_pan_ori.x)/in_wid*100f;
		float fy = (v.y-v2_pan_ori.y)/in_wid*100f;
		if(Mathf.Abs(fx)>1||Mathf.Abs(fy)>1)
		{
			bo_pan = true;
		}
		
		g_pivot.transform.localEulerAngles = new Vector3(vr.x-fy,vr.y+fx,vr.z);
		// Resetting the origin makes each call apply only the movement since the previous one.
		v2_pan_ori=v;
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
	
	
	private void f_end()
	{
		// Making the duck kinematic stops physics from moving it any further.
		g_duck.GetComponent<Rigidbody>().isKinematic=true;
		// Phase is set before f_set_info so the defeat text is chosen.
		phase="death";
		gameObject.GetComponent<c_game_cam>().f_shake(10,50);
		f_particle("p_skel",new Vector3(-600f,-120f,-300f),2f);
		f_set_info();
	}
	
	private void f_next()
	{
		in_next++;
		f_set_info();
		fl_time =1f;
		fl_power=0f;
		fl_power_add = 0.02f;
		g_power.transform.localScale = new Vector3(1f,1f,1f);
		g_time.transform.localScale = new Vector3(1f,1f,1f);
		
		// Back to the block-select phase, the only one in which Update reads input.
		phase ="selecthole";
		
		if(g_touched!=null)
		{
			// Clears the yellow press tint from the last block shot.
			g_touched.GetComponent<MeshRenderer>().materials[0].color = new Color(0.73f,0.78f,1f,1f);
		}
		g_touched=null;
	}
	private void f_shoot()
	{
		// Force and twist grow with the power held at release, as in c_game_1_block.
		float fl = fl_power*160000;
		float fx = Random.Range(-360*fl_power, 360*fl_power) +g_touched.transform.eulerAngles.x;
		float fy = Random.Range(-360*fl_power, 360*fl_power) +g_touched.transform.eulerAngles.y;
		float fz = Random.Range(-360*fl_power, 360*fl_power)+g_touched.transform.eulerAngles.z;
		g_touched.transform.eulerAngles = new Vector3(fx,fy,fz);
		g_touched.GetComponent<Rigidbody>().AddForce(Vector3.forward*fl,ForceMode.Force);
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
		// Setting alpha back to 1 restarts the fade in Update.
		te_info.color = new Color(1f,1f,1f,1f);
	}
	
	
	private void f_particle (string nm,Vector3 pos,float scl)
	{
		// Loads the named prefab from the particle folder and scales the new instance by scl.
		GameObject pr = Resources.Load ("particle/"+nm) as GameObject;
		GameObject go = (GameObject)Instantiate (pr, pos, pr.transform.rotation);
		go.transform.localScale = go.transform.localScale*scl;
	}
}
