using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Turn-based bell game controller. Flow is driven by the phase string: "deck" deals, "rollingdice"
/// animates, "playerN" waits for input, "bell" resolves, then "deckgain"/"deckloose" move cards.
/// </summary>
public class c_game_3_bell : MonoBehaviour {
	UnityEngine.UI.Text[] te_exs;

	int					in_p = 2;								// 2, 3, 4
	int					in_player;								// Current player (0 ~ N_P-1).
	int					in_player_bell;							// Bell first pressed player (0 ~ N_P-1).
	GameObject			g_dice;									// Dice game object. Used to rolling.
	int					in_dice;								// Random (0 ~ 5).
	string				phase = "deck";							// Keep track of the flow of the game.
	string				phase_tmp = string.Empty;				// Temporary phase string. Used to when phase is error or customize effect.
	int					in_dice_n = 60;							// Dice rolling speed.

	List<GameObject>[]	g_decks;								// Player's real card stack (N_P).
	List<GameObject>[]	g_shows;								// Player's show card stack (N_P).
	int					in_deck_count	;						// Clock begins to cut a deck of cards.
	int					in_deck_count_n	;						// Clock begins to cut a deck of cards's count.
	int					in_card_count;							// Target player's hands card when player bell first pressed.
	int					in_card_count_n;						// Target player's hands card when player bell first pressed count;
	List <GameObject>	g_cards;								// When bell phase, cache a area's cards.
	UnityEngine.UI.Image		im_ox;									// If bingo, circle.

	int					in_wave	;					// Sounds can be played together.

	/* Method =================================================================================================== */
	void Start()					 {
		// Player count comes from PlayerPrefs; every per-player array below is sized by it, so it
		// must be 2, 3 or 4 to match the switch in f_make_stage.
		in_p = PlayerPrefs.GetInt("player");
		g_decks				= new List<GameObject>[in_p];
		g_shows				= new List<GameObject>[in_p];
		g_cards				= new List<GameObject>();
		for(int i=0;i<in_p; i++){ g_decks[i]=new List<GameObject>();g_shows[i]=new List<GameObject>();}
	    im_ox		= GameObject.Find("im_ox").GetComponent< UnityEngine.UI.Image >();
		f_make_stage();	
		f_make_deck();
	}
	
	void Update() {
		// Mouse clicks are ignored on Android so a touch is not handled twice as both touch and
		// mouse.
		if(Application.platform!=RuntimePlatform.Android) { Vector2 tap=Input.mousePosition; 		
			if(Input.GetMouseButtonDown(0)){ f_pan_start(tap); }
        }	

		if( Input.touchCount>0 ){ Vector2 tap = Input.GetTouch(0).position;
			if(Input.GetTouch(0).phase == TouchPhase.Began){ f_pan_start(tap); }
        }

		if( Input.GetKeyDown(KeyCode.Escape) || (Input.GetMouseButtonDown(1)&&Application.platform!=RuntimePlatform.Android)){ print(phase);}	// Debug

		// Decay an Exclamation mark of the particle.
		foreach( UnityEngine.UI.Text ts in te_exs ){
			// "OUT" and "WIN!" labels are set to full alpha elsewhere and must stay visible, so
			// only other texts fade.
			if(ts.text!="OUT" && ts.text!="WIN!" ){
				if(ts.color.a>0){
					Color c = ts.color; float a = c.a-0.015f;
					if(a>1.0f){ a=1;}
					ts.color = new Color(c.r,c.g,c.b,a);
				}
			}
		}
			
		// Decay ox
		if( im_ox.color.a > 0 ){ 						
			im_ox.color = new Color( 1f,1f,1f,im_ox.color.a- 0.015f ); 
			// The pending phase is applied only once the circle/cross image has fully faded, so
			// the result plays out after the feedback.
			if(im_ox.color.a<0 && phase_tmp!=string.Empty){
				phase = phase_tmp;
				if(phase_tmp=="deckloose"     ){ f_loose_deck(); }
			}
		}

		if(phase=="deck"){							// Output a Dummy deck of cards. Cut a deck of cards.
			f_pos_deck( in_deck_count_n );
			in_deck_count_n++;
			// After a lost bet the deal animation ends by passing the turn instead of rolling the
			// die.
			if(in_deck_count_n==in_deck_count){ if(phase_tmp=="deckloose"){ f_next(false);}else{ phase="rollingdice";} }
		}
		if( phase=="rollingdice") { f_rollingdice( in_player); }
		if(phase=="deckgain"     ){						// Win a defeated player's deck card_shows
			// Only the last moved card is flagged, so the card's arrival callback resets the deal
			// once for the whole batch.
			bool last = false; if( in_card_count_n==in_card_count-1 ){ last=true; }
			g_cards[in_card_count_n].GetComponent<c_game_3_bell_card>().f_move( GameObject.Find("p_deck_player"+in_player_bell) ,true,last);
			in_card_count_n++;
			if(in_card_count_n==in_card_count){ phase = string.Empty;  }
		}
	}
	
