/*
 * Covers the main menu through scripted clicks, keys and waits, reading the markers the run prints
 * for quitting, opened links and shown ads. Escape and right click quit only when no panel is
 * open, and escape first closes the language and game panels. Other checks cover language
 * switching and how it persists, the game picker and its stored player count, hearts spent on
 * starting a game and refilled one by one through an ad, the offline message, and the other games
 * page.
 */
using UnityEngine;
using Xunit;

public class c_test_menu {

	[Fact]
	public void f_escape_and_right_click_quit_after_20_frames(){
		c_test t = new c_test();
		t.f_run("click bu_english");
		// The quit marker appears on the 19th waited frame after the key and not earlier.
		Assert.DoesNotContain("[quit]", t.f_run("key escape", "wait 18"));
		Assert.Contains("[quit]", t.f_run("wait 1"));
		t = new c_test();
		// A right click quits the same way.
		Assert.Contains("[quit]", t.f_run("click bu_english", "rclick", "wait 20"));
	}

	[Fact]
	public void f_escape_closes_an_open_panel_instead_of_quitting(){
		c_test t = new c_test();
		Assert.Contains("bu_english", t.f_show());
		// On a fresh start the language panel is open, so escape closes it instead of quitting.
		Assert.DoesNotContain("[quit]", t.f_run("key escape", "wait 30"));
		Assert.DoesNotContain("bu_english", t.f_show());
		t.f_run("click bu_game1");
		// With a game chosen, escape closes the game panel; only the third escape quits.
		Assert.DoesNotContain("[quit]", t.f_run("key escape", "wait 30"));
		Assert.DoesNotContain("te_game_exp", t.f_show());
		Assert.Contains("[quit]", t.f_run("key escape", "wait 20"));
	}

	[Fact]
	public void f_other_game_and_evaluate(){
		c_test t = new c_test();
		// Evaluate opens a store link.
		Assert.Contains("[url] market://details?id=", t.f_run("click bu_english", "click bu_Evaluategame"));
		t.f_run("click bu_othergame");
		Assert.Equal("othergame", Engine.scene);
	}

	[Fact]
	public void f_language_relabels_and_is_kept(){
		c_test t = new c_test();
		t.f_run("click bu_korean");
		string st = t.f_show();
		Assert.Contains("bu_lang/Text: \"한글\"", st);
		Assert.Contains("bu_heart_charge/Text: \"하트충전\"", st);
		Assert.Contains("bu_Evaluategame/Text: \"게임평가하기\"", st);
		// The chosen language is saved as lang=kor in the stored values.
		Assert.Contains("lang=kor", st);
		t.f_run("click bu_lang", "click bu_english", "click bu_game3");
		st = t.f_show();
		Assert.Contains("bu_othergame/Text: \"Other Game\"", st);
		Assert.Contains("bu_game_start/Text: \"PLAY !\"", st);
		Assert.Contains("te_player: \"Players:\"", st);
		// Leaving for the other games page and escaping back keeps English labels.
		t.f_run("click bu_back", "click bu_othergame", "key escape");
		Assert.Contains("bu_lang/Text: \"ENG\"", t.f_show());
	}

	[Fact]
	public void f_game_picker_and_start(){
		c_test t = new c_test();
		t.f_run("click bu_korean", "click bu_game3");
		string st = t.f_show();
		Assert.Contains("te_game_exp: \"주사위벨:", st);
		Assert.Contains("te_player_num", st);
		// Game 3 shows its own description and image; game 0 has no player count.
		Assert.Equal("texture/gameimage_main/3", GameObject.Find("im_game_image").GetComponent<UnityEngine.UI.Image>().sprite.name);
		t.f_run("click bu_4");
		Assert.Contains("te_player_num: \"4\"", t.f_show());
		// Picking four players is saved as player=4.
		Assert.Contains("player=4", t.f_show());
		t.f_run("click bu_back", "click bu_game0");
		Assert.DoesNotContain("te_player_num", t.f_show());
		// Starting a game still shows heart=5 stored after 22 frames, and the count on screen
		// reads 4 two frames later.
		t.f_run("click bu_game_start", "wait 22");
		Assert.Contains("heart=5", t.f_show());
		t.f_run("wait 2");
		Assert.Contains("te_heart: \"4\"", t.f_show());
		// The menu scene stays until frame 68 and game 0's scene is loaded at frame 69.
		t.f_run("wait 44");
		Assert.Equal("main", Engine.scene);
		t.f_run("wait 1");
		Assert.Equal("0", Engine.scene);
	}

