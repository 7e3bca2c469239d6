using System;
using UnityEngine;
using Xunit;

public class TitleTests
{
    readonly GameObject popup, loading;
    readonly title screen;

    public TitleTests()
    {
        PlayerPrefs.DeleteAll();
        Application.LoadLevel("Title");
        popup = new GameObject("popup");
        loading = new GameObject("loading");
        loading.SetActive(false);
        screen = new GameObject("title").AddComponent<title>();
        screen.loading = loading;
        screen.gameObject.SendMessage("Awake");
    }

    [Fact]
    public void AwakeSeedsNewPlayerAndKeepsReturningOne()
    {
        Assert.Equal(5000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(1000f, PlayerPrefs.GetFloat("ExperienceToLevel"));
        foreach (string key in new[] { "Experience", "LastLevelExperience", "DallyTime", "FunCheck", "TripleChance" })
            Assert.True(PlayerPrefs.HasKey(key), key);
        Assert.Equal("0", PlayerPrefs.GetString("BigSale"));
        long bonusTime = long.Parse(PlayerPrefs.GetString("BonusTime1"));
        Assert.InRange(new DateTime(bonusTime) - DateTime.Now, TimeSpan.FromMinutes(59), TimeSpan.FromMinutes(60));

        PlayerPrefs.SetFloat("Coins", 1234);
        screen.gameObject.SendMessage("Awake");
        Assert.Equal(1234f, PlayerPrefs.GetFloat("Coins"));
    }
}
