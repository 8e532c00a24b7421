/*
 * Holds one bingo cell's picture number, owner, filled flag and outline.
 */
using UnityEngine;

public class c_game_5_bingo_card : MonoBehaviour {

	public int in_number;
	public int in_player;
	public bool bo_fill;
	public GameObject g_edge;
}
