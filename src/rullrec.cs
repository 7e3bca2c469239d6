/*
 * Spins the lobby bonus wheel and shows the prize it lands on. A spin starts by itself once per
 * calendar month, with the month kept under TripleChance, or whenever the static inapp_success
 * flag is set, which also triples the prize. While the wheel is idle, tapping it opens
 * double_manager instead. Each frame TransformRot2 advances a running spin, and LateUpdate clears
 * the flag so one purchase triggers one spin.
 */
using UnityEngine;
using System;
using Kakera;

public class rullrec : MonoBehaviour {

    public GameObject reward_manager;
    public GameObject double_manager;
    private float tm = 0;
    private int cnt = 0;
    private bool start = false;
    public int rand_count;
    public TextMesh special_bonus;
    public static bool inapp_success = false;
    public static string temp_value = "0";

    private bool isTriple = false;
    private int[] reward_coin = new int[13]  {3000, 1000, 2000, 1500, 4000, 250, 500, 1750, 1000000, 750, 1250, 2500, 3000};
    public int[] rotate_z = new int[12] { 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360};
    void Start () {
        if (PlayerPrefs.GetInt("TripleChance") != System.DateTime.Now.Month)
        {
            PlayerPrefs.SetInt("TripleChance", System.DateTime.Now.Month);
            start = true;
            rand_count = UnityEngine.Random.Range(2, 4);
            // cnt picks both the resting angle rotate_z[cnt] and the prize reward_coin[cnt + 1];
            // Range(0, 11) yields 0 to 10, so cnt + 1 stays inside the 13-entry table.
            cnt = UnityEngine.Random.Range(0, 11);
        }
	}
	
	// Update is called once per frame
	void Update () {
        TransformRot2();

        if(inapp_success == true)
        {
            start = true;
            rand_count = UnityEngine.Random.Range(3, 6);
            cnt = UnityEngine.Random.Range(0, 11);
            isTriple = true;
            if (cnt == 7)
                cnt = 0;
        }
	}

    // Cleared after every Update, so the lobby's replay button sees the purchase too.
    void LateUpdate () {
        inapp_success = false;
    }

    void OnMouseUp()
    {
        if (start == false)
        {
            double_manager.SetActive(true);
        }
    }


    void TransformRot2() {
        if (start == true)
        {
            tm += Time.deltaTime;
            // Compares whole elapsed seconds with rand_count: with rand_count 2 the wheel turns 30
            // degrees per frame until 3 s, then snaps to its stop angle, and it finishes once tm
            // reaches 4 s.
            if ((int)tm <= rand_count)
            {
                transform.rotation *= Quaternion.Euler(new Vector3(0, 0, 30));
            }
            if ((int)tm > rand_count)
            {
                transform.rotation = new Quaternion();
                transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotate_z[cnt]));
                if ((int)tm > rand_count + 1)
                {
                    start = false;
                    if (isTriple)
                    {
                        // Example: cnt 0 reads reward_coin[1] = 1000, which shows as 3000 after a
                        // purchase.
                        int reward = reward_coin[cnt + 1] * 3;
                        special_bonus.text = reward.ToString();
                        isTriple = false;
                    }
                    else
                        special_bonus.text = reward_coin[cnt + 1].ToString();
                    tm = 0;
                    cnt = 0;
                    reward_manager.SetActive(true);
                }
            }
        }
    }
}
