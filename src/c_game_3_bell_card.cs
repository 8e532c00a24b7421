using UnityEngine;

/// <summary>
/// A single card: its suit and number, and a straight-line move toward a target that ends in a
/// callback to the game controller.
/// </summary>
public class c_game_3_bell_card : MonoBehaviour {
	public int in_class;								// Suit (0 ~ 3)
	public int in_number;								// Numbre (0 ~ 4)
	string	phase=string.Empty;
	Vector3 v_target;									// Cache traveling place.
	GameObject g_target;								// Cache traveling place. for function to the card.
	bool bo_func;										// Function to the card.
	bool bo_deck;										// Function to the card. Caution!! It is true if unless when folder!
	float fl_x_add = 8f;								// Travel distance per frame.
	float fl_z_add = 8f;								// Travel distance per frame.

	/* Method =================================================================================================== */
	void Update() {
		if(phase=="move"){																// Move a calculated travel distance for everyframe.
			Vector3 v = base.gameObject.transform.position;
			base.gameObject.transform.position = new Vector3(v.x+fl_x_add ,v.y ,v.z+fl_z_add );
			// Movement is complete when x passes the target; z is steered by the slope and is
			// snapped on arrival.
			if(fl_x_add>0){ if( base.gameObject.transform.position.x >= v_target.x) { f_end_move(); }}	
			else          { if( base.gameObject.transform.position.x <= v_target.x) { f_end_move(); }}	
		}
	}

	public void f_value(){																// Calculate "class"and "numbre".
		// Parses "card_S_N": character 5 is the suit, character 7 the number, e.g. "card_2_4"
		// gives suit 2, number 4.
		in_class 	= System.Convert.ToInt16(base.gameObject.name.Substring(5,1));
		in_number 	= System.Convert.ToInt16(base.gameObject.name.Substring(7,1));
	}
	
	public void f_move ( GameObject t ,bool func, bool deck){							// Cache travel destination, calculation distance per frame.
		
		bo_func			= func;															// Function to the card.
		bo_deck			= deck;															// Function to the card. Caution!! It is true if unless when folder !
		Vector3 v_t		= t.transform.position;											// Travel destination.
		g_target		= t;															// Deck gameobject.
		fl_x_add		= 8f;
		fl_z_add		= 8f;
		Vector3 v 		= base.gameObject.transform.position;					
		// Speed scales with the x/y distance: a 200-unit gap gives 8*2 = 16 units per frame.
		float fl_hy =  Mathf.Sqrt( Mathf.Pow( v_t.x-v.x,2 ) + Mathf.Pow(v_t.y-v.y,2 ))/100;
		fl_x_add *= fl_hy;fl_z_add *= fl_hy;
		
		float tan = 1;
		// z step follows the x/z slope; with no x change z stays fixed, and the x check in Update
		// ends the move next frame.
		if( v_t.x-v.x!=0 ) { tan = (v_t.z-v.z)/(v_t.x-v.x) ; }
		else { tan = 0 ;}
		if( v_t.x<v.x   ){ fl_x_add*=-1;}
		fl_z_add *= tan;
		if(	v_t.z<v.z && fl_z_add>0){ fl_z_add*=-1;}
		if(	v_t.z>v.z && fl_z_add<0){ fl_z_add*=-1;}
		v_target = v_t;	
		phase = "move";
	}
	
	void f_end_move(){																	// Traveling is finished. End of process.
		phase = string.Empty;
		base.gameObject.transform.position = g_target.transform.position;
		base.gameObject.transform.rotation = g_target.transform.rotation;
		if(bo_func){ 
			Camera.main.GetComponent<c_game_3_bell>().f_add_deck( g_target ,base.gameObject, bo_deck ); 
		}
	}
}
