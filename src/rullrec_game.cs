/*
 * Plays the in-game wheel spin, using the text of start_text as its state. Another object writes
 * "1" to request a spin, and this script rolls the result and moves to "2". It then spins each
 * frame, pays out, writes "0" and sets temp_state to "1". The payout, line_text times the landed
 * prize, is added straight to the saved Coins.
 */
using UnityEngine;
using Kakera;

public class rullrec_game : MonoBehaviour
{

    private float tm = 0;
    private int cnt = 0;
    private bool start = false;
    public int rand_count;
    public TextMesh special_bonus;
    public TextMesh start_text;
    public TextMesh line_text;
    public TextMesh temp_state;
    public AudioClip Effect;
    public AudioClip Reward;
    public AudioSource Audio;
    public int spin_count;
    private int[] reward_coin = new int[13] { 3000, 1000, 2000, 1500, 4000, 250, 500, 1750, 1000000, 750, 1250, 2500, 3000 };
    public int[] rotate_z = new int[12] { 30, 60, 90, 120, 150, 180, 210, 240, 270, 300, 330, 360 };
    void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	    switch(start_text.text)
        {
            case "1":
                rand_count = UnityEngine.Random.Range(2, 4);
                cnt = UnityEngine.Random.Range(0, 11);
                // For the first ten spins of this instance, index 7 is remapped to 0, so
                // reward_coin[8] cannot be paid during them.
                if (spin_count < 10 && cnt == 7)
                    cnt = 0;
                start_text.text = "2";
                Audio.PlayOneShot(Effect);
                ++spin_count;
                break;
            case "2":
                TransformRot2();
                break;
        }
	}

    void OnMouseUp()
    {
        
    }

    void TransformRot2() {
        tm += Time.deltaTime;
        // Unlike the lobby wheel, this spin pays out in the first frame after rand_count whole
        // seconds, with no extra second of rest.
        if ((int)tm <= rand_count)
        {
            transform.rotation *= Quaternion.Euler(new Vector3(0, 0, 30));
        }
        if ((int)tm > rand_count)
        {
            transform.rotation = new Quaternion();
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotate_z[cnt]));
            // Example: line_text 5 and cnt 0 pay 5 × reward_coin[1] = 5000 coins.
            special_bonus.text = (int.Parse(line_text.text) * reward_coin[cnt + 1]).ToString();
            float coin = PlayerPrefs.GetFloat("Coins");
            PlayerPrefs.SetFloat("Coins", coin + int.Parse(special_bonus.text));
            tm = 0;
            cnt = 0;
            start_text.text = "0";
            temp_state.text = "1";
            Audio.Stop();
            Audio.PlayOneShot(Reward);

        }
    }
}
