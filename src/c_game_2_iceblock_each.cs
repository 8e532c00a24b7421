/*
 * Models one ice block on a hexagonal grid and turns its surroundings into a stability value,
 * fl_drop_point. f_check_around finds neighbours among the children of "ice" by x and y
 * coordinates, combines them with preset side flags, and scores the count and layout, scaled by
 * the block's height. The game controller calls f_check_around when a block is selected, and f_pos
 * or f_remove when it is struck. f_pos sinks a block and frees it past local y -0.6, f_remove
 * detaches it as a physics body, and Update destroys blocks that fall below local y -5. f_drop_cal
 * rolls against the stability value to either sink or free the block.
 */
using UnityEngine;

public class c_game_2_iceblock_each : MonoBehaviour {

    /// <summary>
    /// Which of the six sides count as supported; rebuilt on each f_check_around.
    /// </summary>
    bool[] ba;
    /// <summary>
    /// Copied from a0 to a5 at Start: sides treated as supported even with no neighbouring block.
    /// </summary>
    bool[] ba_ini;
    public GameObject[] g_sides;
    public bool a0;
    public bool a1;
    public bool a2;
    public bool a3;
    public bool a4;
    public bool a5;
    /// <summary>
    /// Grid coordinates: blocks in the same column differ by 2 in y, and blocks in adjacent columns
    /// are offset by 1.
    /// </summary>
    public int x = -1;
    public int y = -1;
    /// <summary>
    /// Chance of staying in place in f_drop_cal, from 0 up to 0.98 times the height factor.
    /// </summary>
    public float fl_drop_point = 0.98f;
    public bool b_touchable = true;

    // Use this for initialization
    void Start () {
        ba = new bool[6];
        ba_ini = new bool[6];
        // Replaced at Start, so any array assigned in the inspector is discarded.
        g_sides = new GameObject[6];
        ba_ini[0] = a0;
        ba_ini[1] = a1;
        ba_ini[2] = a2;
        ba_ini[3] = a3;
        ba_ini[4] = a4;
        ba_ini[5] = a5;
        f_check_around();
    }
	
