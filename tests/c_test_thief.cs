/*
 * Tests the thief card game (game 4): a dice picks the thief, cards are dealt, pairs are
 * discarded, and the lit player draws from the next seat that has not won. f_lit finds the lit
 * seat by its yellow material, f_after the next seat still playing, and f_cards and f_hands count
 * cards per seat from the scene. f_draw makes one draw and checks that the turn passes, and the
 * tests go on to dealing, pairs, winners being skipped and the final loser.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class c_test_thief {

	static int f_lit(c_test t, int in_p){
		// First seat whose material1 is yellow, or -1 when none is lit.
		return Enumerable.Range(0, in_p).FirstOrDefault(p => t.f_run("look " + p).Contains("material1 RGBA(1, 0.92, 0.016, 1)"), -1);
	}

	static bool f_won(c_test t, int in_p, int p){ return t.f_show().Contains(f_label(in_p, p) + ": \"WIN!\""); }

	/// <summary>
	/// Result label per seat: ex_2_p for two players, ex_4_p for four; with three, seat 0 uses
	/// ex_2_0 and the others ex_4_(p+1), so seat 1 gives ex_4_2.
	/// </summary>
	static string f_label(int in_p, int p){ return in_p == 2 ? "ex_2_" + p : in_p == 4 ? "ex_4_" + p : p == 0 ? "ex_2_0" : "ex_4_" + (p + 1); }

	static int f_after(c_test t, int in_p, int p){
		// Tries p+1, p+2 and so on, wrapping, and skips seats that already show WIN!; returns p
		// itself if every other seat has won.
		for(int i = 1; i <= in_p; i++) if(!f_won(t, in_p, (p + i) % in_p)) return (p + i) % in_p;
		return p;
	}

	/// <summary>
	/// Scans every object in the scene for the card component.
	/// </summary>
	static List<c_game_4_thief_card> f_cards(){ return Object.FindObjectsOfType<GameObject>().Select(g => g.GetComponent<c_game_4_thief_card>()).Where(c => c != null).ToList(); }

	static int[] f_hands(int in_p){
		var cards = f_cards();
		return Enumerable.Range(0, in_p).Select(p => cards.Count(c => c.in_player == p)).ToArray();
	}

	// One draw by the lit player from the next one; the turn must then pass exactly once.
	static bool f_draw(c_test t, int in_p){
		// The lit seat draws from the next seat still playing.
		int p = f_lit(t, in_p), q = f_after(t, in_p, p);
		string st = t.f_run("click p0_player" + q);
		Assert.Contains("[sound] wav/card", st);
		st = t.f_run("wait 200");
		// The end music means the game finished during this draw, so the turn is not checked; the
		// draw counts as no pair.
		if(st.Contains("s_music_unmyung")) return false;
		Assert.Equal(f_after(t, in_p, p), f_lit(t, in_p));
		// Otherwise the turn has moved once to the next seat still playing, and the match sound
		// tells whether a pair was discarded.
		return st.Contains("[sound] wav/match");
	}

	[Fact]
	public void f_dice_picks_the_thief_and_fades(){
		c_test t = c_test.f_seeded(4, 2, 1, "bu_korean");
		Assert.Contains("mt_thief0: \"도둑\"", t.f_show());
		Assert.True(t.f_exists("arrow_kor"));
		Assert.False(t.f_exists("arrow_eng"));
		string st_dice = t.f_run("look dice");
		// The dice changes within 30 frames; 130 frames later something is fading, and after 120
		// more the dice and label are gone.
		Assert.NotEqual(st_dice, t.f_run("wait 30", "look dice"));
		t.f_run("wait 130");
		Assert.Contains("alpha 0.", t.f_show());
		t.f_run("wait 120");
		Assert.False(t.f_exists("dice"));
		Assert.False(t.f_exists("mt_thief0"));
		t = c_test.f_seeded(4, 2, 1);
		Assert.Contains("mt_thief0: \"THIEF\"", t.f_show());
		Assert.False(t.f_exists("arrow_kor"));
	}

	[Theory]
	[InlineData(2, "19,20")]
	[InlineData(3, "13,13,13")]
	[InlineData(4, "9,10,10,10")]
	public void f_deal_discard_and_first_turn(int in_p, string st_hands){
		c_test t = c_test.f_seeded(4, in_p, 5);
		// Waits up to 400 frames for the deal; the sorted hand sizes total 39 cards for every
		// player count.
		for(int i = 0; i < 400 && f_hands(in_p).Sum() == 0; i++) t.f_run("wait 1");
		Assert.Equal(st_hands, string.Join(",", f_hands(in_p).OrderBy(n => n)));
		Assert.True(t.f_exists("card_j_edge(Clone)"));
		t.f_run("wait 130");
		Assert.Equal(0, f_lit(t, in_p));
		var cards = f_cards();
		// Once pairs are discarded fewer than 39 cards remain, no hand holds two cards of one
		// number, and seat 0's cards are turned to 270 degrees while the other seats' are at 90.
		Assert.True(cards.Count < 39);
		for(int p = 0; p < in_p; p++){
			var hand = cards.Where(c => c.in_player == p).ToList();
			Assert.Equal(hand.Count, hand.Select(c => c.in_number).Distinct().Count());
			Assert.All(hand, c => Assert.Equal(p == 0 ? 270 : 90, c.transform.eulerAngles.x, 0));
		}
		Assert.Equal(in_p == 4 ? "position (-1000, 0, -150)" : in_p == 3 ? "position (-890, 0, 0)" : "position (-1000, 0, 0)", t.f_run("look arrow").Split(" euler")[0].Split(": ")[1]);
		// Seat 0 tapping the last seat: with three or four players that is not the next seat, so
		// the turn stays with seat 0.
		t.f_run("click p0_player" + (in_p - 1));
		if(in_p > 2) Assert.Equal(0, f_lit(t, in_p));
	}

	[Fact]
	public void f_pair_and_no_pair_pass_the_turn_once(){
		c_test t = c_test.f_seeded(4, 2, 3);
		t.f_run("wait 620");
		bool bo_pair = false, bo_none = false;
		// Draws up to 40 times until both a pair and a no-pair draw have been seen.
		for(int i = 0; i < 40 && !(bo_pair && bo_none); i++){
			if(f_draw(t, 2)) bo_pair = true; else bo_none = true;
		}
		Assert.True(bo_pair && bo_none);
	}

	[Fact]
	public void f_winners_are_skipped_and_the_last_one_loses(){
		c_test t = c_test.f_seeded(4, 3, 4);
		t.f_run("wait 620");
		string st = "";
		// Plays up to 200 draws, each waiting up to 200 frames; the output is kept only once it
		// holds the end music, so the loops stop there.
		for(int i = 0; i < 200 && !st.Contains("s_music_unmyung"); i++){
			int p = f_lit(t, 3);
			Assert.False(f_won(t, 3, p));
			t.f_run("click p0_player" + f_after(t, 3, p));
			for(int k = 0; k < 20 && !st.Contains("s_music_unmyung"); k++) st += t.f_run("wait 10");
			st = st.Contains("s_music_unmyung") ? st : "";
		}
		Assert.True(t.f_exists("p_skel(Clone)"));
		string st_show = t.f_show();
		// Exactly two seats show WIN! and one shows LOOSE, and that loser holds the single card
		// left.
		Assert.Equal(2, st_show.Split("\"WIN!\"").Length - 1);
		Assert.Equal(1, st_show.Split("\"LOOSE\"").Length - 1);
		Assert.Contains("position (0, 0, 0)", t.f_run("look arrow"));
		var thief = f_cards().Single();
		Assert.Contains(f_label(3, thief.in_player) + ": \"LOOSE\"", st_show);
	}

	// Seats 1 and 2 of four sit level on z, so the drawn card's z step is zero; it must still slide.
	[Fact]
	public void f_card_slides_to_a_seat_level_with_it(){
		c_test t = c_test.f_seeded(4, 4, 3);
		// After the first draw seat 1 is lit, and it draws from seat 2; one frame later the moving
		// card is at z -60 and near x -1000.
		t.f_run("wait 620", "click p0_player1", "wait 200");
		Assert.Equal(1, f_lit(t, 4));
		t.f_run("click p0_player2", "wait 1");
		var card = f_cards().Single(c => c.phase == "move");
		Assert.Equal(-60, card.transform.position.z, 1);
		Assert.InRange(card.transform.position.x, -1040, -960);
	}
}