	void f_pan_start(Vector2 v){												// User's touch/click.
		// Input is accepted only while the phase is "player0".."player3"; clicks during dealing,
		// rolling or resolution do nothing.
		if(phase.Contains("player")){											// Only player's phase.
			GameObject g = f_raycast(v);
			if( g!=null ){														
				if(				 g.name.Contains("bell") 
					&& te_exs[ f_ip ( g.name ) ].text!="OUT" ){ f_bell(g); }		// If it hit, bell.
				// Only the current player's own deck responds, because the object name must equal
				// "p_deck_" plus the phase, e.g. "p_deck_player1".
				if(				 g.name==("p_deck_"+phase)	
					&& te_exs[ f_ip ( g.name ) ].text!="OUT" ){ f_show_card(); }	// Function show a card of deck to the stage.
			}
		}
	}
	
	GameObject f_raycast( Vector3 v){
		GameObject g		= null;
		Vector3 screenPos	= new Vector3(v.x, v.y, 0f);
		Ray ray				= Camera.main.ScreenPointToRay(screenPos);								// screen point to world (forward) ray.
		RaycastHit hit;																				// Make a raycasthit for contain data.
		if(Physics.Raycast(ray, out hit, Mathf.Infinity)==true &&  hit.collider!=null){ g=hit.collider.gameObject;}	// Raycast (maxdistance : infinity ).
		return g;
	}
	
	void f_show_card(){
		// Takes the top card, the last list entry; the deck is assumed non-empty because empty
		// players are marked OUT and skipped.
		GameObject g = g_decks[in_player][g_decks[in_player].Count-1];
		g_shows[in_player].Add(g); g_cards.Add(g); g_decks[in_player].Remove(g);			// Stack card on player's show. And remove a card of players's deck.
		
		Vector3 p = GameObject.Find("p_show_"+phase).transform.position;					// Move a card to the stage.
		// Each shown card is offset 0.5 units per stacked card on all axes, e.g. the third card
		// sits 1.5 above the anchor.
		float flo = 0.5f * g_shows[in_player].Count;
		g.transform.position = new Vector3( p.x+flo , p.y+flo  , p.z+flo  );
		g.transform.rotation = GameObject.Find("p_show_"+phase).transform.rotation; 	
		
		f_te_text("te_deck_player");
		f_te_text("te_show_player");	

		f_next(true);																		// Function to the player in order.
		f_sound("card");
	}

	void f_next( bool next){																// Player's turn.
		// Eliminations are checked first; if only one player remains f_end sets phase "end" and
		// the turn does not advance.
		f_table_out();
		if(phase!="end"){																	// If the game is not ended.
			if(next){ in_player++; }														// Player's turn ++.
			if(in_player==in_p){in_player=0;}												// Current player Init.
			// Walks forward from the current player, wrapping past in_p, until a player not marked
			// OUT is found; in_cnt counts those skipped.
			int in_cnt = 0;																	// Compare phase current player to "OUT "and "skip".
			int in_next = 0;
			for(int i=0;i<in_p;i++ ){
				in_next = in_player+i;
				if( in_next >= in_p ){ in_next -= in_p;}
				if(te_exs[in_next].text=="OUT" ){ 
					in_cnt++; 
				}
				else{ break;}
			}
			in_player = in_next ;
			if(in_cnt==in_p-1){							// All the players are "OUT",be banging a bell!
				f_end();}
			else {										// No, is continued.
				phase 		= "player"+in_player.ToString();
				f_table_light();
				in_dice_n	= 60;
			}
		}
	}
	
