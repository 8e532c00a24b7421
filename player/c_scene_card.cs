// The host's stand-in for the editor-made card scenes 3 (bell), 4 (thief) and 5 (bingo) and their
// prefabs. Tables are made at (-1000, 0, 0) and turned or mirrored per seat; the camera looks
// down on them.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class c_scene_card {

	/// <summary>
	/// The prefabs are built once, now. The three scene builders are only handed over as delegates
	/// here.
	/// </summary>
	public static void f_register(){
		f_bell_prefabs();
		f_thief_prefabs();
		f_bingo_prefabs();
		Engine.f_add_scene("3", f_bell);
		Engine.f_add_scene("4", f_thief);
		Engine.f_add_scene("5", f_bingo);
	}

	// Table 0 sits on one side (turned half round for the first seat); table 1 fills a quarter
	// and is mirrored into the others.
	static GameObject f_table(bool bo_quarter){
		GameObject g = c_build.f_obj("table");
		c_build.f_renderer(g, 2);
		// Only the quarter table gets tag 1; the other keeps its tag and is turned 180 degrees
		// about y instead.
		if(bo_quarter) g.tag = "1";
		else g.transform.localRotation = Quaternion.Euler(0, 180, 0);
		return g;
	}

	static GameObject f_child(GameObject g_table, string st_name, float x, float z, float fl_radius){
		GameObject g = c_build.f_obj(st_name, g_table.transform, x, 0, z);
		// A radius of 0 gives no collider, so Physics.Raycast never hits that point.
		if(fl_radius > 0) c_build.f_collider(g, fl_radius);
		return g;
	}

	static GameObject f_card<T>(int in_materials, float fl_radius) where T : MonoBehaviour, new(){
		// Cards start at x -1000, the same x as the tables and as the camera that f_common makes
		// for these scenes.
		GameObject g = c_build.f_obj("card", null, -1000, 0, 0);
		c_build.f_renderer(g, in_materials);
		g.AddComponent<T>();
		if(fl_radius > 0) c_build.f_collider(g, fl_radius);
		return g;
	}

	static void f_bell_prefabs(){
		for(int i = 0; i < 2; i++){
			bool bo_q = i == 1;
			GameObject g = f_table(bo_q);
			// On table 0, deck, show pile and bell lie in a row at z -120 (x -60, 0, 60), with the
			// deck and show counters 30 lower in z. On table 1 they sit at z 50, with the bell at
			// (150, 100).
			f_child(g, "p_deck", bo_q ? 60 : -60, bo_q ? 50 : -120, 10);
			f_child(g, "p_show", bo_q ? 110 : 0, bo_q ? 50 : -120, 0);
			f_child(g, "bell", bo_q ? 150 : 60, bo_q ? 100 : -120, 10);
			f_child(g, "te_deck", bo_q ? 60 : -60, bo_q ? 80 : -150, 0).AddComponent<TextMesh>().text = "0";
			f_child(g, "te_show", bo_q ? 110 : 0, bo_q ? 80 : -150, 0).AddComponent<TextMesh>().text = "0";
			c_build.f_asset("prefab/3/table" + i, g);
		}
		GameObject g_dice = c_build.f_obj("dice");
		c_build.f_renderer(g_dice, 1);
		c_build.f_asset("prefab/3/dice", g_dice);
		c_build.f_asset("prefab/3/card", f_card<c_game_3_bell_card>(2, 0));
	}

	static void f_thief_prefabs(){
		for(int i = 0; i < 2; i++){
			GameObject g = f_table(i == 1);
			for(int k = 0; k < 20; k++){
				// Table 0 has twenty slots in one row, x -114 to 114 by 12. Table 1 has two rows
				// of ten at z 60 and 90, x 46 to 154. For example, k 13 on table 1 is at x 46 + 36
				// = 82, z 90.
				if(i == 0) f_child(g, "p" + k, -114 + 12 * k, -130, 0);
				else f_child(g, "p" + k, 46 + 12 * (k % 10), 60 + 30 * (k / 10), 0);
			}
			c_build.f_asset("prefab/4/table" + i, g);
		}
		c_build.f_asset("prefab/4/card", f_card<c_game_4_thief_card>(2, 4));
		c_build.f_asset("prefab/4/card_j_edge", c_build.f_obj("card_j_edge"));
	}

	static void f_bingo_prefabs(){
		for(int i = 0; i < 2; i++){
			GameObject g = f_table(i == 1);
			for(int j = 0; j < 9; j++){
				// Cell j takes column j % 3 and row j / 3. For example, j 5 on table 0 is at x -30
				// + 60 = 30, z -80 - 30 = -110. Its sibling "j_e" at the same spot holds an
				// Animator.
				float x = i == 0 ? -30 + 30 * (j % 3) : 60 + 30 * (j % 3);
				float z = i == 0 ? -80 - 30 * (j / 3) : 40 + 30 * (j / 3);
				GameObject g_cell = f_child(g, j.ToString(), x, z, 10);
				c_build.f_renderer(g_cell, 2);
				g_cell.AddComponent<c_game_5_bingo_card>();
				GameObject g_edge = f_child(g, j + "_e", x, z, 0);
				c_build.f_renderer(g_edge, 1);
				g_edge.AddComponent<Animator>();
			}
			c_build.f_asset("prefab/5/table" + i, g);
		}
		c_build.f_asset("prefab/5/card", f_card<c_game_5_bingo_dice>(2, 0));
	}

	// The seat labels of two and of four players.
	static void f_labels(string st_prefix){
		// Two-player labels read 1PLAYER and 2PLAYER; the four-player ones read 1PLAYER to
		// 4PLAYER.
		c_build.f_text(st_prefix + "_2_0", null, "1PLAYER");
		c_build.f_text(st_prefix + "_2_1", null, "2PLAYER");
		for(int i = 0; i < 4; i++) c_build.f_text(st_prefix + "_4_" + i, null, (i + 1) + "PLAYER");
	}

	static void f_bell(){
		// The camera sits 300 above x -1000 with pitch 90, so its forward points straight down at
		// the tables.
		c_scene_game.f_common<c_game_3_bell>(-1000, 300, 0, 90);
		Image im = c_build.f_obj("im_ox").AddComponent<Image>();
		// The mark starts fully transparent.
		im.color = new Color(1, 1, 1, 0);
		f_labels("ex");
	}

	static void f_thief(){
		c_scene_game.f_common<c_game_4_thief>(-1000, 300, 0, 90);
		GameObject g_dice = c_build.f_obj("dice", null, -1000, 5, 0);
		c_build.f_renderer(g_dice, 1);
		// The four THIEF marks lie at x -1090, -1030, -970 and -910, 60 apart and centred on
		// -1000.
		for(int i = 0; i < 4; i++) c_build.f_obj("mt_thief" + i, null, -1000 + 60 * i - 90, 5, -40).AddComponent<TextMesh>().text = "THIEF";
		GameObject g_arrow = c_build.f_obj("arrow", null, -1000, 0, 0);
		c_build.f_obj("arrow_eng", g_arrow.transform);
		c_build.f_obj("arrow_kor", g_arrow.transform);
		f_labels("ex");
	}

	static void f_bingo(){
		c_scene_game.f_common<c_game_5_bingo>(-1000, 300, 0, 90);
		f_labels("ex");
		foreach(string st in new[]{ "ox_2_0", "ox_2_1", "ox_4_0", "ox_4_1", "ox_4_2", "ox_4_3" }){
			Image im = c_build.f_obj(st).AddComponent<Image>();
			// Each mark gets the x sprite that c_scene_menu registers; Resources.Load gives null
			// if that path was never added. Each also starts transparent.
			im.sprite = Resources.Load<Sprite>("texture/ui/x");
			im.color = new Color(1, 1, 1, 0);
		}
	}
}
