/*
 * Checks game 3, a card game with a die and one bell per player, by driving a c_test through
 * clicks and frame waits. Helpers read the game's state in two ways. Some match strings in the
 * text of the look and show commands. Others reach scene objects directly with GameObject.Find and
 * FindObjectsOfType. f_start seeds Random so that deals and die throws repeat from run to run.
 * f_rule recomputes the bell condition independently, so the ring tests can compare the game's
 * verdict with it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class c_test_bell {

	/// <summary>
	/// Lit means object p's material1 has Color.yellow's values, in the form Math.cs prints them.
	/// </summary>
	static bool f_lit(c_test t, int p){ return t.f_run("look " + p).Contains("material1 RGBA(1, 0.92, 0.016, 1)"); }

	static int f_dice(c_test t){
		string st = t.f_run("look dice(Clone)");
		// texture/3/dice is 14 characters long, so the single digit after it is the face: a path
		// ending in dice4 gives 4.
		return int.Parse(st.Substring(st.IndexOf("texture/3/dice") + 14, 1));
	}

	static string f_deck(c_test t, int p){ return t.f_show().Split("te_deck_player" + p + ": \"")[1].Split('"')[0]; }

	// The top shown card of player p: it lies 0.5 per shown card above its pile.
	static c_game_3_bell_card f_top(int p){
		int n = int.Parse(GameObject.Find("te_show_player" + p).GetComponent<TextMesh>().text);
		if(n == 0) return null;
		// Vector3.one * 0.5n shifts all three axes: 2 shown cards put the top card at the pile
		// plus (1, 1, 1). First throws when no card lies there.
		Vector3 v = GameObject.Find("p_show_player" + p).transform.position + Vector3.one * (0.5f * n);
		return Object.FindObjectsOfType<GameObject>().Select(g => g.GetComponent<c_game_3_bell_card>())
			.First(c => c != null && (c.transform.position - v).magnitude < 0.01f);
	}

	// The bell rule: a top card alone, or summed with the same suit's top cards (numbers from 0),
	// equal to the die.
	static bool f_rule(int in_p, int in_dice){
		c_game_3_bell_card[] c = Enumerable.Range(0, in_p).Select(f_top).ToArray();
		for(int i = 0; i < in_p; i++){
			if(c[i] == null) continue;
			int s = c[i].in_number;
			// Other cards of the same suit add in_number + 1. With a die of 5, top cards of 2 and
			// 2 in one suit give 2 + 3 = 5, so the rule holds.
			for(int j = 0; j < in_p; j++) if(j != i && c[j] != null && c[j].in_class == c[i].in_class) s += c[j].in_number + 1;
			if(s == in_dice) return true;
		}
		return false;
	}

	static c_test f_start(int in_p, int in_seed){
		c_test t = c_test.f_seeded(3, in_p, in_seed);
		// Together with f_game's 70 frames, this reaches the point where f_deal_roll_and_turns
		// finds player 0 lit.
		t.f_run("wait 100");
		return t;
	}

	/// <summary>
	/// The counts fit 76 cards in all: 2 × 38, 26 + 25 + 25 and 4 × 19. Only the first and last
	/// player are checked.
	/// </summary>
	[Theory]
	[InlineData(2, "38", "38", "ex_2_1: \"2PLAYER\"")]
	[InlineData(3, "26", "25", "ex_4_3: \"3PLAYER\"")]
	[InlineData(4, "19", "19", "ex_4_3: \"4PLAYER\"")]
	public void f_deal_roll_and_turns(int in_p, string st_first, string st_last, string st_label){
		c_test t = new c_test();
		t.f_game(3, in_p);
		Assert.Contains(st_label, t.f_show());
		Assert.Equal("1", f_deck(t, 0));
		t.f_run("wait 39");
		Assert.Equal(st_first, f_deck(t, 0));
		Assert.Equal(st_last, f_deck(t, in_p - 1));
		Assert.False(f_lit(t, 0));
		t.f_run("wait 61");
		Assert.True(f_lit(t, 0));
		// A click on player 1's deck out of turn leaves player 0's count as it was.
		t.f_run("click p_deck_player1");
		Assert.Equal(st_first, f_deck(t, 0));
		for(int p = 0; p < in_p; p++){
			Assert.True(f_lit(t, p));
			Assert.Contains("[sound] wav/card", t.f_run("click p_deck_player" + p));
			// Each shown card lowers that player's deck by one, and the light passes to the next
			// player, returning to player 0 after the last.
			Assert.Equal((int.Parse(p == 0 ? st_first : st_last) - 1).ToString(), f_deck(t, p));
			Assert.Contains("te_show_player" + p + ": \"1\"", t.f_show());
		}
		Assert.True(f_lit(t, 0));
	}

	[Fact]
	public void f_bell_before_any_card_pays_each_other_player(){
		c_test t = f_start(3, 1);
		string st = t.f_run("click bell_player1");
		Assert.Contains("[sound] wav/beepbeep", st);
		Assert.Contains("sprite texture/ui/x", t.f_run("look im_ox"));
		t.f_run("wait 120");
		// Player 1 held 25 after the deal. Paying one card to each of the two others leaves 23,
		// and player 2 goes from 25 to 26.
		Assert.Equal("23", f_deck(t, 1));
		Assert.Equal("26", f_deck(t, 2));
		Assert.True(f_lit(t, 0));
		t.f_run("click p_deck_player0");
		// Player 0 also got one card, going from 26 to 27, so showing a card brings it back to 26.
		Assert.Equal("26", f_deck(t, 0));
	}

	// Shows cards in turn until the bell rule says want (and, if asked, two top cards share a
	// suit), then rings player 1's bell; fails if the game's answer differs from the rule.
	static void f_ring_when(bool bo_want, bool bo_suit, int in_seed){
		c_test t = f_start(2, in_seed);
		for(int i = 0; i < 70; i++){
			int p = f_lit(t, 0) ? 0 : 1;
			t.f_run("click p_deck_player" + p);
			c_game_3_bell_card c0 = f_top(0), c1 = f_top(1);
			bool bo_same = c0 != null && c1 != null && c0.in_class == c1.in_class;
			if(f_rule(2, f_dice(t)) != bo_want || bo_suit != bo_same) continue;
			string st_before = f_deck(t, 1);
			// A right ring hands the ringer every shown card, so this sum is added to its deck
			// below.
			int in_shown = int.Parse(GameObject.Find("te_show_player0").GetComponent<TextMesh>().text) + int.Parse(GameObject.Find("te_show_player1").GetComponent<TextMesh>().text);
			string st = t.f_run("click bell_player1");
			Assert.Contains(bo_want ? "[sound] wav/correct" : "[sound] wav/beepbeep", st);
			t.f_run("wait 150");
			if(bo_want){
				Assert.Equal((int.Parse(st_before) + in_shown).ToString(), f_deck(t, 1));
				Assert.Contains("te_show_player0: \"0\"", t.f_show());
				Assert.True(f_lit(t, 1));
			}else Assert.Equal((int.Parse(st_before) - 1).ToString(), f_deck(t, 1));
			return;
		}
		Assert.Fail("the case never came");
	}

	[Fact]
	public void f_bell_single_card_match(){ f_ring_when(true, false, 1); }

	[Fact]
	public void f_bell_same_suit_sum(){ f_ring_when(true, true, 2); }

	[Fact]
	public void f_bell_no_match(){ f_ring_when(false, true, 3); }

	// A wrong ring by a payer with fewer cards than there are others to pay: it pays what it
	// holds, in player order, and is out.
	[Fact]
	public void f_short_payer_pays_what_it_holds_and_is_out(){
		c_test t = f_start(4, 1);
		// 68 clicks in turn order show 17 cards each, taking every deck from 19 down to 2.
		for(int i = 0; i < 68; i++) t.f_run("click p_deck_player" + (i % 4));
		Assert.Equal("2", f_deck(t, 0));
		t.f_run("click bell_player0", "wait 300");
		Assert.Contains("ex_4_0: \"OUT\"", t.f_show());
		// Player 0 owes 3 cards but holds 2, so players 1 and 2 get one each and player 3 gets
		// nothing.
		Assert.Equal("3", f_deck(t, 1));
		Assert.Equal("3", f_deck(t, 2));
		Assert.Equal("2", f_deck(t, 3));
	}

	[Fact]
	public void f_empty_deck_is_out_and_the_last_one_wins(){
		c_test t = f_start(2, 1);
		// 74 alternating clicks show 37 cards each, leaving 1 of 38, so player 0's next card
		// empties its deck.
		for(int i = 0; i < 74; i++) t.f_run("click p_deck_player" + (i % 2));
		string st = t.f_run("click p_deck_player0");
		Assert.Contains("[sound] wav/error", st);
		Assert.Contains("[sound] wav/s_wow_02", st);
		Assert.True(t.f_exists("p_flower(Clone)"));
		st = t.f_show();
		Assert.Contains("ex_2_0: \"OUT\"", st);
		Assert.Contains("ex_2_1: \"WIN!\"", st);
		Assert.Contains("material1 RGBA(0, 0, 0, 1)", t.f_run("look 0"));
		Assert.Contains("scale (0, 0, 0)", t.f_run("look bell_player0"));
	}
}
