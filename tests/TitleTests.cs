using System;
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;

public class TitleTests
{
    // The update-server stand-in, serving this folder's values; the game reaches it as its proxy.
    static readonly string served = Directory.CreateTempSubdirectory().FullName;
    readonly GameObject popup, loading;
    readonly title screen;

    static TitleTests()
    {
        var server = UpdateServer.Serve(served, 0);
        WebRequest.DefaultWebProxy = new WebProxy("http://" + server.LocalEndpoint);
    }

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

    void Start(string version, string sale)
    {
        File.WriteAllText(Path.Combine(served, "update.txt"), version);
        File.Delete(Path.Combine(served, "bigsale.txt"));
        if (sale != null)
            File.WriteAllText(Path.Combine(served, "bigsale.txt"), sale);
        // A sale flag of an earlier start, which the check keeps or replaces.
        MoreGameProcessor.bigsale = "7";
        PlayerPrefs.SetString("BigSale", "7");
        screen.gameObject.SendMessage("Start");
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

    [Fact]
    public void NewerVersionShowsPopupKeepsSaleFlagAndBlocksTap()
    {
        Start("105", "1");
        Assert.True(popup.activeSelf);
        Assert.Equal("7", MoreGameProcessor.bigsale);
        Assert.Equal("7", PlayerPrefs.GetString("BigSale"));

        screen.gameObject.SendMessage("OnMouseUp");
        Scene.Frames(screen.gameObject, () => false);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void SameVersionHidesPopupAndStoresSaleFlag()
    {
        Start("104", "1");
        Assert.False(popup.activeSelf);
        Assert.Equal("1", MoreGameProcessor.bigsale);
        Assert.Equal("1", PlayerPrefs.GetString("BigSale"));
    }

    [Fact]
    public void NonIntegerVersionAndMissingSaleFileFallBack()
    {
        Start("1.05", null);
        Assert.False(popup.activeSelf);
        Assert.Equal(0, screen.state);
        Assert.Equal("0", MoreGameProcessor.bigsale);
        Assert.Equal("0", PlayerPrefs.GetString("BigSale"));
    }

    [Fact]
    public void TapLoadsDallyOnceADayThenLobbyAfterLoading()
    {
        Start("104", "0");
        screen.gameObject.SendMessage("OnMouseUp");
        Assert.Equal("Dally", Application.loadedLevelName);

        // Back on the title after the daily scene has run today.
        PlayerPrefs.SetInt("DallyTime", DateTime.Now.Day);
        Application.LoadLevel("Title");
        screen.gameObject.SendMessage("OnMouseUp");
        Assert.True(loading.activeSelf);
        Time.deltaTime = 0.02f;
        for (int frame = 0; frame < 10; frame++)
            screen.gameObject.SendMessage("Update");
        Assert.Equal("Title", Application.loadedLevelName);
        screen.gameObject.SendMessage("Update");
        Assert.Equal("Lobby", Application.loadedLevelName);
    }
}
