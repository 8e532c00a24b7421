/*
 * Runs a turn-based knife roulette where one of 24 holes, picked at random in Start, is the losing
 * one. Players drag to spin the wheel, tap a free hole to place a knife, then press OK. The phase
 * field then moves through "shoot" and "fear", and Update waits for each Animation to stop before
 * it advances. A hole that does not lose returns play to "selecthole" for the next player. The
 * losing hole leads to "death" and then "end", which shows the return button.
 */
using UnityEngine;
using UnityEngine.UI;
public class c_game_0_roulette : MonoBehaviour {
	
	/// <summary>
	/// Every Update branch depends on this value, and it is set by f_press_ok, f_shooted, f_death
	/// and f_end.
	/// </summary>
	string phase = "selecthole";
	bool kor;
	
	bool bo_touch;
	bool bo_pan;
	Vector2 v2_pan_ori;
	GameObject g_roulette;
	GameObject g_roulette_duck;
	GameObject g_knife;
	Text te_info;
	GameObject g_ok;
	int in_selectedhole = -1;
	
	int in_next;
	/// <summary>
	/// Holds one flag per hole, set once a knife has gone into it, so that hole cannot be picked
	/// again.
	/// </summary>
	bool[] bo_holes;
	int in_theone;
	int in_wid;
	