	[Fact]
	public void f_heart_charge_gives_five_hearts_one_by_one(){
		c_test t = new c_test();
		Assert.Contains("te_heart: \"5\"", t.f_run("click bu_english", "show"));
		string st = t.f_run("click bu_heart_charge");
		Assert.Contains("[ad] shown", st);
		Assert.Contains("[sound] wav/heart", st);
		// The ad adds one heart at a time: 6 after one frame, 7 after 25, 10 after 105, with no
		// help text shown.
		Assert.Contains("te_heart: \"6\"", t.f_run("wait 1", "show"));
		Assert.Contains("te_heart: \"7\"", t.f_run("wait 24", "show"));
		st = t.f_run("wait 80", "show");
		Assert.Contains("te_heart: \"10\"", st);
		Assert.DoesNotContain("te_help", st);
	}

	[Fact]
	public void f_heart_charge_offline_says_so_and_gives_nothing(){
		c_test t = new c_test();
		t.f_run("click bu_english", "net off");
		// Offline, no ad is shown, a help text asks for a connection and hearts stay at 5; the
		// text follows the chosen language.
		string st = t.f_run("click bu_heart_charge", "wait 30", "show");
		Assert.DoesNotContain("[ad] shown", st);
		Assert.Contains("te_help: \"Please connect to the Internet first.\"", st);
		Assert.Contains("heart=5", st);
		t.f_run("click bu_lang", "click bu_korean", "click bu_heart_charge");
		Assert.Contains("te_help: \"인터넷 연결을 먼저 해주세요~\"", t.f_show());
	}

	[Fact]
	public void f_no_hearts_offers_the_ad_by_itself(){
		c_test t = new c_test();
		t.f_run("click bu_english");
		for(int i = 0; i < 5; i++){
			// Each start spends one heart, so five rounds leave none.
			t.f_run("click bu_game0", "click bu_game_start", "wait 70", "key escape", "click g_back_bu_ok");
		}
		Assert.Contains("te_heart: \"0\"", t.f_show());
		// With no hearts the ad is shown after 101 frames without any tap, and 100 frames later
		// hearts are back at 5.
		string st = t.f_run("wait 101");
		Assert.Contains("[ad] shown", st);
		Assert.Contains("te_heart: \"5\"", t.f_run("wait 100", "show"));
	}

	[Fact]
	public void f_other_games_page(){
		c_test t = new c_test();
		// With Korean set, the page shows real game text rather than the page 0 placeholder, and
		// two buttons open different store links.
		t.f_run("language Korean", "click bu_othergame");
		string st = t.f_show();
		Assert.Contains("gametext_0: \"", st);
		Assert.DoesNotContain("gametext_0: \"Other games, page 0\"", st);
		string st_1 = t.f_run("click bu_1"), st_3 = t.f_run("click bu_3");
		Assert.Contains("[url] market://details?id=", st_1);
		Assert.Contains("[url] market://details?id=", st_3);
		Assert.NotEqual(st_1, st_3);
		t.f_run("key escape");
		Assert.Equal("main", Engine.scene);
		// A fresh run with no language chosen shows the placeholder text.
		t = new c_test();
		t.f_run("click bu_othergame");
		Assert.Contains("gametext_0: \"Other games, page 0\"", t.f_show());
	}
}