	void f_bell(GameObject o ){
		f_sound("bell");
		phase = "bell";																		

		bool bo_bingo = false;						// If bingo becomes.
		f_particle( "p_bell" ,o.transform.position,1.0f);									// Particle of "bell".
		Camera.main.GetComponent<c_game_cam>().f_shake(6,20);					// Function a shake camera.

		int  in_bell		= f_ip(o.name);													// Bell player.
		
		// Only the top shown card of each player takes part; players with nothing shown count as
		// suit and number -1.
		GameObject[] 	g	= new GameObject[in_p];						// Function check about duplicate and sum.
		for(int i=0;i<in_p	;i++){
			if(g_shows[i].Count>0){ g[i] = g_shows[i][ g_shows[i].Count-1];			}
			else{ g[i] = null;}
			if(g[i]!=null){ print(g[i].name);}
		}
		int[]	in_class	= new int[in_p];
		int[]	in_number	= new int[in_p];
		for(int i=0;i<in_p	;i++){
			in_class[i] = -1; in_number[i]=-1;
			if(g[i]!=null){
				in_class[i]		= g[i].GetComponent<c_game_3_bell_card>().in_class;
				in_number[i]	= g[i].GetComponent<c_game_3_bell_card>().in_number;
			}
		}
		List< int > in_sums 		= new List<int>();
		bool duplicate			= false;
		// Once any two top cards share a suit, duplicate stays true for all later i, so later sums
		// use s even without a match. Number values are 0-based, hence the +1 on each added card.
		for(int i=0;i<in_p;i++){
			int s = in_number[i];
			for(int j=0;j<in_p;j++){
				if( i!=j ){
					if( in_class[i]>-1 && in_class[j]>-1 ){
						if(in_class[i]==in_class[j]){
							duplicate = true;
							s += in_number[j]+1;
						}	
					}
				}
			}
			if(duplicate){ in_sums.Add(s ); }
			else		 { in_sums.Add( in_number[i]); }
		}
		// Any one player's value equal to the rolled die (0..5) counts as a match.
		foreach(int i in in_sums){ if( i==in_dice){ bo_bingo = true;} }
		
		if(bo_bingo){ 																		// Bingo.
			f_sound("correct");																// Ox circle.
			f_im_ox("o","deckgain");														// Function a player to win deck of cards.
		}
		else{ 
			f_sound("beepbeep");		
			f_im_ox("x","deckloose");														// Function a player to lost betting.
		}
		in_player_bell	= in_bell;
		// All shown cards collected this round are the prize or penalty pool counted through in
		// "deckgain".
		in_card_count  = g_cards.Count;
		in_card_count_n= 0;
	}

	
	void f_rollingdice(int player){															// Player's turn.
		if( in_dice_n>0 ){																	// Rolling dices a video.
			in_dice_n--;
			// Die face is 0-based (0..5) to match card numbers and the texture names dice0..dice5.
			in_dice = Random.Range(0,6);													// Generate a random number(0 ~ 5),
			UnityEngine.Texture t = (UnityEngine.Texture)Resources.Load("texture/3/dice"+in_dice.ToString());
			g_dice.GetComponent<MeshRenderer>().materials[0].mainTexture=t;					// Change a texture to the dice.
		}
		else { f_next(false);}																// Function to the player in order.
	}