	int in_wave;
	void Start () {
		if(PlayerPrefs.GetString("lang")=="kor")
			kor = true;
		
		g_roulette=GameObject.Find("roulette");
		g_roulette_duck=GameObject.Find("roulette_duck");
		te_info=GameObject.Find("te_info").GetComponent<Text>();
		g_ok=GameObject.Find("bu_ok");
		g_ok.SetActive(false);
		
		bo_holes = new bool[24];
		// Index of the losing hole, from 0 to 23, because the upper bound of the int Random.Range
		// is exclusive.
		in_theone = Random.Range(0,24);
		print(in_theone.ToString());
		f_set_info();
		
		if(Random.Range(0,2)==0)
		{
			g_roulette_duck.transform.Find("duck_body").GetComponent <SkinnedMeshRenderer>().materials[0].mainTexture = Resources.Load ("texture/0/duck_1") as Texture;
			g_roulette_duck.transform.Find("duck_head").GetComponent <SkinnedMeshRenderer>().materials[0].mainTexture = Resources.Load ("texture/0/duck_1") as Texture;
			g_roulette_duck.transform.Find("duck_leg").GetComponent <SkinnedMeshRenderer>().materials[0].mainTexture = Resources.Load ("texture/0/duck_1") as Texture;
		}
		
		in_wid=Screen.width;
	}
	void Update () 
	{
		// Fades the info text by 0.015 alpha per frame, so a fresh message at alpha 1 is gone
		// after about 67 frames; in "death" and "end" it stays fully visible.
		if(te_info.color.a>0&&phase!="end"&&phase!="death")
		{
			Color tecolor = te_info.color;
			float f = tecolor.a - 0.015f;
			if(f>1)f=1;
			te_info.color=new Color(tecolor.r,tecolor.g,tecolor.b,f);
		}
		
		
		
		if(phase=="selecthole")
		{
			// Mouse input is read only off Android, while touch input is checked on every
			// platform.
			if(Application.platform!=RuntimePlatform.Android)
			{
				Vector2 v = Input.mousePosition;
				if(Input.GetMouseButtonDown(0))f_pan_start(v);
				if(Input.GetMouseButtonUp(0)) f_pan_end(v);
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
		
		// f_shooted nulls g_knife, so this branch fires once per shot.
		if(phase=="shoot"&&g_knife!=null&&!g_knife.GetComponent<Animation>().isPlaying)
		{
			f_shooted();
		}
		if(phase=="fear"&&!g_roulette_duck.GetComponent<Animation>().isPlaying)
		{
			f_death();
		}
		if(phase=="death"&&!g_roulette_duck.GetComponent<Animation>().isPlaying)
		{
			f_end();
		}
	}
	
	private void f_pan_start(Vector2 v)
	{
		bo_touch = true;
		v2_pan_ori = v;
	}
	/// <summary>
	/// A release counts as a tap only if the drag never moved past the pan threshold, so spinning
	/// the wheel does not also pick a hole.
	/// </summary>
	private void f_pan_end(Vector2 v)
	{
		if(!bo_pan)
		{
			GameObject g = f_raycast(v);
			if(g!=null)
			{
				f_touch_hole(g);
			}
		}
		bo_touch = false;
		bo_pan = false;
	}
	private void f_pan(Vector2 v)
	{
		Vector3 vr = g_roulette.transform.localEulerAngles;
		// Horizontal movement since the previous call, as a percentage of screen width, becomes
		// degrees of spin. For example, on a 1000 px screen a 20 px move gives 2 degrees, which
		// also marks the gesture as a pan.
		float f = (v.x-v2_pan_ori.x)/in_wid*100f;
		if(Mathf.Abs(f)>1)
		{
			bo_pan = true;
		}
		
		g_roulette.transform.localEulerAngles = new Vector3(vr.x,vr.y-f,vr.z);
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
	
	
	private void f_touch_hole(GameObject g)
	{
		// The tapped object's name is parsed as its index into bo_holes.
		int i = System.Convert.ToInt16(g.name);
		if(bo_holes[i]==false)
		{
			in_selectedhole = i;
			f_create_knife(g);
			g_ok.SetActive(true);
		}
		else
		{
			// Tapping a used hole hides OK but leaves in_selectedhole and the knife where they
			// were.
			g_ok.SetActive(false);
		}
	}
	/// <summary>
	/// Needs g_knife, which f_create_knife supplies after a valid hole tap.
	/// </summary>
	public void f_press_ok()
	{
		g_ok.SetActive(false);
		g_knife.GetComponent<Animation>().Play("shoot");
		phase = "shoot";
	}
	
	private bool f_shooted()
	{
		f_sound("sword1");
		f_sound("duck"+Random.Range(0,2));
		// Dropping the reference leaves this knife in its hole, parented to the wheel, and makes
		// f_create_knife build a fresh knife on the next turn.
		g_knife=null;
		gameObject.GetComponent<c_game_cam>().f_shake(2,10);
		
		bo_touch=false;
		bo_holes[in_selectedhole]=true;
		// Each shot speeds up the idle animation by a further 0.2.
		g_roulette_duck.GetComponent<Animation>()["idle"].speed+=0.2f;
		// The coin flip only decides whether the losing hole dies at once or after a fear
		// animation. f_death checks the hole again when "fear" ends, so the outcome is the same.
		if(in_selectedhole==in_theone&&Random.Range(0,2)==0)
		{
			f_death();
			return false;
		}
		else
			g_roulette_duck.GetComponent<Animation>().Play("fear"+Random.Range(0,2).ToString());
		
		phase="fear";
		return false;
	}
	private void f_death()
	{
		// Phase is set before f_set_info so that the defeat text is chosen.
		if(in_selectedhole==in_theone)
		{
			f_sound("duck2");
			f_sound("s_exp11");
			g_roulette_duck.GetComponent<Animation>().Play("death");
			phase = "death";
			f_set_info();
		
			gameObject.GetComponent<c_game_cam>().f_shake(10,50);
			f_particle("p_skel",new Vector3(0f,180f,-100f),1f);
		}
		else
		{
			g_roulette_duck.GetComponent<Animation>().Play("idle");
			
			phase="selecthole";
			in_next++;
			f_set_info();
		}
	}
	private void f_end()
	{
		phase = "end";
		g_roulette_duck.GetComponent<Animation>().Play("end");
		GameObject.Find("g_returnmenu").GetComponent<c_ui_returnmenu>().f_show_returnbutton();
		
	}
	private void f_set_info()
	{
		string s = string.Empty;
		// in_next counts the turns survived; the text only changes between 0 and more than 0.
		if(in_next>0)
		{
			s="Next player. Select a hole!";
			if(kor)
				s="다음 선수. 구멍을 선택하세요!";
		}
		else
		{
			s="First player. Select a hole!";
			if(kor)
				s="첫번째 선수. 구멍을 선택하세요!";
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
	
	
	
	
	private void f_create_knife(GameObject g)
	{
		// One knife is reused while the player moves between holes, and only its placement
		// changes.
		if(g_knife==null)
		{
			GameObject pr = Resources.Load ("prefab/0/roulette_knife") as GameObject;
			g_knife=Instantiate(pr, pr.transform.position, pr.transform.rotation) as GameObject;
			// Picks one of four equally likely tints: cases 0 to 2 give green, blue or white, and
			// 3 keeps the default reddish tint.
			int inc = Random.Range(0,4);
			float fl = 0.6f;
			Color co = new Color(1f,fl,fl,1f);
			switch(inc)
			{
				case 0:
				co=new Color(fl,1f,fl,1f);
				break;
				
				case 1:
				co=new Color(fl,fl,1f,1f);
				break;
				
				case 2:
				co=new Color(1f,1f,1f,1f);
				break;
			}
			g_knife.transform.Find("knife001").GetComponent<SkinnedMeshRenderer>().materials[0].color = co;
		}
		g_knife.transform.parent=g_roulette.transform;
		g_knife.transform.position=g.transform.position;
		g_knife.transform.rotation=g.transform.rotation;
		
	}
	
	private void f_particle (string nm,Vector3 pos,float scl)
	{
		GameObject pr = Resources.Load ("particle/"+nm) as GameObject;
		GameObject go = (GameObject)Instantiate (pr, pos, pr.transform.rotation);
		go.transform.localScale = go.transform.localScale*scl;
	}
	
	private void f_sound(string nm)
	{
		// Cycles through AudioSources named as0, as1 and as2, then back to as0, so up to three
		// clips can overlap, such as the two started in f_shooted.
		AudioSource targetas  =GameObject.Find ("as"+in_wave.ToString ()).GetComponent <AudioSource>();
		targetas.clip = Resources.Load ("wav/"+nm) as AudioClip;
		targetas.Play ();
		in_wave++;
		if(in_wave>2) in_wave=0;
	}
	
}