	// Update is called once per frame
	void Update () {
		if(gameObject.transform.localPosition.y < -5)  {
            Destroy(gameObject);
        }
	}
    public void f_check_around() {
        // Starts from the preset flags, then adds real neighbours; g_sides entries from earlier
        // calls are not cleared.
        for (int i = 0; i < ba.Length; i++) {
            ba[i] = ba_ini[i];
        }

        for (int i = 0; i < GameObject.Find("ice").transform.childCount; i++) {
            var go = GameObject.Find("ice").transform.GetChild(i).gameObject;
            c_game_2_iceblock_each s = go.GetComponent<c_game_2_iceblock_each>();
            // Sides run around the hexagon: 0 is y+2, 3 is y-2, 1 and 2 are in column x+1, and 4
            // and 5 are in column x-1, so side i faces side i+3.
            if (s.x == x && s.y == y + 2)  {
                ba[0] = true;
                g_sides[0] = go;
            }
            if (s.x == x + 1 && s.y == y + 1)  {
                ba[1] = true;
                g_sides[1] = go;
            }
            if (s.x == x + 1 && s.y == y - 1)  {
                ba[2] = true;
                g_sides[2] = go;
            }
            if (s.x == x && s.y == y - 2)  {
                ba[3] = true;
                g_sides[3] = go;
            }
            if (s.x == x - 1 && s.y == y - 1)  {
                ba[4] = true;
                g_sides[4] = go;
            }
            if (s.x == x - 1 && s.y == y + 1)  {
                ba[5] = true;
                g_sides[5] = go;
            }
        }

        int in_count = 0;

        foreach (bool b in ba)
        {
            if (b)  {
                in_count++;
            }
        }  

        fl_drop_point = 0;

        // More supports mean more stability, and 6 gives 0.98. With 4, a lone support drops it to
        // 0.55. With 3, a lone support raises it to 0.65, and alternating sides (0,2,4 or 1,3,5)
        // give 0.8. Two supports score 0.4 only when opposite; one or none stays 0.
        switch (in_count)  {
            case 6:
                fl_drop_point = 0.98f;
                break;
            case 5:
                fl_drop_point = 0.9f;
                break;
            case 4:
                fl_drop_point = 0.6f;
                if(f_check_ice_side())  {
                    fl_drop_point = 0.55f;
                }
                break;
            case 3:
                fl_drop_point = 0.3f;
                if (f_check_ice_side())  {
                    fl_drop_point = 0.65f;
                }
                if(ba[0] && ba[2] && ba[4] || ba[1] && ba[3] && ba[5])  {
                    fl_drop_point = 0.8f;
                }
                break;
            case 2:
                fl_drop_point = 0;
                if (f_check_ice_side2())  {
                    fl_drop_point = 0.4f;
                }
                break;
            default:
                break;
        }
        // Scaled by height: local y 0 gives a factor of 1, -0.3 gives 0.5, and -0.6 or lower gives
        // 0.
        fl_drop_point *= f_check_ice_pos();
    }
    float f_check_ice_pos()  {
        float fl_point = 0.6f + gameObject.transform.localPosition.y;
        if (fl_point < 0)  {
            fl_point = 0;
        }else{
            fl_point = fl_point / 0.6f;
        }
        return fl_point;
    }
    /// <summary>
    /// True when some supported side has both adjacent sides unsupported.
    /// </summary>
    bool f_check_ice_side()  {     //check right next
        for(int i = 0 ; i < 6 ; i++)  {
            if (ba[i])  {
                int in_plus = i + 1;
                if (in_plus > 5)  {
                    in_plus = 0;
                }
                int in_min = i - 1;
                if (in_min < 0)  {
                    in_min = 5;
                }
                if(!ba[in_plus] && !ba[in_min])  {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// True when some supported side has nothing supported within two steps either way.
    /// </summary>
    bool f_check_ice_side2()  {     //check right next
        for(int i = 0 ; i < 6 ; i++)  {
            if (ba[i])  {
                int in_plus = i + 1;
                if (in_plus > 5)  {
                    in_plus = 0;
                }
                int in_plus2 = i + 2;
                if (in_plus2 > 5)  {
                    in_plus2 = in_plus2 - 6;
                }
                int in_min = i - 1;
                if (in_min < 0)  {
                    in_min = 5;
                }
                int in_min2 = i - 2;
                if (in_min2 < 0)  {
                    in_min2 = in_min2 + 6;
                }
                if(!ba[in_plus] && !ba[in_min] && !ba[in_plus2] && !ba[in_min2])  {
                    return true;
                }
            }
        }
        return false;
    }
    public void f_remove(){
        gameObject.GetComponent<Rigidbody>().isKinematic = false;
        gameObject.transform.parent = null;
    }
    public void f_drop_cal(float temp){

        f_check_around();
        // The roll is 0 to 0.99 in steps of 0.01.
        float fl_roll = Random.Range(0, 100) / 100f;
        // A drop point of 0 (one or no supports) always frees the block, even on a roll of 0.
        if (fl_roll > fl_drop_point || fl_drop_point == 0)  {
            f_remove();
        } else {
            // A kept block sinks in proportion to the roll: with a drop point of 0.8 and a roll of
            // 0.4, it sinks 0.3.
            float fl_point = 0.6f * (fl_roll / fl_drop_point);
            f_pos(fl_point);
        }
        // Run again so fl_drop_point reflects the new height.
        f_check_around();
    }
    public void f_pos(float num) {
        Vector3 v = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(v.x, v.y - num, v.z);
        // Repeated sinks from f_shoot can carry a block past this limit, which frees it.
        if (gameObject.transform.localPosition.y < -0.6)  {
            f_remove();
        }
    }
}