	/* Stage --------------------------------------------------------------------------------------------------- */
	void f_make_stage(){
		GameObject go_table0 = (GameObject)Resources.Load("prefab/3/table0");				// Load about resource.
		GameObject go_table1 = (GameObject)Resources.Load("prefab/3/table1");
		g_dice = (GameObject)Resources.Load("prefab/3/dice");

		g_dice = (GameObject)Instantiate(g_dice, new Vector3(-1000,0.5f,0), g_dice.transform.rotation); // Make first dice.
		
		switch(in_p){
			case 2:
				// Names with ex_ are per-player label objects; unused ones are removed so te_exs
				// indexes line up with player numbers.
				for(int i=0;i<4;i++) Destroy(GameObject.Find("ex_4_"+i.ToString() ));		// If 2 player are destroyed players 3 and 4.
				te_exs = new UnityEngine.UI.Text[2];
				te_exs[0] = GameObject.Find("ex_2_0").GetComponent<UnityEngine.UI.Text>();	// Exclamation mark text.
				te_exs[1] = GameObject.Find("ex_2_1").GetComponent<UnityEngine.UI.Text>();
				f_rename_table((GameObject)Instantiate(go_table0, new Vector3(-1000,0,0), go_table0.transform.rotation),"0" );	// Rename about player's table and game object.
				f_rename_table((GameObject)Instantiate(go_table0, new Vector3(-1000,0,0), new Quaternion(0,0,0,1 ))	 ,"1" );	// Primary is object's parent object.
				break;
			case 3: {
				Destroy(GameObject.Find("ex_4_0" ));										// If 3 player are destroyed players 2 and 3.
				Destroy(GameObject.Find("ex_4_1" ));
				Destroy(GameObject.Find("ex_2_1" ));
				GameObject.Find("ex_4_2").GetComponent<UnityEngine.UI.Text>().text="2PLAYER";	// Exclamation mark text.
				GameObject.Find("ex_4_3").GetComponent<UnityEngine.UI.Text>().text="3PLAYER";
				te_exs = new UnityEngine.UI.Text[3];
				te_exs[0] = GameObject.Find("ex_2_0").GetComponent<UnityEngine.UI.Text>();
				te_exs[1] = GameObject.Find("ex_4_2").GetComponent<UnityEngine.UI.Text>();
				te_exs[2] = GameObject.Find("ex_4_3").GetComponent<UnityEngine.UI.Text>();
				f_rename_table((GameObject)Instantiate(go_table0, new Vector3(-1000,0,0), go_table0.transform.rotation),"0" );
				GameObject go = (GameObject)Instantiate(go_table1, new Vector3(-1000,0,0), go_table1.transform.rotation);
				Vector3 v = go.transform.localScale;
				// Negative scale mirrors the shared table prefab to seat players on other sides.
				go.transform.localScale = new Vector3(-v.x,v.y,-v.z);
				f_rename_table(	go ,"1" );
				
				go = (GameObject)Instantiate(go_table1, new Vector3(-1000,0,0), go_table1.transform.rotation);
				v = go.transform.localScale;
				go.transform.localScale = new Vector3(-v.x,v.y,v.z);
				f_rename_table(	go ,"2" );
				break;
			}
			case 4: {
				Destroy(GameObject.Find("ex_2_0" ));										// If 4 player all keep.
				Destroy(GameObject.Find("ex_2_1" ));
				te_exs = new UnityEngine.UI.Text[4];
				te_exs[0] = GameObject.Find("ex_4_0").GetComponent<UnityEngine.UI.Text>();	// Exclamation mark text.
				te_exs[1] = GameObject.Find("ex_4_1").GetComponent<UnityEngine.UI.Text>();
				te_exs[2] = GameObject.Find("ex_4_2").GetComponent<UnityEngine.UI.Text>();
				te_exs[3] = GameObject.Find("ex_4_3").GetComponent<UnityEngine.UI.Text>();
				GameObject go = (GameObject)Instantiate(go_table1, new Vector3(-1000,0,0), go_table1.transform.rotation);
				f_rename_table(	go ,"0" );
				go = (GameObject)Instantiate(go_table1, new Vector3(-1000,0,0), go_table1.transform.rotation);
				Vector3 v = go.transform.localScale;
				go.transform.localScale = new Vector3(v.x,v.y,-v.z);
				f_rename_table(	go ,"1" );
				
				go = (GameObject)Instantiate(go_table1, new Vector3(-1000,0,0), go_table1.transform.rotation);
				v = go.transform.localScale;
				go.transform.localScale = new Vector3(-v.x,v.y,-v.z);
				f_rename_table(	go ,"2" );
				
				go = (GameObject)Instantiate(go_table1, new Vector3(-1000,0,0), go_table1.transform.rotation);
				v = go.transform.localScale;
				go.transform.localScale = new Vector3(-v.x,v.y,v.z);
				f_rename_table(	go ,"3" );
				break;
			}
		}
		
		// Destroy dummyobject card
		foreach( GameObject g in GameObject.FindObjectsOfType<GameObject>() ){
			// Removes every object whose name contains "card", including editor placeholders; this
			// runs before f_make_deck creates the real cards.
			if( g.name.Contains("card") ){ Destroy( g);}
		}
	}
	
