/*
 * Runs the lobby's bet popup and its buttons, with each instance acting by its GameObject name so
 * one script serves the arrows, confirm, cancel and replay objects. The bet in reward_value starts
 * at the saved Coins capped at 1000, and the arrows adjust it. Confirming subtracts the bet from
 * Coins and copies it into gemble_total_value. The replay button starts a store purchase, then
 * polls the static rullrec.inapp_success flag each frame to close the popup once it turns true.
 */
using UnityEngine;
using MiniJSON;

public class lobby_betting : MonoBehaviour {

    public TextMesh reward_value;
    public TextMesh gemble_total_value;
    public GameObject gemble_popup;
    public GameObject active_manager;

    float coins;

    // Use this for initialization
    void Start () {
        // The starting bet is the smaller of Coins and 1000: 640 saved coins shows 640, while
        // 25000 shows 1000.
        coins = PlayerPrefs.GetFloat("Coins");

        if(coins < 1000)
            reward_value.text = coins.ToString();
        else
            reward_value.text = "1000";
    }
    
    // Update is called once per frame
    void Update () {
        // Only the replay_ok instance reacts to a finished purchase; LateUpdate clears the flag
        // after the wheel's Update too, so the popup closes once.
        if(this.name == "replay_ok" && rullrec.inapp_success == true)
        {
            Debug.Log("inapp event2");
            gemble_popup.SetActive(false);
            gemble_total_value.text = rullrec.temp_value;
        }
    }

    void LateUpdate () {
        if(this.name == "replay_ok")
            rullrec.inapp_success = false;
    }

    void OnMouseUp()
    {
        switch (this.name)
        {
            case "left_button":
                coins = PlayerPrefs.GetFloat("Coins");
                if (coins < 1000)
                    reward_value.text = coins.ToString();
                else
                    reward_value.text = "1000";

                break;
            case "right_button":
                coins = PlayerPrefs.GetFloat("Coins");
                // Doubles the bet while Coins can cover it, otherwise drops to all coins: with
                // 3000 coins a bet of 1000 becomes 2000, and the next press gives 3000 because
                // 4000 is too much.
                if (coins >= int.Parse(reward_value.text) * 2)
                    reward_value.text = (int.Parse(reward_value.text) * 2).ToString();
                else
                    reward_value.text = coins.ToString();
                break;
            case "cancel":
                gemble_popup.SetActive(false);
                active_manager.SetActive(true);
                break;
            case "replay_cancel":
                gemble_popup.SetActive(false);
                active_manager.SetActive(true);
                // GameObject.Find returns only active objects, so the null check covers a gemble
                // manager that is already hidden.
                GameObject obj = GameObject.Find("gemblemanager");
                if(obj != null)
                    obj.SetActive(false);
                break;
            case "replay_ok":
                AndroidManager.Instance.Buy("newyork_replay");
                break;
                
            case "gemble_ok":
                // A bet of zero is ignored and leaves the popup open.
                if (reward_value.text != "0")
                {
                    coins = PlayerPrefs.GetFloat("Coins");
                    PlayerPrefs.SetFloat("Coins", coins - int.Parse(reward_value.text));
                    gemble_total_value.text = reward_value.text;
                    gemble_popup.SetActive(false);
                    active_manager.SetActive(true);
                }
                break;
            case "GiftBonus":
                if (active_manager.activeSelf == true)
                {
                    active_manager.SetActive(false);
                    gemble_popup.SetActive(true);
                }
                break;
        }
    }
}
