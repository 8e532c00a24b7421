// The host's part: starts the game at scene "main" and turns typed commands into touches,
// frames and reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class c_player {

	/// <summary>
	/// Holds the reply to one command: the host's own messages, with the engine's log lines added
	/// at flush time.
	/// </summary>
	StringBuilder sb_out = new StringBuilder();

	public c_player(){
		// The engine is reset before the three registrations add their scenes and prefab assets;
		// f_start must come after this constructor.
		Engine.f_reset();
		c_scene_menu.f_register();
		c_scene_game.f_register();
		c_scene_card.f_register();
	}

	public string f_start(){
		Engine.f_load("main");
		// One frame runs after loading, so the first reply shows the scene after one update.
		f_frames(1);
		return f_flush();
	}

	public string f_command(string st_line){
		// Runs of spaces collapse. st_arg joins every word after the first with one space, so
		// "click  bu_ok" and "click bu_ok" both give bu_ok.
		string[] st_a = st_line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(st_a.Length == 0) return "";
		string st_arg = st_a.Length > 1 ? string.Join(" ", st_a.Skip(1)) : "";
		float fl_a, fl_b;
		switch(st_a[0]){
			case "click": f_click(st_arg); break;
			case "press": f_press(st_arg); break;
			case "move":
				// Both numbers use the invariant culture, so "move 10.5 -20" works in any locale,
				// while "10,5" fails and prints the usage.
				if(st_a.Length == 3 && f_num(st_a[1], out fl_a) && f_num(st_a[2], out fl_b)) f_move(fl_a, fl_b);
				else f_say("usage: move DX DY");
				break;
			case "release": Input.mouse_up[0] = true; f_frames(1); break;
			case "key":
				if(st_arg == "escape"){ Input.escape_down = true; f_frames(1); }
				else f_say("unknown key: " + st_arg);
				break;
			// Button 1 goes down in one frame and up in the next, so GetMouseButtonDown(1) and
			// GetMouseButtonUp(1) are seen in separate frames.
			case "rclick": Input.mouse_down[1] = true; f_frames(1); Input.mouse_up[1] = true; f_frames(1); break;
			case "slide":
				if(st_a.Length == 3 && f_num(st_a[2], out fl_a)) f_slide(st_a[1], fl_a);
				else f_say("usage: slide NAME VALUE");
				break;
			case "fall": f_fall(st_arg); break;
			case "wait":
				// A negative count or a non-number prints the usage; "wait 0" runs no frame.
				if(int.TryParse(st_arg, out int in_n) && in_n >= 0) f_frames(in_n);
				else f_say("usage: wait N");
				break;
			case "show": f_show(); break;
			case "look": f_look(st_arg); break;
			// A frame runs only when f_load returns true; no message is added here for a name it
			// refuses.
			case "load": if(Engine.f_load(st_arg)) f_frames(1); break;
			case "seed":
				if(int.TryParse(st_arg, out int in_seed)) UnityEngine.Random.InitState(in_seed);
				else f_say("usage: seed N");
				break;
			case "language":
				if(Enum.TryParse(st_arg, out SystemLanguage la)) Application.systemLanguage = la;
				else f_say("unknown language: " + st_arg);
				break;
			case "net":
				if(st_arg == "on") Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				else if(st_arg == "off") Application.internetReachability = NetworkReachability.NotReachable;
				else f_say("usage: net on|off");
				break;
			case "quit": Application.Quit(); break;
			default: f_say("unknown command: " + st_a[0]); break;
		}
		// Every case ends here, so engine log lines are collected even for commands that printed
		// nothing of their own.
		return f_flush();
	}

	static bool f_num(string st, out float fl){
		return float.TryParse(st, NumberStyles.Float, CultureInfo.InvariantCulture, out fl);
	}

	void f_say(string st){ sb_out.AppendLine(st); }

	string f_flush(){
		foreach(string st in Engine.f_take_log()) f_say(st);
		string st_r = sb_out.ToString();
		sb_out.Clear();
		return st_r;
	}

	void f_frames(int in_n){
		// The loop stops once Engine.quit is set, so a frame that quits ends a long "wait" early.
		for(int i = 0; i < in_n && !Engine.quit; i++) Engine.f_frame();
	}

	GameObject f_find(string st_name){
		GameObject g = GameObject.Find(st_name);
		if(g == null) f_say("no active object named " + st_name);
		return g;
	}

	// The object's point on the screen, or false when no camera sees it.
	bool f_screen(GameObject g, out Vector3 v){
		v = Vector3.zero;
		if(Camera.main == null){ f_say("no camera"); return false; }
		v = Camera.main.WorldToScreenPoint(g.transform.position);
		// v.z is the depth in front of the camera, so 0 or less means behind it. On the 1280 by
		// 720 screen, a point projected to (1300, 400) is off screen.
		if(v.z <= 0 || v.x < 0 || v.y < 0 || v.x > Screen.width || v.y > Screen.height){ f_say(g.name + " is off screen"); return false; }
		return true;
	}

	void f_click(string st_name){
		GameObject g = f_find(st_name);
		if(g == null) return;
		Button bu = g.GetComponent<Button>();
		// An enabled Button takes a short path: its listeners run directly, with no pointer input,
		// and one frame follows. An exception from a listener is printed, and the host keeps
		// running.
		if(bu != null && bu.enabled){
			try{ bu.onClick.Invoke(); }
			catch(Exception e){ f_say("[exception] " + e); }
			f_frames(1);
			return;
		}
		// Anything else gets a touch: down in one frame at its screen point, then up in the next.
		// Nothing happens if it is off screen.
		if(!f_press_on(g)) return;
		Input.mouse_up[0] = true;
		f_frames(1);
	}

	void f_press(string st_name){
		GameObject g = f_find(st_name);
		// The button stays held, so "move" and "release" can follow.
		if(g != null) f_press_on(g);
	}

	// A finger down on the object's screen point; false when no camera sees it.
	bool f_press_on(GameObject g){
		if(!f_screen(g, out Vector3 v)) return false;
		Input.mousePosition = new Vector3(v.x, v.y, 0);
		Input.mouse_down[0] = true;
		f_frames(1);
		return true;
	}

	void f_move(float fl_dx, float fl_dy){
		// The drag takes ten frames of one tenth each. "move 100 0" moves the pointer 10 pixels a
		// frame and ends 100 pixels to the right. The pointer is not kept on the screen.
		for(int i = 0; i < 10; i++){
			Vector3 v = Input.mousePosition;
			Input.mousePosition = new Vector3(v.x + fl_dx / 10, v.y + fl_dy / 10, 0);
			f_frames(1);
		}
	}

	void f_slide(string st_name, float fl_value){
		GameObject g = f_find(st_name);
		if(g == null) return;
		Scrollbar s = g.GetComponent<Scrollbar>();
		if(s == null){ f_say(st_name + " is not a scrollbar"); return; }
		// A finger's drag of the bar: a press where no object is, the value change, the release.
		Input.mousePosition = f_empty_spot();
		Input.mouse_down[0] = true;
		f_frames(1);
		// The value is set before the listeners run, so a listener that reads s.value sees the new
		// value.
		s.value = fl_value;
		try{ s.onValueChanged.Invoke(fl_value); }
		catch(Exception e){ f_say("[exception] " + e); }
		f_frames(1);
		Input.mouse_up[0] = true;
		f_frames(1);
	}

	// The first screen point, row by row from the bottom left, with no collider under it.
	static Vector3 f_empty_spot(){
		// The grid steps by 40 pixels, so 1280 by 720 tests 32 columns in each of 18 rows. With no
		// camera, or when every point hits a collider, the result is (0, 0).
		for(int y = 0; y < Screen.height; y += 40) for(int x = 0; x < Screen.width; x += 40){
			Vector3 v = new Vector3(x, y, 0);
			if(Camera.main == null || !Physics.Raycast(Camera.main.ScreenPointToRay(v), out RaycastHit _, Mathf.Infinity)) return v;
		}
		return Vector3.zero;
	}

	void f_fall(string st_name){
		GameObject g = f_find(st_name);
		if(g == null) return;
		Rigidbody r = g.GetComponent<Rigidbody>();
		if(r == null){ f_say(st_name + " has no rigidbody"); return; }
		// One frame runs after waking; "wait" lets the fall go on.
		r.WakeUp();
		f_frames(1);
	}

	void f_show(){
		f_say("scene: " + Engine.scene);
		foreach(GameObject g in Engine.f_scene_objects()){
			// Labels made by c_build.f_button are all named Text, so they are shown under their
			// parent's name, e.g. bu_ok/Text.
			string st_name = g.name == "Text" && g.transform.parent != null ? g.transform.parent.name + "/Text" : g.name;
			Text te = g.GetComponent<Text>();
			TextMesh tm = g.GetComponent<TextMesh>();
			if(te != null) f_say(st_name + ": " + f_quote(te.text) + f_alpha(te.color));
			if(tm != null) f_say(st_name + ": " + f_quote(tm.text) + f_alpha(tm.color));
		}
		// Prefs are sorted by key, so the line reads the same whatever order the values were set
		// in.
		f_say("prefs: " + string.Join(" ", Engine.playerPrefs.OrderBy(k => k.Key).Select(k => k.Key + "=" + k.Value)));
	}

	static string f_quote(string st){ return "\"" + st.Replace("\n", "\\n") + "\""; }
	/// <summary>
	/// Alpha is shown only below 1, e.g. a color with alpha 0.5 adds " (alpha 0.50)".
	/// </summary>
	static string f_alpha(Color c){ return c.a < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.00})", c.a) : ""; }

	void f_look(string st_name){
		// When Find gives null, the first object in Engine.f_all_objects with exactly this name is
		// used instead.
		GameObject g = GameObject.Find(st_name) ?? Engine.f_all_objects().FirstOrDefault(o => o.name == st_name);
		if(g == null){ f_say("no object named " + st_name); return; }
		Transform t = g.transform;
		f_say(g.name + ": position " + t.position + " euler " + t.eulerAngles + " scale " + t.localScale + " active " + g.activeInHierarchy);
		Renderer r = g.GetComponent<Renderer>();
		if(r != null){
			for(int i = 0; i < r.materials.Length; i++) f_say("  material" + i + " " + r.materials[i].color + " " + (r.materials[i].mainTexture == null ? "-" : r.materials[i].mainTexture.name));
		}
		Graphic gr = g.GetComponent<Graphic>();
		if(gr != null) f_say("  color " + gr.color + (gr is Image im && im.sprite != null ? " sprite " + im.sprite.name : ""));
		Camera c = g.GetComponent<Camera>();
		if(c != null) f_say(string.Format(CultureInfo.InvariantCulture, "  fieldOfView {0:0.##}", c.fieldOfView));
		Animation a = g.GetComponent<Animation>();
		if(a != null) f_say("  animation " + (a.isPlaying ? a.clip : "stopped"));
	}
}