	void f_rename_table(GameObject g,string ss){	// Rename about player's table and game object.
		g.name=ss;
		g.GetComponent<MeshRenderer>().materials[1].color=Color.gray;
		for(int i=0;i<g.transform.childCount;i++){
			// Children get a "_playerN" suffix, which is how click targets, deck anchors and
			// labels are later found by name.
			g.transform.GetChild(i).name = g.transform.GetChild(i).name+"_player"+ss;
		}
	}
		
	/* Make deck. Before Funcion : f_add_deck */
	void f_make_deck(){	// When is game begining.
		List<string>	ls = new List<string>();
		// Copies per number within each suit: 6+4+4+3+2 = 19 per suit, times 4 suits = 76 cards,
		// the total dealt below.
		int[] 			a ={ 6,4,4,3,2 };	// Numbre count.
		
		for( int i=0;i< 4;i++ ) {
			for( int j=0;j< 5;j++ ) { 
			for( int k=0;k<a[j];k++){
					// Name format "card_S_N" is parsed by position in c_game_3_bell_card.f_value,
					// so it must keep one-digit fields at indexes 5 and 7.
					string s = "card_" + i.ToString() + "_" + j.ToString();
					ls.Add( s );
				}
			}
		}
		ls = f_randomsort ( ls );							// Shuffle a card deck.
		GameObject go_card = (GameObject)Resources.Load("prefab/3/card");
		// Deals round-robin, so with 3 players decks get 26, 25 and 25 cards.
		int in_n = 0 ;while(in_n<76){						// Generation a cards (All 76) .
			for( int i=0;i<g_decks.Length;i++ ){
				GameObject g = (GameObject)Instantiate(go_card, go_card.transform.position, go_card.transform.rotation);
				g.GetComponent<MeshRenderer>().materials[1].mainTexture = (Texture)Resources.Load("texture/3/"+ls[in_n]);
				g.name = ls[in_n];
				g.GetComponent<c_game_3_bell_card>().f_value();
				g_decks[i].Add( g );											// Add to the player's first deck.
				in_n++; if(in_n==76 ){break;}
			}
		}
		f_deckcount();
	}
	
	void f_pos_deck(int n){	// When is game begining.
		for( int i=0;i<g_decks.Length;i++ ){
			// Called once per frame with a rising n, so decks build up one card per frame; shorter
			// decks simply stop earlier.
			if( n < g_decks[i].Count) {
				GameObject g = GameObject.Find("p_deck_player"+i.ToString());
				Vector3 v = g.transform.position;
				g_decks[i][n].transform.position = new Vector3(v.x+ 0.2f*n , v.y+ 0.2f*n ,v.z+ 0.2f*n );
				g_decks[i][n].transform.rotation = g.transform.rotation;
	
				if( g.transform.parent.tag=="1"){ g_decks[i][n].transform.localScale = new Vector3( 78,78,78);}
				
				GameObject.Find("te_deck_player"+i.ToString()).GetComponent<TextMesh>().text= (n+1).ToString();
			}
		}
	}
	
