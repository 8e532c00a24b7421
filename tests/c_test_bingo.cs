/*
 * Drives the bingo game (game 5) through scripted commands and checks each seat's 3x3 card against
 * a flying picture card. Cells are scene objects named "<cell>_player<seat>", with cells 0 to 8 in
 * rows of three. f_pic reads a picture path out of a look line, and f_cell reaches a cell's
 * component to read its fill flag and edge. f_fill polls the flying card until its picture matches
 * an empty cell, taps that cell and waits for it to fill, so the tests can fill cells without
 * knowing the seeded order. The tests then check wrong taps, line highlighting and the three-line
 * win.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class c_test_bingo {

	/// <summary>
	/// The eight lines a card can complete, as cell numbers with cell = row * 3 + column: three
	/// rows, three columns, then the two diagonals (0,4,8 and 2,4,6).
	/// </summary>
	static readonly int[][] in_lines = { new[]{0,1,2}, new[]{3,4,5}, new[]{6,7,8}, new[]{0,3,6}, new[]{1,4,7}, new[]{2,5,8}, new[]{0,4,8}, new[]{2,4,6} };

	/// <summary>
	/// Returns the rest of the first look line from "texture/5/" onward, which is the picture the
	/// named object shows; Substring throws if the object shows no such texture.
	/// </summary>
	static string f_pic(c_test t, string st_name){
		string st = t.f_run("look " + st_name);
		return st.Substring(st.IndexOf("texture/5/")).Split('\n')[0].Trim();
	}

	static c_game_5_bingo_card f_cell(int p, int j){ return GameObject.Find(j + "_player" + p).GetComponent<c_game_5_bingo_card>(); }

	/// <summary>
	/// Game 5 with a fixed seed, so the same pictures come in the same order each run; the
	/// 100-frame wait is long enough for the first flying card to exist.
	/// </summary>
	static c_test f_start(int in_p, int in_seed){
		c_test t = c_test.f_seeded(5, in_p, in_seed);
		t.f_run("wait 100");
		return t;
	}

	// Waits for the flying card to show the picture of an unfilled cell of seat p among the
	// given cells, taps it and lets the card land; the cell's number.
	static int f_fill(c_test t, int p, IEnumerable<int> in_cells){
		// Up to 400 polls with 50 frames between them; each poll compares every given cell against
		// the card's current picture.
		for(int i = 0; i < 400; i++){
			string st_dice = f_pic(t, "card(Clone)");
			foreach(int j in in_cells){
				// Filled cells are skipped, so a picture that matches only filled cells makes the
				// loop wait for the next picture.
				if(f_cell(p, j).bo_fill || f_pic(t, j + "_player" + p) != st_dice) continue;
				Assert.Contains("[sound] wav/match", t.f_run("click " + j + "_player" + p));
				// The tap alone does not yet set the flag; after 30 frames the card has landed and
				// bo_fill must be true.
				t.f_run("wait 30");
				Assert.True(f_cell(p, j).bo_fill);
				return j;
			}
			t.f_run("wait 50");
		}
		// Assert.Fail throws, so the -1 is never returned.
		Assert.Fail("no match came");
		return -1;
	}

	[Theory]
	[InlineData(2, "ex_2_1: \"2PLAYER\"")]
	[InlineData(3, "ex_4_3: \"3PLAYER\"")]
	[InlineData(4, "ex_4_3: \"4PLAYER\"")]
	public void f_stage_card_fill_and_wrong_tap(int in_p, string st_label){
		// Before the first 100 frames there is no flying card and no cell edge of the last seat is
		// active.
		c_test t = new c_test();
		t.f_game(5, in_p);
		Assert.False(t.f_exists("card(Clone)"));
		Assert.DoesNotContain("active True", t.f_run("look 0_e_player" + (in_p - 1)));
		t.f_run("wait 100");
		Assert.Contains(st_label, t.f_show());
		Assert.True(t.f_exists("card(Clone)"));
		// fl_min starts at 0 and fl_max at -2000 so that the first negative x read replaces both;
		// over 450 frames the card must sweep to both x bounds and change its picture at least
		// once.
		float fl_min = 0, fl_max = -2000;
		string st_pic = f_pic(t, "card(Clone)");
		bool bo_changed = false;
		for(int i = 0; i < 450; i++){
			t.f_run("wait 1");
			float x = GameObject.Find("card(Clone)").transform.position.x;
			fl_min = System.Math.Min(fl_min, x);
			fl_max = System.Math.Max(fl_max, x);
			bo_changed |= f_pic(t, "card(Clone)") != st_pic;
		}
		Assert.True(bo_changed);
		Assert.InRange(fl_min, -1222f, -1200f);
		Assert.InRange(fl_max, -800f, -778f);
		// Every check in this test uses the last seat.
		int p = in_p - 1;
		int j = f_fill(t, p, Enumerable.Range(0, 9));
		// A filled cell is drawn fully opaque and its edge turns yellow.
		Assert.Contains("RGBA(1, 1, 1, 1) texture/5/", t.f_run("look " + j + "_player" + p));
		Assert.Contains("material0 RGBA(1, 0.92, 0.016, 1)", t.f_run("look " + j + "_e_player" + p));
		Assert.True(t.f_exists("card(Clone)"));
		string st_dice = f_pic(t, "card(Clone)");
		// Picks a cell other than the filled one whose picture differs from the card, so tapping
		// it is a wrong tap.
		int k = Enumerable.Range(0, 9).First(n => n != j && f_pic(t, n + "_player" + p) != st_dice);
		string st = t.f_run("click " + k + "_player" + p);
		Assert.Contains("[sound] wav/error", st);
		// The mark object depends on the player count: ox_2_p for two players, ox_4_(p+1) for
		// three, ox_4_p for four; for example three players and seat 2 give ox_4_3.
		Assert.Matches(@"color RGBA\(1, 1, 1, 0\.9\d*\) sprite texture/ui/x", t.f_run("look " + (in_p == 2 ? "ox_2_" + p : "ox_4_" + (in_p == 3 ? p + 1 : p))));
		// The wrong tap empties the only filled cell, which drops back to half alpha.
		Assert.False(f_cell(p, j).bo_fill);
		Assert.Contains("RGBA(1, 1, 1, 0.5) texture/5/", t.f_run("look " + j + "_player" + p));
	}

	[Fact]
	public void f_wrong_tap_clears_the_first_filled_cell(){
		// Seed 3 with two players; both fills go to seat 0, the second avoiding the cell the first
		// one filled.
		c_test t = f_start(2, 3);
		int a = f_fill(t, 0, Enumerable.Range(0, 9));
		int b = f_fill(t, 0, Enumerable.Range(0, 9).Where(n => n != a));
		// "First" and "second" mean the lower and higher cell number, not the order of filling.
		int in_first = System.Math.Min(a, b), in_second = System.Math.Max(a, b);
		// Tapping an already filled cell counts as a wrong tap: the penalty object appears, the
		// lower-numbered filled cell is emptied and its edge hidden, and the higher one stays
		// filled.
		t.f_run("click " + in_second + "_player0");
		Assert.True(t.f_exists("p_rect(Clone)"));
		Assert.False(f_cell(0, in_first).bo_fill);
		Assert.True(f_cell(0, in_second).bo_fill);
		Assert.DoesNotContain("active True", t.f_run("look " + in_first + "_e_player0"));
	}

	// Fills a row, a column and a diagonal; after each fill every finished line's edges are green
	// and animated, other filled cells' edges yellow; three lines win and taps stop.
	[Fact]
	public void f_lines_and_three_line_win(){
		c_test t = f_start(2, 7);
		// Cells 0,1,2 make the top row, 0,3,6 the left column and 2,4,6 a diagonal, so all six
		// filled give exactly three lines; f_fill may fill them in any order.
		int[] in_target = { 0, 1, 2, 3, 6, 4 };
		for(int n = 0; n < in_target.Length; n++){
			string st = t.f_show();
			Assert.DoesNotContain("WIN!", st);
			f_fill(t, 0, in_target);
			// Union of the cells of every line that is complete so far.
			var done = in_lines.Where(l => l.All(c => f_cell(0, c).bo_fill)).SelectMany(l => l).ToHashSet();
			for(int c = 0; c < 9; c++){
				GameObject e = f_cell(0, c).g_edge;
				Assert.Equal(f_cell(0, c).bo_fill, e.activeSelf);
				if(!e.activeSelf) continue;
				// Only cells in a complete line animate and show green; filled cells outside any
				// complete line stay yellow.
				Assert.Equal(done.Contains(c), e.GetComponent<Animator>().enabled);
				Assert.Contains(done.Contains(c) ? "RGBA(0, 1, 0, 1)" : "RGBA(1, 0.92, 0.016, 1)", t.f_run("look " + c + "_e_player0"));
			}
		}
		string st_end = t.f_show();
		Assert.Contains("ex_2_0: \"WIN!\"", st_end);
		Assert.True(t.f_exists("p_flower(Clone)"));
		// After the win, taps on either seat make no sound for the next 300 frames.
		Assert.DoesNotContain("[sound] wav/", t.f_run("click 8_player0", "click 8_player1", "wait 300"));
	}
}
