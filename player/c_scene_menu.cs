// The host's stand-in for the editor-made scenes "main" and "othergame" and the shared assets
// (particles, blank art and sounds).
using UnityEngine;
using UnityEngine.UI;

public static class c_scene_menu {

	/// <summary>
	/// Each name becomes a blank AudioClip asset at wav/NAME.
	/// </summary>
	static readonly string[] st_sounds = { "heart", "sword1", "duck0", "duck1", "duck2", "s_exp11", "glass0", "glass1", "glass2", "glass3", "glass4",
		"s_music_unmyung", "card", "bell", "correct", "beepbeep", "error", "s_wow_02", "match" };

	public static void f_register(){
		foreach(string st in new[]{ "p_skel", "p_heart", "p_bell", "p_flower", "p_rect" }){
			GameObject g = c_build.f_obj(st);
			// Particle prefabs hold nothing but c_autodestroy.
			g.AddComponent<c_autodestroy>();
			c_build.f_asset("particle/" + st, g);
		}
		f_art<Texture>("texture/0/duck_1");
		for(int i = 0; i < 6; i++) f_art<Sprite>("texture/gameimage_main/" + i);
		f_art<Sprite>("texture/ui/o");
		f_art<Sprite>("texture/ui/x");
		for(int i = 0; i < 6; i++) f_art<Texture>("texture/3/dice" + i);
		// There are twenty card textures: card_i_j with i from 0 to 3 and j from 0 to 4.
		for(int i = 0; i < 4; i++) for(int j = 0; j < 5; j++) f_art<Texture>("texture/3/card_" + i + "_" + j);
		for(int i = 0; i < 20; i++) f_art<Texture>("texture/4/thief_" + i);
		// Texture names run from texture/5/0 to texture/5/21.
		for(int i = 0; i < 22; i++) f_art<Texture>("texture/5/" + i);
		foreach(string st in st_sounds) f_art<AudioClip>("wav/" + st);
		// The scene builders are only handed over as delegates here; the assets above already
		// exist.
		Engine.f_add_scene("main", f_main);
		Engine.f_add_scene("othergame", f_othergame);
	}

	// Blank art: an asset that has only its name.
	static void f_art<T>(string st_path) where T : Object, new(){
		// The name is the full path, so f_look, for example, prints "texture/ui/x" as an Image's
		// sprite name.
		c_build.f_asset(st_path, new T{ name = st_path });
	}

	static void f_main(){
		// A plain camera 10 back on z, with no game script on it.
		c_build.f_camera(0, 0, -10, 0);
		c_build.f_obj("as0").AddComponent<AudioSource>();
		GameObject g_canvas = c_build.f_obj("Canvas");
		c_ui_main ui_main = g_canvas.AddComponent<c_ui_main>();
		Transform tr = g_canvas.transform;

		GameObject g_game = c_build.f_obj("g_game", tr);
		c_ui_game ui_game = g_game.AddComponent<c_ui_game>();
		// The six game buttons get no label, so they have no Text child, and each calls its own
		// c_ui_game method.
		c_build.f_button("bu_game0", g_game.transform, ui_game.f_press_game0);
		c_build.f_button("bu_game1", g_game.transform, ui_game.f_press_game1);
		c_build.f_button("bu_game2", g_game.transform, ui_game.f_press_game2);
		c_build.f_button("bu_game3", g_game.transform, ui_game.f_press_game3);
		c_build.f_button("bu_game4", g_game.transform, ui_game.f_press_game4);
		c_build.f_button("bu_game5", g_game.transform, ui_game.f_press_game5);
		GameObject g_exp = c_build.f_obj("g_game_exp", g_game.transform);
		c_build.f_obj("im_game_image", g_exp.transform).AddComponent<Image>();
		c_build.f_text("te_game_exp", g_exp.transform, "");
		c_build.f_button("bu_game_start", g_exp.transform, ui_game.f_press_bu_game_start, "PLAY !");
		c_build.f_button("bu_back", g_exp.transform, ui_game.f_press_back, "Back");
		GameObject g_player = c_build.f_obj("g_player", g_exp.transform);
		c_build.f_text("te_player", g_player.transform, "Players:");
		// The player count text starts at 2.
		c_build.f_text("te_player_num", g_player.transform, "2");
		c_build.f_button("bu_2", g_player.transform, ui_game.f_press_2, "2");
		c_build.f_button("bu_3", g_player.transform, ui_game.f_press_3, "3");
		c_build.f_button("bu_4", g_player.transform, ui_game.f_press_4, "4");
		// Panels are handed to the UI scripts by field: c_ui_game gets g_exp and g_player,
		// c_ui_option gets g_lang and g_game, and c_ui_main gets g_exp and g_option.
		ui_game.g_exp = g_exp;
		ui_game.g_player = g_player;

		GameObject g_option = c_build.f_obj("g_option", tr);
		c_ui_option ui_option = g_option.AddComponent<c_ui_option>();
		c_build.f_button("bu_lang", g_option.transform, ui_option.f_press_lang, "ENG");
		GameObject g_lang = c_build.f_obj("g_lang", g_option.transform);
		// The language list starts inactive under g_option.
		g_lang.SetActive(false);
		c_build.f_button("bu_english", g_lang.transform, ui_option.f_press_english, "English");
		c_build.f_button("bu_korean", g_lang.transform, ui_option.f_press_korean, "한글");
		ui_option.g_lang = g_lang;
		ui_option.g_game = g_game;
		ui_main.g_game_exp = g_exp;
		ui_main.g_option = g_option;

		GameObject g_heart = c_build.f_obj("g_heart", tr);
		c_ui_heart ui_heart = g_heart.AddComponent<c_ui_heart>();
		c_build.f_text("te_heart", g_heart.transform, "0");
		// te_help sits on the canvas, not inside g_heart, yet c_ui_heart holds it through te_help.
		ui_heart.te_help = c_build.f_text("te_help", tr, "");
		c_build.f_button("bu_heart_charge", tr, ui_heart.f_press_charge, "Heart charge");
		// These buttons sit directly on the canvas: the heart one calls c_ui_heart, and the two
		// after it call c_ui_main.
		c_build.f_button("bu_othergame", tr, ui_main.f_press_othergame, "Other Game");
		c_build.f_button("bu_Evaluategame", tr, ui_main.f_press_Evaluategame, "Evaluate game");
	}

	static void f_othergame(){
		c_build.f_camera(0, 0, -10, 0);
		c_ui_othergame ui = c_build.f_obj("g_othergame").AddComponent<c_ui_othergame>();
		// Four page texts and four Store buttons, each button with its own f_press_N on
		// c_ui_othergame.
		for(int i = 0; i < 4; i++) c_build.f_text("gametext_" + i, null, "Other games, page " + i);
		c_build.f_button("bu_0", null, ui.f_press_0, "Store");
		c_build.f_button("bu_1", null, ui.f_press_1, "Store");
		c_build.f_button("bu_2", null, ui.f_press_2, "Store");
		c_build.f_button("bu_3", null, ui.f_press_3, "Store");
	}
}