	public void f_add_deck(GameObject t, GameObject o,bool deck ){
		o.transform.localScale = new Vector3( 100,100,100);
		if( t.transform.parent.tag=="1"){ o.transform.localScale = new Vector3( 78,78,78);}
		// Removes the card from whichever deck held it before adding it to the target, then
		// reshuffles all decks.
		for(int i=0; i<g_decks.Length; i++ ){ if( g_decks[i].IndexOf(o )>-1){ g_decks[i].Remove(o); } }
		int n = f_ip(t.name);g_decks[n].Add(o);
		for(int i=0; i<g_decks.Length; i++ ){ g_decks[i] = f_randomsort(g_decks[i]); }

		if(deck){																				// Caution! It is true if unless folder!
			in_deck_count_n = 0;phase = "deck";f_deckcount();
			// Only the cards from the shown pool trigger the round reset: the receiver takes the
			// turn and all show stacks are cleared.
			if( g_cards.IndexOf(o)>-1 ){
				in_player = n;g_cards.Clear();foreach( List<GameObject> l in g_shows) { l.Clear(); }
				f_te_text_all();
			}
		}
	}
	
	void f_loose_deck(){																		// When is bollet begining.
		bool bo_last = false;List <GameObject> ls = new  List<GameObject>();
		// The bell presser pays one card to each other active player, in player order.
		for(int i=0;i<in_p;i++){ if( te_exs[i].text!="OUT" && in_player_bell!=i )  { ls.Add( GameObject.Find("p_deck_player"+i.ToString() ) ); } }
		for(int i=0;i<ls.Count;i++){
			if(i==ls.Count-1){bo_last = true; }
			// Stops at the payer's last card (cards leave its deck only when they land), so it is
			// never asked for more cards than it holds.
			if(g_decks[in_player_bell].Count==i+1){bo_last = true; }				
			g_decks[in_player_bell][i].GetComponent<c_game_3_bell_card>().f_move(ls[i],true,bo_last );
			if(bo_last){break;}
		}
	}
	
	void f_deckcount(){
		// Longest deck length; the deal animation runs that many frames.
		in_deck_count = g_decks[0].Count;
		for(int i=1; i<g_decks.Length; i++ ){
			if( in_deck_count < g_decks[i].Count){ in_deck_count = g_decks[i].Count; } 
		}
	}

	void f_table_light(){																		// Player's turn.
		for(int i=0;i<in_p;i++){
			if(te_exs[i].text!="OUT"){ GameObject.Find( i.ToString() ).GetComponent<MeshRenderer>().materials[1].color=Color.gray;}	// If player is live, table is normal.
		}
		GameObject.Find( in_player.ToString() ).GetComponent<MeshRenderer>().materials[1].color=Color.yellow;	// Only a current player, table is yellow.
	}
	
	void f_table_out(){
		int i;
		for( i=0;i<in_p;i++){
			if( g_decks[i].Count<=0 ){ 
				GameObject.Find( i.ToString() ).GetComponent<MeshRenderer>().materials[0].color=Color.black;		// If  player is "out", checkers is black.
				GameObject.Find( i.ToString() ).GetComponent<MeshRenderer>().materials[1].color=Color.black;		// If  player is "out", table is black.
				if(te_exs[i].text!="OUT"){
					te_exs[i].text="OUT"; te_exs[i].color = new Color(1,1,1,1);	
					GameObject.Find( "bell_player"+i.ToString() ).transform.localScale =	new Vector3(0,0,0);
					f_sound("error");
				}
			}
		}
		int in_cnt = 0;
		for(int j=0;j<in_p;j++){if(te_exs[j].text=="OUT" ){ in_cnt++; }}		// If players's "out" all are ended.
		// One player left means the game is over.
		if(in_cnt==in_p-1){f_end();}
	}
	
