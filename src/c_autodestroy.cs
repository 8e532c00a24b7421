/*
 * Counts in_n down each frame and destroys its GameObject at zero.
 */
using UnityEngine;

public class c_autodestroy : MonoBehaviour {
	
	public int in_n = 20;
	void Update () {
	
		in_n--;
		if(in_n <= 0)
			GameObject.Destroy(gameObject);
	}
}
