// Starts the game at the main menu and reads one command a line from standard input.
using System;
using UnityEngine;

c_player player = new c_player();
Console.Write(player.f_start());
string st_line;
while(!Engine.quit && (st_line = Console.ReadLine()) != null){
	Console.Write(player.f_command(st_line));
}
