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
}
