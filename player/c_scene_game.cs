// The host's stand-in for the editor-made game scenes 0 (roulette), 1 (block), 2 (ice) and
// blocktop, and the parts that every game scene holds.
using UnityEngine;
using UnityEngine.UI;

public static class c_scene_game {

	public static void f_register(){
		GameObject g_knife = c_build.f_obj("roulette_knife", null, 0, 3, 0);
		Animation a = g_knife.AddComponent<Animation>();
		// The knife prefab sits at y 3 and has one clip, shoot: 0.5 s long, not looping.
		a.f_add_clip("shoot", 0.5f, false);
		c_build.f_obj("knife001", g_knife.transform).AddComponent<SkinnedMeshRenderer>();
		c_build.f_asset("prefab/0/roulette_knife", g_knife);
		Engine.f_add_scene("0", f_roulette);
		Engine.f_add_scene("1", f_block);
		Engine.f_add_scene("2", f_ice);
		Engine.f_add_scene("blocktop", f_blocktop);
	}

	// Camera with the game's script and c_game_cam, sound sources, return button and back menu.
	public static T f_common<T>(float x, float y, float z, float fl_pitch) where T : MonoBehaviour, new(){
		GameObject g_cam = c_build.f_camera(x, y, z, fl_pitch);
		// The game's script lives on the camera, so a scene builder can reach it through
		// Camera.main.GetComponent. The T returned is that same instance.
		T t = g_cam.AddComponent<T>();
		g_cam.AddComponent<c_game_cam>();
		for(int i = 0; i < 3; i++) c_build.f_obj("as" + i).AddComponent<AudioSource>();
		GameObject g_return = c_build.f_obj("g_returnmenu");
		c_ui_returnmenu ui_return = g_return.AddComponent<c_ui_returnmenu>();
		GameObject g_bu = c_build.f_button("bu_returnmenu", g_return.transform, ui_return.f_press_returnmenu, "");
		// The return button starts inactive. c_ui_returnmenu reaches it through bu_returnmenu,
		// since the button is its child.
		g_bu.SetActive(false);
		ui_return.bu_returnmenu = g_bu.GetComponent<Button>();
		GameObject g_back = c_build.f_obj("g_back");
		c_ui_back ui_back = g_back.AddComponent<c_ui_back>();
		GameObject g = c_build.f_obj("g", g_back.transform);
		c_build.f_text("g_back_te_title", g.transform, "Back to the main menu");
		c_build.f_button("g_back_bu_ok", g.transform, ui_back.f_press_ok, "OK");
		c_build.f_button("g_back_bu_cancel", g.transform, ui_back.f_press_cancel, "Cancel");
		// The OK/Cancel panel g is handed to c_ui_back by field.
		ui_back.g = g;
		return t;
	}

	static void f_roulette(){
		f_common<c_game_0_roulette>(0, 14, 0, 90);
		GameObject g_roulette = c_build.f_obj("roulette");
		for(int i = 0; i < 24; i++){
			// There are 24 holes, 15 degrees apart, on a circle of radius 3 at y 1. Hole 0 is at
			// (0, 1, 3) and hole 6 at about (3, 1, 0). Each hole's y angle equals its circle
			// angle, so its forward points outward.
			float fl_a = i * 15f;
			double fl_r = fl_a * System.Math.PI / 180;
			GameObject g_hole = c_build.f_obj(i.ToString(), g_roulette.transform, (float)(3 * System.Math.Sin(fl_r)), 1, (float)(3 * System.Math.Cos(fl_r)));
			g_hole.transform.localEulerAngles = new Vector3(0, fl_a, 0);
			c_build.f_collider(g_hole, 0.3f);
		}
		GameObject g_duck = c_build.f_obj("roulette_duck", null, 0, 2, 0);
		Animation a = g_duck.AddComponent<Animation>();
		a.f_add_clip("idle", 1f, true);
		a.f_add_clip("fear0", 1f, false);
		a.f_add_clip("fear1", 1.2f, false);
		a.f_add_clip("death", 1.5f, false);
		a.f_add_clip("end", 1f, true);
		// idle loops, so it keeps playing until another clip is started.
		a.Play("idle");
		foreach(string st in new[]{ "duck_body", "duck_head", "duck_leg" }) c_build.f_obj(st, g_duck.transform).AddComponent<SkinnedMeshRenderer>();
		c_build.f_text("te_info", null, "");
		// This relies on Camera.main finding the camera that f_common made above, so the OK button
		// calls this scene's c_game_0_roulette.
		c_build.f_button("bu_ok", null, Camera.main.GetComponent<c_game_0_roulette>().f_press_ok, "OK");
	}

	// Bars, prompt and duck shared by the block games; te_time/te_power only where asked.
	static GameObject f_bars(bool bo_captions, Transform tr_duck_parent, float fl_duck_y){
		if(bo_captions){
			c_build.f_text("te_time", null, "TIME");
			c_build.f_text("te_power", null, "POWER");
		}
		c_build.f_text("te_info", null, "");
		c_build.f_obj("im_time").AddComponent<Image>();
		c_build.f_obj("im_power").AddComponent<Image>();
		GameObject g_duck = c_build.f_obj("g_duck", tr_duck_parent, 0, fl_duck_y, 0);
		c_build.f_renderer(g_duck, 1);
		g_duck.AddComponent<Rigidbody>();
		return g_duck;
	}

