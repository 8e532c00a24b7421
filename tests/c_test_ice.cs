/*
 * Exercises the ice block game (game 2) on seeded boards, where pressing a white block charges a
 * strike and releasing it hits the block. f_blocks finds blocks by colour, f_num reads one
 * component of a look vector, and f_each reaches a block's component for its parent, position and
 * drop point. The tests cover red blocks that ignore presses, drags that turn the camera and
 * cancel the strike, zoom, weak and strong strikes, and the drop point after a neighbour is gone.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class c_test_ice {

	static readonly string st_white = "material0 RGBA(1, 1, 1, 1)", st_red = "material0 RGBA(1, 0.2, 0.2, 1)";

	static float f_num(string st_look, string st_what, int i){
		Match m = Regex.Match(st_look, st_what + @" \(([^)]*)\)");
		return float.Parse(m.Groups[1].Value.Split(", ")[i], CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Scans a staggered grid: x from 0 to 4, with y starting at x % 2 and stepping by 2 below 9,
	/// so x = 0 gives y 0,2,4,6,8 and x = 1 gives 1,3,5,7, which is 23 cells in all.
	/// </summary>
	static List<string> f_blocks(c_test t, string st_color){
		var l = new List<string>();
		for(int x = 0; x < 5; x++) for(int y = x % 2; y < 9; y += 2)
			if(t.f_run("look ice_" + x + "_" + y).Contains(st_color)) l.Add("ice_" + x + "_" + y);
		return l;
	}

	static c_game_2_iceblock_each f_each(string st){ return GameObject.Find(st).GetComponent<c_game_2_iceblock_each>(); }

	[Fact]
	public void f_arctic_duck_turn_zoom_and_end(){
		c_test t = c_test.f_seeded(2, 2, 5);
		List<string> l_red = f_blocks(t, st_red);
		// Seed 5 gives between one and seven red blocks.
		Assert.InRange(l_red.Count, 1, 7);
		string st_power = t.f_run("look im_power");
		// Pressing a red block keeps it red and leaves the power bar unchanged, so it cannot be
		// charged.
		t.f_run("press " + l_red[0], "wait 10");
		Assert.Contains(st_red, t.f_run("look " + l_red[0]));
		Assert.Equal(st_power, t.f_run("look im_power"));
		t.f_run("release");
		string st_b = f_blocks(t, st_white)[0];
		t.f_run("press " + st_b, "wait 10");
		Assert.Contains("RGBA(1, 1, 0.2, 1)", t.f_run("look " + st_b));
		Assert.True(f_num(t.f_run("look im_power"), "scale", 0) > 0.1f);
		// A vertical drag during a charge turns the camera pitch to between 20 and 50 degrees,
		// drops the block back to white and cancels the strike, so no glass sound plays on
		// release.
		t.f_run("move 0 -300");
		float fl_pitch = f_num(t.f_run("look g_pivot"), "euler", 0);
		Assert.True(fl_pitch > 20 && fl_pitch < 50);
		Assert.Contains(st_white, t.f_run("look " + st_b));
		Assert.DoesNotContain("[sound] wav/glass", t.f_run("release"));
		t.f_run("press " + st_b, "move 0 -2000", "release");
		// Even a 2000-pixel drag keeps the pitch below 50.
		Assert.True(f_num(t.f_run("look g_pivot"), "euler", 0) < 50);
		t.f_run("slide s_zoom 0.8");
		// A zoom slider value of 0.8 gives a field of view of 36.
		Assert.Contains("fieldOfView 36", t.f_run("look Main Camera"));
		string st_pivot = t.f_run("look g_pivot"), st_cam = t.f_run("look Main Camera");
		// A sideways drag turns the pivot and also cancels the strike.
		t.f_run("press " + st_b, "move 300 0");
		Assert.NotEqual(st_pivot, t.f_run("look g_pivot"));
		Assert.Contains(st_white, t.f_run("look " + st_b));
		Assert.DoesNotContain("[sound] wav/glass", t.f_run("release"));
		// A full strike followed by 220 frames passes the turn.
		t.f_run("press " + st_b, "wait 10", "release", "wait 220");
		Assert.Contains("te_info: \"Next player. Touch a Block and Add Power!\"", t.f_show());
		// The end shake starts while the strike's shake still runs.
		t.f_run("press " + f_blocks(t, st_white)[0], "wait 10", "release", "fall g_duck", "wait 40");
		Assert.Contains("te_info: \"You defeat!\"", t.f_show());
		// The return button is not shown 40 frames after the fall but is after 60 more, and by
		// then the camera look matches the one recorded after zooming.
		Assert.DoesNotContain("bu_returnmenu", t.f_show());
		t.f_run("wait 60");
		Assert.Contains("bu_returnmenu", t.f_show());
		Assert.Equal(st_cam, t.f_run("look Main Camera"));
	}

	[Fact]
	public void f_strong_strike_frees_the_block_weak_strike_sinks_it(){
		c_test t = c_test.f_seeded(2, 2, 2);
		List<string> l = f_blocks(t, st_white);
		string st_weak = l[0], st_strong = l[l.Count - 1];
		// Holding for 14 frames is a weak strike: the block stays parented and sinks to a local y
		// between -0.6 and -0.29.
		t.f_run("press " + st_weak, "wait 14", "release");
		c_game_2_iceblock_each e = f_each(st_weak);
		Assert.NotNull(e.transform.parent);
		Assert.InRange(e.transform.localPosition.y, -0.6f, -0.29f);
		// Holding for 34 frames is a strong strike: the block is unparented, falls at more than 10
		// units per second and is gone 60 frames later.
		t.f_run("wait 200", "press " + st_strong, "wait 34", "release");
		e = f_each(st_strong);
		Assert.Null(e.transform.parent);
		Assert.True(e.GetComponent<Rigidbody>().velocity.y < -10);
		t.f_run("wait 60");
		Assert.False(t.f_exists(st_strong));
	}

	[Fact]
	public void f_support_count_sets_the_drop_point(){
		c_test t = c_test.f_seeded(2, 2, 3);
		// Both blocks start with a drop point of 0.98.
		Assert.Equal(0.98f, f_each("ice_0_0").fl_drop_point);
		Assert.Equal(0.98f, f_each("ice_2_4").fl_drop_point);
		List<string> l = f_blocks(t, st_white);
		Assert.Contains("ice_2_2", l);
		Assert.Contains("ice_2_4", l);
		// A strong strike removes ice_2_2, then pressing ice_2_4 recomputes its drop point.
		t.f_run("press ice_2_2", "wait 34", "release", "wait 200");
		Assert.False(t.f_exists("ice_2_2"));
		c_game_2_iceblock_each e = f_each("ice_2_4");
		Assert.Contains(st_white, t.f_run("look ice_2_4"));
		t.f_run("press ice_2_4");
		// The new drop point is 0.9 * (0.6 + y) / 0.6 for local y, so y = 0 gives 0.9 and y = -0.3
		// gives 0.45; checked to four decimals.
		Assert.Equal(0.9f * (0.6f + e.transform.localPosition.y) / 0.6f, e.fl_drop_point, 4);
	}
}
