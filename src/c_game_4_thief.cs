/*
 * Runs a card game laid out for two, three or four players, in which matching cards are discarded
 * and one card number is dealt without a twin. Update steps through it frame by frame, switching
 * on the phase string: a dice roll that picks the unpaired number, table setup, dealing, and a
 * first discard of pairs. After that, f_next picks the drawing player and the player drawn from, a
 * click moves one card between their hands, and f_bring_card checks for pairs before the next turn
 * is queued. Delayed steps go through in_wait, phase_next and st_func, which Update applies when
 * the countdown reaches zero. The per-player label texts also record who has finished: "WIN!" or
 * "LOOSE".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class c_game_4_thief : MonoBehaviour
{

    /// <summary>
    /// One label per player, in seat order. Besides showing text, its text is the game state that
    /// f_player, f_player_next, f_table_out and f_end read: "WIN!" marks a player who is out of
    /// play.
    /// </summary>
    Text[] te_exs;
    GameObject g_arrow;
    /// <summary>
    /// Drives Update's state machine. The empty string means no step runs on its own and the game
    /// waits for a callback. "player" plus a seat index means that seat may click a card.
    /// </summary>
    string phase = "rollingdice";
    /// <summary>
    /// Phase to switch to once in_wait runs out or the labels have faded. It is cleared after use.
    /// </summary>
    string phase_next = string.Empty;
    /// <summary>
    /// Name of a public method that Update invokes through f_func, with vars, when in_wait counts
    /// down to zero.
    /// </summary>
    string st_func = string.Empty;
    /// <summary>
    /// Player count read in Start. It sizes g_decks and g_poss and picks the table layout.
    /// </summary>
    int in_p = 2;
    /// <summary>
    /// Frames left in the dice roll. Each frame shows one random face until this reaches zero.
    /// </summary>
    int in_dice_n = 60;
    /// <summary>
    /// Card number 0–19 on which the dice stopped. f_make_deck deals only one card with this
    /// number.
    /// </summary>
    int in_dice;
    /// <summary>
    /// Seat of the drawing player. It starts at -1 so that the first f_player call begins its
    /// search at seat 0.
    /// </summary>
    int in_player = -1;
    /// <summary>
    /// Hand of each seat, as card objects. A card's in_player field is kept equal to the index of
    /// the list that holds it.
    /// </summary>
    List<GameObject>[] g_decks;
    /// <summary>
    /// Twenty slot objects per seat, taken from the table children. Slot k is where the card at
    /// hand index k is placed.
    /// </summary>
    List<GameObject>[] g_poss;

    /// <summary>
    /// Once set by the makestage step, Update fades the labels every frame. Nothing clears it
    /// again.
    /// </summary>
    bool bo_setting;
    /// <summary>
    /// Hand index being placed by f_show_deck, one index per frame for all seats at once.
    /// </summary>
    int in_show_card_n;

    /// <summary>
    /// Frame countdown. While it is above zero, Update does nothing else: no input and no phase
    /// steps.
    /// </summary>
    int in_wait;
    int in_wait_default = 60;
    /// <summary>
    /// Seat whose cards the drawing player may click. f_pan_start accepts only cards owned by this
    /// seat.
    /// </summary>
    int in_player_next;
    /// <summary>
    /// Arguments passed with st_func. They must match that method's parameters, for example { true
    /// } for f_next(bool).
    /// </summary>
    object[] vars;
    /// <summary>
    /// Index of the next AudioSource to use, cycling 0, 1, 2.
    /// </summary>
    int in_wave;

    // Use this for initialization
    void Start()
    {
        // Both arrays below are sized from this saved value, so it has to be set before the scene
        // loads.
        in_p = PlayerPrefs.GetInt("player");
        g_decks = new List<GameObject>[in_p];
        g_poss = new List<GameObject>[in_p];
        for (int i = 0; i < in_p; i++)
        {
            g_decks[i] = new List<GameObject>();
            g_poss[i] = new List<GameObject>();
        }

        // Under Korean language, the four floating labels are retitled and the English arrow is
        // removed; otherwise the Korean arrow is removed. The search for "arrow" below then finds
        // the remaining object.
        if (PlayerPrefs.GetString("lang") == "kor")
        {
            for (int i = 0; i < 4; i++)
            {
                GameObject.Find("mt_thief" + i).GetComponent<TextMesh>().text = "도둑";
            }
            Destroy(GameObject.Find("arrow_eng"));
        }
        else
        {
            Destroy(GameObject.Find("arrow_kor"));
        }

        g_arrow = GameObject.Find("arrow");
    }

    // Update is called once per frame

    void Update()
    {
        // While counting down, nothing else in Update runs. When the count reaches zero, the
        // queued phase is applied before the queued method runs, so that method can overwrite
        // phase.
        if (in_wait > 0)
        {
            in_wait--;
            if (in_wait <= 0)
            {
                if (phase_next != string.Empty)
                {
                    phase = phase_next;
                    phase_next = string.Empty;
                }

                // A name set here is invoked only once, because it is cleared right after the
                // call.
                if (st_func != string.Empty)
                {
                    f_func(st_func, vars);
                    st_func = string.Empty;
                }
            }
        }
        else
        {


            Vector2 v2_mouse;
            // Mouse clicks are read only off Android. Touch input is read on every platform, so on
            // Android only the first touch starts a selection.
            if (Application.platform != RuntimePlatform.Android)
            {
                v2_mouse = Input.mousePosition;
                if (Input.GetMouseButtonDown(0))
                {
                    f_pan_start(v2_mouse);
                }
            }

            //터치
            if (Input.touchCount > 0)
            {
                Vector2 v2_touch = Input.GetTouch(0).position;

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    f_pan_start(v2_touch);
                }
            }

            // && binds tighter than ||, so Escape logs the phase on any platform, and a right
            // click logs it only off Android.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1) && Application.platform != RuntimePlatform.Android)
            {
                print(phase);
            }

            if (bo_setting)
            {

                // Each label loses 0.015 alpha per frame, so a label starting at 1 is gone after
                // about 67 frames. Labels that read "WIN!" or "LOOSE" are kept visible.
                foreach (Text te in te_exs)
                {
                    if (te.text != "WIN!" && te.text != "LOOSE")
                    {
                        if (te.color.a > 0)
                        {
                            Color co = te.color;
                            float al = co.a - 0.015f;
                            if (al > 1)
                            {
                                al = 1;
                            }
                            te.color = new Color(co.r, co.g, co.b, al);
                        }

                        // The makestage step left phase empty and phase_next set to "makedeck".
                        // Dealing therefore starts only after the last label in te_exs has fully
                        // faded.
                        if (te_exs[te_exs.Length - 1].color.a <= 0 && phase == string.Empty)
                        {
                            phase = phase_next;
                            phase_next = string.Empty;
                            st_func = string.Empty;
                        }
                    }
                }
            }

            if (phase == "rollingdice")
            {
                f_rollingdice();
            }

            if (phase == "fadeoutdice")
            {
                f_fadeoutdice();
            }

            // This runs once: phase is emptied right away, and the label fade in the block above
            // moves on to "makedeck".
            if (phase == "makestage")
            {
                f_make_stage();
                phase_next = "makedeck";
                phase = string.Empty;
                bo_setting = true;
            }


            if (phase == "makedeck")
            {
                f_make_deck();
                in_show_card_n = 0;
                phase = "showdeck";
            }

            if (phase == "showdeck")
            {
                f_show_deck();
            }

            // Pairs are cleared in every hand in one frame. Only the call for the final seat
            // passes last = true, so only that call can start the first turn. f_match_deck also
            // empties phase, so this block does not run again.
            if (phase == "matchdeck")
            {
                bool bo_last = false;
                for (int i = 0; i < in_p; i++)
                {
                    if (i == in_p - 1)
                    {
                        bo_last = true;
                    }
                    f_match_deck(i, bo_last);
                }
            }


        }
    }

    /// <summary>
    /// Clicks count only during a "player" phase, which f_next sets and f_select_card or f_end
    /// clears, so one click can move at most one card.
    /// </summary>
    void f_pan_start(Vector2 v)
    {

        if (phase.Contains("player"))
        {
            GameObject go = f_raycast(v);

            if (go != null)
            {
                // A card owned by any other seat, including the drawer's own, is ignored.
                if (go.GetComponent<c_game_4_thief_card>().in_player == in_player_next)
                {
                    f_select_card(go);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first collider hit along the camera ray through the screen point, or null when
    /// nothing is hit.
    /// </summary>
    GameObject f_raycast(Vector3 v)
    {
        GameObject hit_obj = null;
        Vector3 touch_pos1 = new Vector3(v.x, v.y, 0f);
        Ray ry_mouse = Camera.main.ScreenPointToRay(touch_pos1);
        RaycastHit hit_pos;
        if (Physics.Raycast(ry_mouse, out hit_pos, Mathf.Infinity))
        {
            if (hit_pos.collider != null)
            {
                hit_obj = hit_pos.collider.gameObject;
            }
        }

        return hit_obj;
    }

    /// <summary>
    /// Emptying phase blocks further clicks until the next turn. The card travels to the slot just
    /// past the end of the drawer's hand, and when it arrives, f_bring_card is invoked with the
    /// card.
    /// </summary>
    void f_select_card(GameObject o)
    {
        f_sound("card");
        phase = string.Empty;
        g_arrow.transform.position = new Vector3(0, 0, 0);
        o.GetComponent<c_game_4_thief_card>().f_move(g_poss[in_player][g_decks[in_player].Count], "f_bring_card", new object[] { o });
    }

    /// <summary>
    /// Called when the moved card arrives. It transfers ownership in both the hand lists and the
    /// card's own in_player, and only then looks for pairs.
    /// </summary>
    public void f_bring_card(GameObject o)
    {

        g_decks[in_player_next].Remove(o);
        g_decks[in_player].Add(o);
        o.GetComponent<c_game_4_thief_card>().in_player = in_player;

        // Pairs are checked again in the drawing player's hand. The drawn card is the last of a
        // pair, and its fade callback is cleared when its move ends (f_end_move), so when a pair
        // is found this block queues the one f_next after 100 frames. If none is found,
        // f_match_deck already queued f_next.
        if (f_match_deck(in_player, true))
        {
            in_wait = 100;
            st_func = "f_next";
            vars = new object[] { true };
        }

    }

    /// <summary>
    /// Runs once per frame. Each frame picks a face from 0 to 19 (the upper bound of Range is
    /// exclusive) and shows it. The face showing when the counter reaches zero stays in in_dice.
    /// </summary>
    void f_rollingdice()
    {
        if (in_dice_n > 0)
        {
            in_dice_n--;
            in_dice = UnityEngine.Random.Range(0, 20);
            Texture t = Resources.Load("texture/4/thief_" + in_dice) as Texture;
            GameObject.Find("dice").GetComponent<MeshRenderer>().materials[0].mainTexture = t;
        }
        else
        {
            phase = "fadeoutdice";
        }
    }

    /// <summary>
    /// Lowers the dice alpha by 0.005 per frame, so a fully opaque dice takes about 200 frames to
    /// fade. Then the dice and the four labels are destroyed and table setup begins.
    /// </summary>
    void f_fadeoutdice()
    {
        Color c = GameObject.Find("dice").GetComponent<MeshRenderer>().materials[0].color;
        if (c.a <= 0)
        {
            phase = "makestage";
            Destroy(GameObject.Find("dice"));
            for (int i = 0; i < 4; i++)
            {
                Destroy(GameObject.Find("mt_thief" + i));
            }
        }
        else
        {
            GameObject.Find("dice").GetComponent<MeshRenderer>().materials[0].color = new Color(c.r, c.g, c.b, c.a - 0.005f);

            for (int i = 0; i < 4; i++)
            {
                // The labels take the dice material's RGB with the same lowered alpha, so they
                // fade in step with the dice.
                GameObject.Find("mt_thief" + i).GetComponent<TextMesh>().color = new Color(c.r, c.g, c.b, c.a - 0.005f);
            }
        }
    }
    /// <summary>
    /// Keeps only the labels that fit the player count, places one table per seat, then gathers the
    /// 20 card slots of each seat. Only the counts 2, 3 and 4 have a layout here.
    /// </summary>
    void f_make_stage()
    {

        GameObject g_table0 = Resources.Load("prefab/4/table0") as GameObject;
        GameObject g_table1 = Resources.Load("prefab/4/table1") as GameObject;
        switch (in_p)
        {
            case 2:
                for (int j = 0; j < 4; j++)
                {
                    Destroy(GameObject.Find("ex_4_" + j));
                }

                te_exs = new Text[2];
                te_exs[0] = GameObject.Find("ex_2_0").GetComponent<Text>();
                te_exs[1] = GameObject.Find("ex_2_1").GetComponent<Text>();
                
                f_rename_table(Instantiate(g_table0, new Vector3(-1000, 0, 0), g_table0.transform.rotation) as GameObject, "0");
                f_rename_table(Instantiate(g_table0, new Vector3(-1000, 0, 0), Quaternion.Euler(0, 0, 0)) as GameObject, "1");

                break;

            case 3:

                Destroy(GameObject.Find("ex_4_0"));
                Destroy(GameObject.Find("ex_4_1"));
                Destroy(GameObject.Find("ex_2_1"));

                GameObject.Find("ex_4_2").GetComponent<Text>().text = "2PLAYER";
                GameObject.Find("ex_4_3").GetComponent<Text>().text = "3PLAYER";

                te_exs = new Text[3];
                te_exs[0] = GameObject.Find("ex_2_0").GetComponent<Text>();
                te_exs[1] = GameObject.Find("ex_4_2").GetComponent<Text>();
                te_exs[2] = GameObject.Find("ex_4_3").GetComponent<Text>();

                f_rename_table(Instantiate(g_table0, new Vector3(-1000, 0, 0), g_table0.transform.rotation) as GameObject, "0");
                GameObject g_table_3p = Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation) as GameObject;
                Vector3 v = g_table_3p.transform.localScale;
                // Negating scale axes mirrors a table copy into another seat's position.
                // f_show_deck later looks at the sign of z to turn cards on mirrored tables.
                g_table_3p.transform.localScale = new Vector3(-v.x, v.y, -v.z);
                f_rename_table(g_table_3p, "1");
                g_table_3p = Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation) as GameObject;
                v = g_table_3p.transform.localScale;
                g_table_3p.transform.localScale = new Vector3(-v.x, v.y, v.z);
                f_rename_table(g_table_3p, "2");
                break;

            case 4:

                Destroy(GameObject.Find("ex_2_0"));
                Destroy(GameObject.Find("ex_2_1"));

                te_exs = new Text[4];
                te_exs[0] = GameObject.Find("ex_4_0").GetComponent<Text>();
                te_exs[1] = GameObject.Find("ex_4_1").GetComponent<Text>();
                te_exs[2] = GameObject.Find("ex_4_2").GetComponent<Text>();
                te_exs[3] = GameObject.Find("ex_4_3").GetComponent<Text>();

                f_rename_table(Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation) as GameObject, "0");
                GameObject g_table_4p = Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation) as GameObject;
                Vector3 v_4 = g_table_4p.transform.localScale;
                g_table_4p.transform.localScale = new Vector3(v_4.x, v_4.y, -v_4.z);
                f_rename_table(g_table_4p, "1");
                g_table_4p = Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation) as GameObject;
                v_4 = g_table_4p.transform.localScale;
                g_table_4p.transform.localScale = new Vector3(-v_4.x, v_4.y, -v_4.z);
                f_rename_table(g_table_4p, "2");
                g_table_4p = Instantiate(g_table1, new Vector3(-1000, 0, 0), g_table1.transform.rotation) as GameObject;
                v_4 = g_table_4p.transform.localScale;
                g_table_4p.transform.localScale = new Vector3(-v_4.x, v_4.y, v_4.z);
                f_rename_table(g_table_4p, "3");
                break;
        }

        // The labels are shown fully opaque here, and Update then fades them out before dealing
        // starts.
        foreach (Text t in te_exs)
        {
            t.color = new Color(1f, 1f, 1f, 1f);
        }

        // The slot names depend on f_rename_table having added the suffix "_player" and the seat
        // index to each child, so seat 1's first slot is "p0_player1".
        for (int j = 0; j < in_p; j++)
        {
            for (int i = 0; i < 20; i++)
            {
                g_poss[j].Add(GameObject.Find("p" + i + "_player" + j));

            }
        }

    }

    /// <summary>
    /// Names the table after the seat index, which f_table_light and f_table_out use to find it,
    /// greys its second material, and tags every child with the seat.
    /// </summary>
    void f_rename_table(GameObject g, string ss)
    {
        g.name = ss;
        g.GetComponent<MeshRenderer>().materials[1].color = Color.gray;
        for (int i = 0; i < g.transform.childCount; i++)
        {
            g.transform.GetChild(i).name = g.transform.GetChild(i).name + "_player" + ss;
        }

    }

    /// <summary>
    /// Builds 39 card numbers: 0–19 once, plus a second copy of each number except in_dice. It
    /// shuffles them and deals them in runs. Each card records its number, owner and deal index,
    /// and the unpaired card gets an extra edge object as a child.
    /// </summary>
    void f_make_deck()
    {
        List<int> ns = new List<int>();
        int i;
        for (i = 0; i < 20; i++)
        {
            ns.Add(i);
        }
        for (i = 0; i < 20; i++)
        {
            if (in_dice != i)
            {
                ns.Add(i);
            }
        }

        ns = f_randomsort(ns);
        // One random seat is dealt one card fewer so that the totals come to 39. With three
        // players, 39 splits evenly and nobody is short.
        int n_short = UnityEngine.Random.Range(0, in_p);
        if (in_p == 3)
        {
            n_short = -1;
        }
        // Mathf.Round rounds halves to even. For 2 players, 39/2 = 19.5 becomes 20, and one seat
        // drops to 19. For 4 players, 9.75 becomes 10, and one seat drops to 9. For 3 players,
        // each seat gets 13.
        int n = (int)Mathf.Round((float)ns.Count / in_p);
        List<int> ns_p = new List<int>();
        for (i = 0; i < in_p; i++)
        {
            ns_p.Add(n);
        }

        if (n_short > -1)
        {
            ns_p[n_short] = n - 1;
        }

        GameObject g_c = Resources.Load("prefab/4/card") as GameObject;
        int n_c = 0;
        int n_p = 0;
        for (int i4 = 0; i4 < ns.Count; i4++)
        {
            GameObject g = Instantiate(g_c, g_c.transform.position, g_c.transform.rotation) as GameObject;
            g.GetComponent<MeshRenderer>().materials[1].mainTexture = Resources.Load("texture/4/thief_" + (ns[i4])) as Texture;
            g.GetComponent<c_game_4_thief_card>().in_number = ns[i4];
            g.GetComponent<c_game_4_thief_card>().in_player = n_p;
            g.GetComponent<c_game_4_thief_card>().in_cd = i4;
            g.name = "card_" + ns[i4];
            if (ns[i4] == in_dice)
            {
                GameObject go = Resources.Load("prefab/4/card_j_edge") as GameObject;
                go = Instantiate(go, g.transform.position, go.transform.rotation) as GameObject;
                go.transform.parent = g.transform;
            }

            g_decks[n_p].Add(g);
            n_c++;
            // When the current seat has its quota, dealing moves on to the next seat. The quotas
            // add up to the card count, so n_p never goes past the last seat.
            if (n_c == ns_p[n_p])
            {
                n_p++;
                n_c = 0;
            }
        }
    }

    /// <summary>
    /// Each frame places card index in_show_card_n for every seat that has that many cards, copying
    /// the slot's position, scale and rotation. After 20 frames, the largest possible hand, pairs
    /// are matched.
    /// </summary>
    void f_show_deck()
    {

        for (int j = 0; j < in_p; j++)
        {
            if (in_show_card_n < g_decks[j].Count)
            {
                g_decks[j][in_show_card_n].transform.position = g_poss[j][in_show_card_n].transform.position;
                g_decks[j][in_show_card_n].transform.localScale = g_poss[j][in_show_card_n].transform.localScale;
                g_decks[j][in_show_card_n].transform.rotation = g_poss[j][in_show_card_n].transform.rotation;

                // A table with negative z scale is mirrored, so its cards are turned 180° about y
                // to face the right way.
                if (g_poss[j][in_show_card_n].transform.parent.localScale.z < 0)
                {
                    Vector3 v = g_decks[j][in_show_card_n].transform.eulerAngles;
                    g_decks[j][in_show_card_n].transform.eulerAngles = new Vector3(v.x, v.y + 180, v.z);
                }
            }
        }

        in_show_card_n++;
        if (in_show_card_n == 20)
        {
            phase = "matchdeck";
        }
    }


    /// <summary>
    /// Finds every card in hand n whose number appears in another card of that hand. Since each
    /// number has at most two copies, these are whole pairs. It takes them out of the hand, fades
    /// each one with a fade callback to f_next, and returns true if it found any and last is set.
    /// </summary>
    bool f_match_deck(int n, bool last)
    {
        phase = string.Empty;
        bool bo_return = false;

        List<GameObject> gs = new List<GameObject>();
        List<GameObject> gs2 = new List<GameObject>();
        for (int i = 0; i < g_decks[n].Count; i++)
        {
            for (int j = 0; j < g_decks[n].Count; j++)
            {
                if (g_decks[n][i].GetComponent<c_game_4_thief_card>().in_number == g_decks[n][j].GetComponent<c_game_4_thief_card>().in_number)
                {

                    // Skips comparing a card with itself. The IndexOf checks keep each card from
                    // being added twice, since each pair is found from both sides.
                    if (g_decks[n][i] != g_decks[n][j])
                    {
                        if (gs.IndexOf(g_decks[n][i]) == -1)
                        {
                            gs.Add(g_decks[n][i]);
                            gs2.Add(g_decks[n][i]);
                        }
                        if (gs.IndexOf(g_decks[n][j]) == -1)
                        {
                            gs.Add(g_decks[n][j]);
                            gs2.Add(g_decks[n][j]);
                        }
                    }
                }
            }
        }

        // Removal is tried in every hand, although the matched cards come only from hand n.
        for(int i = 0; i < in_p; i++)
        {
            foreach (GameObject g in gs2)
            {
                if (g_decks[i].IndexOf(g) > -1)
                {
                    g_decks[i].Remove(g);
                }
            }

        }

        for (int i = 0; i < gs.Count; i++)
        {
            bool bo = false;
            // Only the final faded card of a last call gets true. Its fade callback then runs the
            // one f_next(true) that advances play; the other cards pass false, which f_next
            // ignores.
            if (last && i == gs.Count - 1)
            {
                bo = true;
            }
            f_particle("p_rect", gs[i].transform.position, 1f);
            gs[i].GetComponent<c_game_4_thief_card>().f_phase("fadeout", "f_next", new object[] { bo });
        }


        if (last && gs.Count > 0)
        {
            bo_return = true;
            f_sound("match");
        }

        // With no pair to fade, no fade callback would advance the turn, so f_next(true) is queued
        // after in_wait_default (60) frames.
        if (last && gs.Count == 0)
        {
            in_wait = in_wait_default;
            st_func = "f_next";
            vars = new object[] { true };
        }

        return bo_return;
    }

    /// <summary>
    /// Greys each table whose seat has not won and lights the drawing player's table yellow.
    /// Winners' tables keep the black that f_table_out gave them.
    /// </summary>
    void f_table_light()
    {
        for (int i = 0; i < in_p; i++)
        {

            if (te_exs[i].text != "WIN!")
            {
                GameObject.Find(i.ToString()).GetComponent<MeshRenderer>().materials[1].color = Color.gray;
            }
        }
        GameObject.Find(in_player.ToString()).GetComponent<MeshRenderer>().materials[1].color = Color.yellow;

    }

    /// <summary>
    /// Marks each seat whose hand has become empty as a winner the first time this is seen: black
    /// table, "WIN!" label shown at full alpha, and a sound.
    /// </summary>
    void f_table_out()
    {
        for (int i = 0; i < in_p; i++)
        {
            if (g_decks[i].Count <= 0)
            {
                if (te_exs[i].text != "WIN!")
                {
                    GameObject.Find(i.ToString()).GetComponent<MeshRenderer>().materials[0].color = Color.black;
                    GameObject.Find(i.ToString()).GetComponent<MeshRenderer>().materials[1].color = Color.black;
                    te_exs[i].text = "WIN!";
                    te_exs[i].color = new Color(1f, 1f, 1f, 1f);
                    f_sound("s_wow_02");
                }
            }
        }
    }

    /// <summary>
    /// Only a call with true advances play. Any other call does nothing.
    /// </summary>
    public void f_next(bool last)
    {
        if (last)
        {

            f_table_out();
            int[] nns = f_player(in_player);
            in_player = nns[0];
            in_player_next = f_player_next(in_player);
            int n_win = nns[1];
            
            // n_win counts winners skipped while looking for the next player. Reaching in_p - 1
            // means everyone else has won.
            // f_player_next has already ended the game when the player itself has just won.
            if (n_win == in_p - 1)
            {
                f_end();
            }
            else if (phase != "end")
            {
                phase = "player" + in_player;
                f_table_light();
                // First every hand is shuffled and laid face down from slot 0 up, closing the gaps
                // left by removed cards. Then only the drawer's hand is turned face up.
                f_flip_deck(false, -1);
                f_flip_deck(true, in_player);
                f_arrow(in_player, in_player_next);
            }
        }
    }

    /// <summary>
    /// Searches from the seat after nn, wrapping around, for the first seat that has not won. It
    /// returns that seat and the number of winners passed. Example: with 4 players, nn = 2 and seat
    /// 3 won, it checks 3 (a winner, count 1), then 0, and returns [0, 1]. If every seat has won,
    /// it returns [0, in_p].
    /// </summary>
    int[] f_player(int nn)
    {
        int[] return_int = new int[2];
        nn++;
        if (nn >= in_p)
        {
            nn = nn - in_p;
        }

        int n_win = 0;
        int j;
        for (int i = 0; i < in_p; i++)
        {
            j = nn + i;
            if (j >= in_p)
            {
                j = j - in_p;
            }

            if (te_exs[j].text == "WIN!")
            {
                n_win++;
            }
            else
            {
                return_int[0] = j;
                return_int[1] = n_win;
                break;
            }
        }

        return return_int;
    }

    /// <summary>
    /// Steps forward from seat n past winners to find the seat the drawer takes from.
    /// </summary>
    int f_player_next(int n)
    {
        bool bo = true;
        while (bo)
        {
            bo = false;
            n++;
            if (n >= in_p)
            {
                n = n - in_p;
            }

            if (te_exs[n].text == "WIN!")
            {
                bo = true;
            }

            // Coming back around to the drawer means no other seat still has cards, so the game is
            // ended here; phase becomes "end" and f_next skips the new turn.
            if (te_exs[n] == te_exs[in_player])
            {
                f_end();
            }
        }

        return n;
    }





    /// <summary>
    /// Picks the arrow's position and rotation from a fixed table for each drawer and source pair,
    /// per player count. A pair missing from the table keeps the default, the table centre at x =
    /// -1000 with rotation (-90, 0, 0).
    /// </summary>
    void f_arrow(int p0,int p1)
    {
        Vector3 v = new Vector3(-1000, 0, 0);
        Vector3 v2 = new Vector3(-90, 0, 0);
        switch (in_p)
        {
            case 2:
                if (p0 == 0 && p1 == 1)
                {
                    v = new Vector3(-1000, 0, 0);
                    v2 = new Vector3(-90, 0, 0);
                }

                if (p0 == 1 && p1 == 0)
                {
                    v = new Vector3(-1000, 0, 0);
                    v2 = new Vector3(-90, -180, 0);
                }
                break;

            case 3:

                if (p0 == 0 && p1 == 1)
                {
                    v = new Vector3(-890, 0, 0);
                    v2 = new Vector3(-90, 0, 0);
                }
                if (p0 == 0 && p1 == 2)
                {
                    v = new Vector3(-1110, 0, 0);
                    v2 = new Vector3(-90, 0, 0);
                }
                if (p0 == 1 && p1 == 0)
                {
                    v = new Vector3(-890, 0, 0);
                    v2 = new Vector3(-90, 180, 0);
                }
                if (p0 == 1 && p1 == 2)
                {
                    v = new Vector3(-1000, 0, 150);
                    v2 = new Vector3(-90, -90, 0);
                }
                if (p0 == 2 && p1 == 0)
                {
                    v = new Vector3(-1110, 0, 0);
                    v2 = new Vector3(-90, 180, 0);
                }

                if (p0 == 2 && p1 == 1)
                {
                    v = new Vector3(-1000, 0, 150);
                    v2 = new Vector3(-90, 90, 0);
                }

                break;


            case 4:

                if (p0 == 0 && p1 == 1)
                {
                    v = new Vector3(-1000, 0, -150);
                    v2 = new Vector3(-90, 90, 0);
                }

                if (p0 == 0 && p1 == 2)
                {
                    v = new Vector3(-1000, 0, 0);
                    v2 = new Vector3(-90, 45, 0);
                }

                if (p0 == 0 && p1 == 3)
                {
                    v = new Vector3(-1110, 0, 0);
                    v2 = new Vector3(-90, 0, 0);
                }

                if (p0 == 1 && p1 == 0)
                {
                    v = new Vector3(-1000, 0, -150);
                    v2 = new Vector3(-90, -90, 0);
                }

                if (p0 == 1 && p1 == 2)
                {
                    v = new Vector3(-890, 0, 0);
                    v2 = new Vector3(-90, 0, 0);
                }

                if (p0 == 1 && p1 == 3)
                {
                    v = new Vector3(-1000, 0, 0);
                    v2 = new Vector3(-90, -45, 0);
                }

                if (p0 == 2 && p1 == 0)
                {
                    v = new Vector3(-1000, 0, 0);
                    v2 = new Vector3(-90, -135, 0);
                }

                if (p0 == 2 && p1 == 1)
                {
                    v = new Vector3(-890, 0, 0);
                    v2 = new Vector3(-90, 180, 0);
                }

                if (p0 == 2 && p1 == 3)
                {
                    v = new Vector3(-1000, 0, 150);
                    v2 = new Vector3(-90, -90, 0);
                }

                if (p0 == 3 && p1 == 0)
                {
                    v = new Vector3(-1110, 0, 0);
                    v2 = new Vector3(-90, 180, 0);
                }

                if (p0 == 3 && p1 == 1)
                {
                    v = new Vector3(-1000, 0, 0);
                    v2 = new Vector3(-90, 135, 0);
                }

                if (p0 == 3 && p1 == 2)
                {
                    v = new Vector3(-1000, 0, 150);
                    v2 = new Vector3(-90, 90, 0);
                }

                break;

        }

        g_arrow.transform.position = v;
        g_arrow.transform.eulerAngles = v2;
    }

    /// <summary>
    /// Moves the arrow to the origin and plays the end effects. Every seat without "WIN!" is
    /// labelled "LOOSE" at full alpha.
    /// </summary>
    void f_end()
    {
        g_arrow.transform.position = new Vector3(0, 0, 0);
        f_particle("p_skel", new Vector3(-1000, 0, 0), 1f);
        f_sound("s_music_unmyung");
        for(int i = 0;i< in_p;i++)
        {
            if(te_exs[i].text != "WIN!")
            {
                te_exs[i].text = "LOOSE";
                te_exs[i].color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // "end" holds no "player", so clicks stop, and f_next does not start another turn after
        // this.
        phase = "end";
    }


    /// <summary>
    /// Turns cards face down (x = 90) or face up (x = 270) and repacks them into slots 0..Count-1.
    /// Passing idx = -1 shuffles and turns every hand; otherwise only hand idx is turned. Hands of
    /// winners are skipped.
    /// </summary>
    void f_flip_deck(bool show,int idx)
    {
        float z = 90;
        if (show)
        {
            z = 270;
        }

        bool bo = false;
        if (idx > -1)
        {

        }
        else
        {
            bo = true;
            for (int j = 0; j < in_p; j++)
            {
                // Shuffling every hand before laying it out changes which card sits in which slot,
                // so a clicked slot maps to a card in shuffled order.
                g_decks[j] = f_randomsort(g_decks[j]);
            }
        }
        

        for (int i = 0; i < in_p; i++)
        {
            int k = 0;
            if(bo || i == idx)
            {
                if (te_exs[i].text != "WIN!")
                {
                    for (int j = 0; j < g_decks[i].Count; j++)
                    {
                        Vector3 v = g_decks[i][j].transform.eulerAngles;
                        g_decks[i][j].transform.eulerAngles = new Vector3(z, v.y, v.z);
                        // k counts placed cards, so hand index j always goes to slot j, and the
                        // slots stay packed after cards are removed.
                        g_decks[i][j].transform.position = g_poss[i][k].transform.position;
                        k++;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Returns 1, 2 or 3 for the first of those digits found in the string, checked in that order,
    /// and 0 otherwise. For example, "player2" gives 2 and "12" gives 1.
    /// </summary>
    int f_ip(string ss)
    {
        if (ss.Contains("1"))
        {
            return 1;
        }

        if (ss.Contains("2"))
        {
            return 2;
        }

        if (ss.Contains("3"))
        {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// Returns a random ordering of 0..n-1. Each position draws again until it gets a value not yet
    /// used; the -1 fill keeps empty positions from matching any drawn value.
    /// </summary>
    int[] f_random_no_overlap(int n)
    {
        int[] ns = new int[n];
        bool bo = true;
        for (int i = 0; i < n; i++)
        {
            ns[i] = -1;
        }

        int k;
        for (int i = 0; i < n; i++)
        {
            k = UnityEngine.Random.Range(0, n);
            while (bo)
            {
                k = UnityEngine.Random.Range(0, n);
                bo = false;
                foreach (int j in ns)
                {
                    if (k == j)
                    {
                        bo = true;
                        break;
                    }
                }
            }
            ns[i] = k;
            bo = true;
        }

        return ns;
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place. The integer Range excludes its maximum, so j lies in [i,
    /// Count-1]. The same list is returned, so the caller's list is reordered.
    /// </summary>
    List<string> f_randomsort(List<string> l)
    {
        int i, j;
        string b;
        for (i = 0; i < l.Count; i++)
        {
            b = l[i];
            j = UnityEngine.Random.Range(i, l.Count);
            l[i] = l[j];
            l[j] = b;
        }

        return l;
    }

    List<int> f_randomsort(List<int> l)
    {
        int i, j;
        int b;
        for (i = 0; i < l.Count; i++)
        {
            b = l[i];
            j = UnityEngine.Random.Range(i, l.Count);
            l[i] = l[j];
            l[j] = b;
        }

        return l;
    }

    List<GameObject> f_randomsort(List<GameObject> l)
    {
        int i, j;
        GameObject b;
        for (i = 0; i < l.Count; i++)
        {
            b = l[i];
            j = UnityEngine.Random.Range(i, l.Count);
            l[i] = l[j];
            l[j] = b;
        }

        return l;
    }

    /// <summary>
    /// Creates a copy of the named particle prefab at pos, with the prefab's rotation and its scale
    /// multiplied by scl.
    /// </summary>
    void f_particle(string nm, Vector3 pos, float scl)
    {
        GameObject go = Resources.Load("particle/" + nm) as GameObject;
        GameObject go2 = Instantiate(go, pos, go.transform.rotation) as GameObject;
        go2.transform.localScale = go2.transform.localScale * scl;
    }

    /// <summary>
    /// Looks up the method by name through reflection. Without binding flags, GetMethod finds only
    /// public methods, so queued names such as f_next must be public. The argument array must match
    /// its parameters.
    /// </summary>
    public void f_func(string ss, object[] vs)
    {
        MethodInfo m = this.GetType().GetMethod(ss);
        if (m != null)
        {
            m.Invoke(this, vs);
        }
        else
        {
            print("mothod is null");
        }
    }

    /// <summary>
    /// Plays the named clip on sources "as0", "as1" and "as2" in turn. Since changing the clip on a
    /// playing source cuts it off, cycling lets up to three sounds overlap.
    /// </summary>
    private void f_sound(string nm)
    {
        AudioSource audio = GameObject.Find("as" + in_wave).GetComponent<AudioSource>();
        audio.clip = Resources.Load("wav/" + nm) as AudioClip;
        audio.Play();
        in_wave++;
        if (in_wave > 2)
        {
            in_wave = 0;
        }
    }
}
