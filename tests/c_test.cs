using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new install started at the main menu, driven through the player's commands.
public class c_test {

	public c_player player = new c_player();
	public string st_start;

	public c_test(){
		st_start = player.f_start();
	}

	public string f_run(params string[] st_cmds){
		string st = "";
		foreach(string c in st_cmds) st += player.f_command(c);
		Assert.DoesNotContain("[exception]", st);
		Assert.DoesNotContain("no active object", st);
		return st;
	}

	public string f_show(){ return f_run("show"); }

	// From the main menu into game n (for games 3-5 with a player count): its start output.
	public string f_game(int n, int in_players = 2, string st_lang = "bu_english"){
		f_run("click " + st_lang, "click bu_game" + n);
		if(n >= 3) f_run("click bu_" + in_players);
		return f_run("click bu_game_start", "wait 70");
	}

	// A new install with a repeatable Random, from the main menu into game n.
	public static c_test f_seeded(int n, int in_players, int in_seed, string st_lang = "bu_english"){
		c_test t = new c_test();
		t.f_run("seed " + in_seed);
		t.f_game(n, in_players, st_lang);
		return t;
	}

	public bool f_exists(string st_name){ return !player.f_command("look " + st_name).StartsWith("no object"); }
}
