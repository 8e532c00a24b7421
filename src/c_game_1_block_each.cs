/*
 * Destroys this block once it falls below y 0.
 */
using UnityEngine;

public class c_game_1_block_each : MonoBehaviour {
	
	
	void Update () 
	{
		if(gameObject.transform.position.y<0)
		{
			GameObject.Destroy(gameObject);
		}
	}
	
}