	// Layers of three blocks, turned a quarter each layer.
	static void f_tower(Transform tr_parent, float fl_base){
		for(int i = 0; i < 18; i++){
			// Eighteen blocks make six layers 0.6 apart, and in_k is -1, 0 or 1 within a layer.
			// Even layers run along x and odd ones along z, turned 90 degrees. Block 7 is layer 2,
			// in_k 0, at (0, base + 1.2, 0).
			int in_layer = i / 3, in_k = i % 3 - 1;
			GameObject g = in_layer % 2 == 0
				? c_build.f_obj("b" + i, tr_parent, in_k, fl_base + 0.6f * in_layer, 0)
				: c_build.f_obj("b" + i, tr_parent, 0, fl_base + 0.6f * in_layer, in_k);
			if(in_layer % 2 == 1) g.transform.localEulerAngles = new Vector3(0, 90, 0);
			c_build.f_renderer(g, 1).materials[0].color = new Color(0.73f, 0.78f, 1f, 1f);
			g.AddComponent<Rigidbody>().mass = 10;
			c_build.f_collider(g, 0.25f);
			g.AddComponent<c_game_1_block_each>();
		}
	}

	static void f_block(){
		f_common<c_game_1_block>(8, 10, -13, 30);
		// f_camera sets only the pitch, so the yaw of -32 is applied afterwards.
		Camera.main.transform.localEulerAngles = new Vector3(30, -32, 0);
		// The tower base is at 0.3, so the top layer sits at 0.3 + 3.0 = 3.3 and the duck at 3.9,
		// just above it.
		f_bars(true, null, 3.9f);
		f_tower(null, 0.3f);
	}

	static void f_blocktop(){
		// The pivot stands high so that a tilted tower stays above y 0.
		f_common<c_game_2_blocktop>(8, 18.7f, -13, 30);
		Camera.main.transform.localEulerAngles = new Vector3(30, -32, 0);
		GameObject g_pivot = c_build.f_obj("g_pivot", null, 0, 10, 0);
		f_bars(false, g_pivot.transform, 2.1f);
		// The positions count from the pivot at y 10. The lowest layer is at 8.5 and the top at
		// 11.5, with the duck at 12.1.
		f_tower(g_pivot.transform, -1.5f);
	}

	// A hex-like grid: x steps by 1 and y by 2 between vertical neighbours; sides off the grid
	// are walls.
	static void f_ice(){
		c_game_2_iceblock ice = f_common<c_game_2_iceblock>(0, 8, -5, 58);
		GameObject g_pivot = c_build.f_obj("g_pivot");
		g_pivot.transform.localEulerAngles = new Vector3(20, 0, 0);
		GameObject g_ice = c_build.f_obj("ice", g_pivot.transform);
		int[] in_dx = { 0, 1, 1, 0, -1, -1 }, in_dy = { 2, 1, -1, -2, -1, 1 };
		for(int x = 0; x < 5; x++){
			// y starts at x % 2 and steps by 2. Even columns hold y 0, 2, 4, 6, 8 and odd ones 1,
			// 3, 5, 7, so there are 5 + 4 + 5 + 4 + 5 = 23 cells.
			for(int y = x % 2; y < 9; y += 2){
				// Columns are centred on x 2 with a spacing of 0.87, and rows on y 4 with 0.5. So
				// ice_0_0 is at (-1.74, 0, -2) under the ice object.
				GameObject g = c_build.f_obj("ice_" + x + "_" + y, g_ice.transform, (x - 2) * 0.87f, 0, (y - 4) * 0.5f);
				g.tag = "selectable";
				c_build.f_renderer(g, 1);
				// The cell is kinematic, so it does not fall. Turning isKinematic off later also
				// wakes it in the Rigidbody used here.
				g.AddComponent<Rigidbody>().isKinematic = true;
				c_build.f_collider(g, 0.35f);
				c_game_2_iceblock_each e = g.AddComponent<c_game_2_iceblock_each>();
				e.x = x;
				e.y = y;
				bool[] bo_wall = new bool[6];
				for(int i = 0; i < 6; i++){
					int nx = x + in_dx[i], ny = y + in_dy[i];
					// Example: for ice_0_0, side 0 (0, 2) and side 1 (1, 1) are on the grid. Sides
					// 2 to 5, at (1, -1), (0, -2), (-1, -1) and (-1, 1), are walls.
					bo_wall[i] = nx < 0 || nx > 4 || ny < 0 || ny > 8;
				}
				e.a0 = bo_wall[0]; e.a1 = bo_wall[1]; e.a2 = bo_wall[2];
				e.a3 = bo_wall[3]; e.a4 = bo_wall[4]; e.a5 = bo_wall[5];
			}
		}
		f_bars(true, g_pivot.transform, 0.5f);
		Scrollbar s = c_build.f_obj("s_zoom").AddComponent<Scrollbar>();
		s.value = 0.5f;
		c_game_cam cam = Camera.main.GetComponent<c_game_cam>();
		// The listener drops the value and only calls f_change_zoom on the camera's c_game_cam.
		s.onValueChanged.AddListener(v => cam.f_change_zoom());
	}
}
