/*
 * Tests the roulette game (game 0), where players pick one of 24 holes, confirm, and a knife is
 * shot while the duck reacts. The game prints its losing hole at start, and f_theone reads it so
 * tests can choose safe or losing holes. The tests cover the pause menu, Korean labels, hole
 * picking and dragging, a safe hole passing the turn, and a losing hole ending the round.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class c_test_roulette {

	// The game prints its losing hole at the start.
	static int f_theone(string st){ return int.Parse(Regex.Match(st, @"\[print\] (\d+)").Groups[1].Value); }

	[Fact]
	public void f_back_menu_pauses_and_returns(){
		c_test t = new c_test();
		t.f_game(0);
		// Picks hole 3, confirms, and waits 31 frames before opening the back menu.
		t.f_run("click 3", "click bu_ok", "wait 31");
		t.f_run("key escape");
		// Escape pauses time, and the duck's look stays the same over 200 frames.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("g_back_te_title", t.f_show());
		string st_duck = t.f_run("look roulette_duck");
		Assert.Equal(st_duck, t.f_run("wait 200", "look roulette_duck"));
		t.f_run("click g_back_bu_cancel");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("g_back_te_title", t.f_show());
		// A second escape closes the back menu again with time running.
		t.f_run("key escape", "key escape");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("g_back_te_title", t.f_show());
		// A right click also opens the back menu, and confirming returns to the main scene.
		t.f_run("rclick", "click g_back_bu_ok");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("main", Engine.scene);
	}

	[Fact]
	public void f_korean_back_menu_return_button_and_prompt(){
		c_test t = new c_test();
		t.f_game(0, 2, "bu_korean");
		t.f_run("key escape");
		string st = t.f_show();
		Assert.Contains("g_back_te_title: \"메인메뉴로 돌아가기\"", st);
		Assert.Contains("g_back_bu_ok/Text: \"확인\"", st);
		Assert.Contains("g_back_bu_cancel/Text: \"취소\"", st);
		Assert.Contains("te_info: \"첫번째 선수. 구멍을 선택하세요!\"", st);
		// The return button label has two spaces between its words.
		Assert.Equal("메뉴로  돌아가기", GameObject.Find("g_returnmenu").transform.Find("bu_returnmenu").GetComponentInChildren<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void f_hole_drag_and_used_hole(){
		c_test t = new c_test();
		int in_one = f_theone(t.f_game(0));
		// The hole opposite the losing one, wrapping past 24; for example 20 gives 8.
		int in_safe = (in_one + 12) % 24;
		Assert.DoesNotContain("bu_ok", t.f_show());
		t.f_run("click " + in_safe);
		Assert.Contains("bu_ok", t.f_show());
		// Picking a hole shows the confirm button and places the knife at the hole's position,
		// taken from the text between "position " and " euler".
		Assert.Contains("position " + t.f_run("look " + in_safe).Split("position ")[1].Split(" euler")[0], t.f_run("look roulette_knife(Clone)"));
		string st_turn = t.f_run("look roulette");
		// Dragging the wheel turns it and keeps the pick.
		t.f_run("press 2", "move 200 0", "release");
		Assert.NotEqual(st_turn, t.f_run("look roulette"));
		Assert.Contains("bu_ok", t.f_show());
		t.f_run("click bu_ok", "wait 31");
		Assert.DoesNotContain("bu_ok", t.f_show());
		t.f_run("wait 100");
		Assert.Contains("te_info: \"Next player. Select a hole!\"", t.f_show());
		// A hole already used cannot be picked again, so no confirm button appears.
		t.f_run("click " + in_safe);
		Assert.DoesNotContain("bu_ok", t.f_show());
	}

	[Fact]
	public void f_safe_hole_passes_the_turn_with_fear_and_shake(){
		c_test t = new c_test();
		int in_one = f_theone(t.f_game(0));
		string st_cam = t.f_run("look Main Camera");
		// The hole after the losing one, with 23 wrapping to 0.
		t.f_run("click " + (in_one + 1) % 24);
		Assert.Contains("animation shoot", t.f_run("click bu_ok", "look roulette_knife(Clone)"));
		string st = t.f_run("wait 30");
		Assert.Contains("[sound] wav/sword1", st);
		Assert.Matches(@"\[sound\] wav/duck[01]", st);
		Assert.Matches("animation fear[01]", t.f_run("look roulette_duck"));
		bool bo_moved = false;
		// Within 8 frames the camera moves at least once, and 4 frames later it is back where it
		// was.
		for(int i = 0; i < 8; i++) bo_moved |= st_cam != t.f_run("wait 1", "look Main Camera");
		Assert.True(bo_moved);
		Assert.Equal(st_cam, t.f_run("wait 4", "look Main Camera"));
		t.f_run("wait 80");
		// After 80 more frames the duck is idle and the next player is asked to pick, with no
		// return button.
		Assert.Contains("animation idle", t.f_run("look roulette_duck"));
		Assert.Contains("te_info: \"Next player. Select a hole!\"", t.f_show());
		Assert.DoesNotContain("bu_returnmenu", t.f_show());
	}

	[Fact]
	public void f_losing_hole_ends_the_round(){
		c_test t = new c_test();
		int in_one = f_theone(t.f_game(0));
		t.f_run("click " + in_one, "click bu_ok");
		string st = "";
		// Collects output until the skeleton appears, for at most 150 frames, so the sounds played
		// on the way can be checked.
		for(int i = 0; i < 150 && !t.f_exists("p_skel(Clone)"); i++) st += t.f_run("wait 1");
		Assert.Contains("[sound] wav/duck2", st);
		Assert.Contains("[sound] wav/s_exp11", st);
		Assert.Contains("animation death", t.f_run("look roulette_duck"));
		Assert.Contains("te_info: \"You defeat!\"", t.f_show());
		// The skeleton is gone 21 frames later, and after 70 more the duck is in its end animation
		// with the return button shown.
		t.f_run("wait 21");
		Assert.False(t.f_exists("p_skel(Clone)"));
		t.f_run("wait 70");
		Assert.Contains("animation end", t.f_run("look roulette_duck"));
		Assert.Contains("bu_returnmenu/Text: \"Return  Menu\"", t.f_show());
		t.f_run("click bu_returnmenu");
		Assert.Equal("main", Engine.scene);
	}
}
