/*
 * Plays the block tower game (game 1) by pressing a block to charge power and releasing it to push
 * the block. f_vec turns the position, scale or euler triple of a look line into floats so the
 * tests can check power bar size and block depth. One test plays a Korean round to the loss, and
 * the other loads the "blocktop" scene, drags the view and then strikes a block.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class c_test_block {

	// The numbers after "position (" or "scale (" in a look line.
	static float[] f_vec(string st_look, string st_what){
		// Parses with the invariant culture so the decimal point is always "."; when the field is
		// missing the group is empty and float.Parse throws.
		Match m = Regex.Match(st_look, st_what + @" \(([^)]*)\)");
		return m.Groups[1].Value.Split(", ").Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
	}

	[Fact]
	public void f_duck_block_plays_to_the_end(){
		c_test t = new c_test();
		t.f_game(1, 2, "bu_korean");
		string st = t.f_show();
		Assert.Contains("te_time: \"시간\"", st);
		Assert.Contains("te_power: \"파워\"", st);
		t.f_run("press b2");
		// A pressed block is tinted yellowish.
		Assert.Contains("RGBA(1, 1, 0.2, 1)", t.f_run("look b2"));
		float fl_max = 0, fl_last = 0;
		// Within 70 frames the power bar must reach full scale and then drop below 0.7, so it
		// rises and falls while the block is held.
		for(int i = 0; i < 70; i++){
			fl_last = f_vec(t.f_run("wait 1", "look im_power"), "scale")[0];
			fl_max = System.Math.Max(fl_max, fl_last);
		}
		Assert.True(fl_max >= 0.99f && fl_last < 0.7f);
		Assert.Contains("[sound] wav/glass", t.f_run("release"));
		// The release sound plays and the block is pushed past 0.5 on z.
		Assert.True(f_vec(t.f_run("look b2"), "position")[2] > 0.5f);
		t.f_run("wait 60");
		Assert.False(t.f_exists("b2"));
		// Once the block is gone the time bar has shrunk below 0.8.
		Assert.True(f_vec(t.f_run("look im_time"), "scale")[0] < 0.8f);
		t.f_run("wait 140");
		Assert.Contains("te_info: \"다음 선수. 블럭을 선택하고 힘을 주세요!\"", t.f_show());
		// Making the duck fall ends the round with the loss sound, music and skeleton effect, then
		// offers the return button.
		st = t.f_run("fall g_duck", "wait 60");
		Assert.Contains("[sound] wav/glass4", st);
		Assert.Contains("[sound] wav/s_music_unmyung", st);
		Assert.True(t.f_exists("p_skel(Clone)"));
		st = t.f_show();
		Assert.Contains("te_info: \" 당 첨 \"", st);
		Assert.Contains("bu_returnmenu", st);
	}

	[Fact]
	public void f_block_tower_power_shot_and_end(){
		c_test t = new c_test();
		t.f_run("click bu_english", "load blocktop");
		string st_pivot = t.f_run("look g_pivot"), st_power = t.f_run("look im_power");
		// A drag that starts on the info text rotates the pivot without charging the power bar.
		t.f_run("press te_info", "move 200 150", "release");
		float[] fl_e = f_vec(t.f_run("look g_pivot"), "euler");
		Assert.True(fl_e[0] > 300 && fl_e[1] > 10 && fl_e[1] < 30);
		Assert.Equal(st_power, t.f_run("look im_power"));
		t.f_run("wait 200");
		t.f_run("press b12", "wait 20");
		Assert.Contains("RGBA(1, 1, 0.2, 1)", t.f_run("look b12"));
		Assert.True(f_vec(t.f_run("look im_power"), "scale")[0] > 0.3f);
		float fl_z = f_vec(t.f_run("look b12"), "position")[2];
		t.f_run("release", "wait 1");
		// The released block moves more than 0.5 on z within one frame.
		Assert.True(System.Math.Abs(f_vec(t.f_run("look b12"), "position")[2] - fl_z) > 0.5f);
		t.f_run("wait 200");
		Assert.Contains("te_info: \"Next player. Touch a Block and Add Power!\"", t.f_show());
		t.f_run("fall g_duck", "wait 100");
		Assert.Contains("te_info: \"You defeat!\"", t.f_show());
	}
}
