/*
 * Runs the title screen: it seeds default save values on first launch, then checks a server
 * version number and either shows an update popup or fetches a sale value. Tapping the screen
 * opens the daily scene if it was not visited today. Otherwise the tap shows the loading object
 * and lets Update count frames before loading the lobby. A state of 1, set by the version check,
 * blocks that tap.
 */
using UnityEngine;
using MiniJSON;
using System.Net;
using System.Text;
using System;

public class title : MonoBehaviour
{
    public long old_time = 0;
    public int state = 0;
    public int loading_type = 0;
    public GameObject loading;
    void Awake()
    {
        // Defaults are written only for missing keys, so existing progress is never overwritten.
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetFloat("Coins", 5000);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetFloat("Experience", 0);
            PlayerPrefs.SetFloat("LastLevelExperience", 0);
            PlayerPrefs.SetFloat("ExperienceToLevel", 1000);
        }
        if (!PlayerPrefs.HasKey("DallyTime"))
        {
            PlayerPrefs.SetInt("DallyTime", 0);
        }
        if (!PlayerPrefs.HasKey("BonusTime1"))
        {
            PlayerPrefs.SetString("BonusTime1", DateTime.Now.AddMinutes(60).Ticks.ToString());
        }
        if (!PlayerPrefs.HasKey("FunCheck"))
        {
            PlayerPrefs.SetInt("FunCheck", 0);
        }
        if (!PlayerPrefs.HasKey("TripleChance"))
        {
            PlayerPrefs.SetInt("TripleChance", 0);
        }
        if (!PlayerPrefs.HasKey("BigSale"))
        {
            PlayerPrefs.SetString("BigSale", "0");
        }
    }

    void Start()
    {
        Screen.SetResolution(Screen.width, Screen.height, true);
        GameObject obj = GameObject.Find("popup");
        obj.SetActive(false);

        // VersionCheck returns 1 only when the server number exceeds 104. A result of 0 (up to
        // date) or 2 (any download or parse error) both carry on and fetch the sale value.
        if (VersionCheck(104) == 1)
        {
            obj.SetActive(true);
            state = 1;
        }
        else
        {
            MoreGameProcessor.bigsale = GetBigSale();
            PlayerPrefs.SetString("BigSale", MoreGameProcessor.bigsale);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // loading_type, set to 1 on tap, reaches 11 after ten more frames, and the next Update
        // loads Lobby.
        if (loading_type > 10)
        {
            Application.LoadLevel("Lobby");
        }
        if(loading_type > 0)
        {
            ++loading_type;
        }
    }

    int VersionCheck(int client_version)
    {
        try
        {
            var wc = new WebClient();
            byte[] receivedData = wc.DownloadData("http://zaldevex.example/update.txt");
            string content = Encoding.UTF8.GetString(receivedData);
            int server_version = int.Parse(content);
            if (client_version < server_version)
            {
                return 1;
            }
        }
        catch (Exception err)
        {
            Debug.Log(err.ToString());
            return 2;
        }
        return 0;
    }

    string GetBigSale()
    {
        try
        {
            var wc = new WebClient();
            byte[] receivedData = wc.DownloadData("http://zaldevex.example/bigsale.txt");
            return Encoding.UTF8.GetString(receivedData);
        }
        catch (Exception err)
        {
            Debug.Log(err.ToString());
            return "0";
        }
    }


    void OnMouseUp()
    {
        if(state == 0)
        {
            // DallyTime holds a day of the month, so the daily scene opens on the first tap of any
            // other day.
            if (PlayerPrefs.GetInt("DallyTime") != System.DateTime.Now.Day)
                Application.LoadLevel("Dally");
            else
            {
                loading_type = 1;
                loading.SetActive(true);
            }
        }
    }

    void OnGUI()
    {

    }
}