	void f_end(){																// To be banging the bell.
		f_particle("p_flower",new Vector3(-1000,0,0 ),1.0f);					// Particle on the title.
		for(int i=0;i<in_p;i++){
			if(te_exs[i].text!="OUT" ){ 										// Check winner of player.
				te_exs[i].text = "WIN!";te_exs[i].color = new Color(1,1,1,1 );	
				f_sound("s_wow_02");
			}
		}
		phase = "end";															// If you set to "end" effect of "next" ended.
	}

	void f_te_text(string tename){												// Text card count.
		string text;
		int cnt=g_decks[in_player].Count;
		text = cnt.ToString();if(tename.Contains("show") ){ text = g_shows[in_player].Count.ToString();}	// When is show deck, count target.
		GameObject.Find(tename+in_player.ToString()).GetComponent<TextMesh>().text = text;		// Card count.
	}

	void f_te_text_all(){	// All but current player
		for( int i=0;i<te_exs.Length;i++){
			GameObject.Find("te_deck_player"+i.ToString()).GetComponent<TextMesh>().text=g_decks[i].Count.ToString();
			GameObject.Find("te_show_player"+i.ToString()).GetComponent<TextMesh>().text=g_shows[i].Count.ToString();
		}
	}
	
	void f_te_ex(int n,string ss){
		te_exs[n].text = ss;
		te_exs[n].color = new Color(1,1,1,1);	
	}
	
	void f_im_ox(string ss,string pt){												// When you become bingo. ox
		im_ox.sprite =  Resources.Load<Sprite>("texture/ui/"+ss) ;
		im_ox.color = new Color( 1,1,1,1 ); 
		phase_tmp = pt;
	}
	
	int f_ip(string ss ){															// Convert. 1 character number and int
		// Reads the player index from a name; only digits 1..3 are checked, so any other name maps
		// to player 0. Names containing several digits resolve to the lowest of 1, 2, 3.
		if(ss.Contains("1")){ return 1;}else if(ss.Contains("2")){return 2;}else if(ss.Contains("3")){return 3;}
		return 0;
	}
	
	int[] 			f_random_no_overlap( int n){									// Random number is no overlap.
		int[] 		i = new int[n];													// Array Length
		bool 		b = true;
		for(int j=0;j<n;j++){i[j]=-1;}
		for(int j=0;j<n;j++){
			// Retries until an unused value is found; the array starts at -1 so 0..n-1 are all
			// free.
			int in_r = Random.Range(0,n); 
			while (b) {
				in_r = Random.Range(0,n);
				b=false;
				foreach(int k in i){ if(in_r==k){ b=true;break;} }
			}
			i[j] = in_r;
			b = true;
		}
		return i;
	}
	
	List<string> f_randomsort(List<string> l){										// Shuffle the contents of the list.
		for(int i=0; i<l.Count;i++){
			string ss_tmp	= l[i];
			// Fisher-Yates shuffle in place: each slot swaps with a random slot at or after it;
			// the same list is returned.
			int in_r 		= Random.Range(i,l.Count);
			l[i] 		= l[ in_r];
			l[in_r]  	= ss_tmp;
		}
		return l;
	}
	List<GameObject> f_randomsort(List<GameObject> l){								// Shuffle the contents of the list.
		for(int i=0; i<l.Count;i++){
			GameObject g_tmp= l[i];
			int in_r 		= Random.Range(i,l.Count);
			l[i] 			= l[ in_r];
			l[in_r]  		= g_tmp;
		}
		return l;
	}
	
	void f_particle( string nm,Vector3 pos, float scl){								// Particle
		UnityEngine.GameObject go = Resources.Load("particle/"+nm) as UnityEngine.GameObject;
		GameObject g = (GameObject)Instantiate( go, pos, go.transform.rotation);
		g.transform.localScale = g.transform.localScale*scl;
	}

	void f_sound(string nm){														// Sound play.
		AudioSource source = GameObject.Find("as"+in_wave.ToString()).GetComponent<AudioSource>();
		source.clip = Resources.Load("wav/"+nm) as UnityEngine.AudioClip;
		source.Play();
		// Rotates through three AudioSources named as0..as2 so up to three sounds overlap.
		in_wave++; if(in_wave>2){ in_wave=0;}
	}

}
