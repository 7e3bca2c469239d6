/*
 * Tests the title screen: what Awake saves for a new player, how the update.txt version and
 * bigsale.txt flag fetched over HTTP decide the popup and the sale flag, and where a tap leads.
 * The static constructor starts UpdateServer over a temporary folder and makes it the default web
 * proxy, so the title's requests are answered from that folder. Start writes the folder's files,
 * then builds a title over cleared saved values with an earlier sale flag of 7, so a kept flag can
 * be told apart from a replaced one.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;

// The scripts share static state (saved values, the scene, rullrec's statics): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleTests
{
    // The update-server stand-in serves this folder; the title reaches it as its proxy.
    static readonly string served = Directory.CreateTempSubdirectory().FullName;
    /// <summary>
    /// Set by each Program.Title call through its out parameter.
    /// </summary>
    GameObject popup;

    static TitleTests()
    {
        // Port 0 lets the system choose a free port; LocalEndpoint gives the one chosen.
        WebRequest.DefaultWebProxy = new WebProxy("http://" + UpdateServer.Serve(served, 0).LocalEndpoint);
    }

    // A new player, with a sale flag of an earlier start that the check keeps or replaces.
    title Start(string version, string sale)
    {
        File.WriteAllText(Path.Combine(served, "update.txt"), version);
        // The file is deleted before the optional rewrite, so a null sale leaves it missing and
        // the server answers 404.
        File.Delete(Path.Combine(served, "bigsale.txt"));
        if (sale != null)
            File.WriteAllText(Path.Combine(served, "bigsale.txt"), sale);
        PlayerPrefs.DeleteAll();
        // The flag is seeded both in saved values and in MoreGameProcessor, so each assertion
        // shows whether the check overwrote it.
        PlayerPrefs.SetString("BigSale", "7");
        MoreGameProcessor.bigsale = "7";
        return Program.Title(out popup);
    }

    [Fact]
    public void AwakeSeedsNewPlayerAndKeepsReturningOne()
    {
        PlayerPrefs.DeleteAll();
        title screen = Program.Title(out popup);
        // A new player gets 5000 coins, level 1, 1000 experience to the next level and sale flag
        // 0.
        Assert.Equal((5000f, 1, 1000f, "0"), (PlayerPrefs.GetFloat("Coins"), PlayerPrefs.GetInt("Level"),
            PlayerPrefs.GetFloat("ExperienceToLevel"), PlayerPrefs.GetString("BigSale")));
        foreach (string key in new[] { "Experience", "LastLevelExperience", "DallyTime", "FunCheck", "TripleChance" })
            Assert.True(PlayerPrefs.HasKey(key), key);
        // BonusTime1 is saved as DateTime ticks and should lie 59 to 60 minutes after now.
        var bonusTime = new DateTime(long.Parse(PlayerPrefs.GetString("BonusTime1")));
        Assert.InRange(bonusTime - DateTime.Now, TimeSpan.FromMinutes(59), TimeSpan.FromMinutes(60));

        // Awake run again over existing values keeps the changed 1234 coins rather than seeding
        // 5000.
        PlayerPrefs.SetFloat("Coins", 1234);
        screen.gameObject.SendMessage("Awake");
        Assert.Equal(1234f, PlayerPrefs.GetFloat("Coins"));
    }

    [Fact]
    public void NewerVersionShowsPopupKeepsSaleFlagAndBlocksTap()
    {
        // Version 105 shows the popup, where 104 hides it; while the popup is up the sale flag
        // stays 7, and a tap followed by frames leaves the level at Title.
        title screen = Start("105", "1");
        Assert.Equal((true, "7", "7"), (popup.activeSelf, MoreGameProcessor.bigsale, PlayerPrefs.GetString("BigSale")));
        screen.gameObject.SendMessage("OnMouseUp");
        Program.Frames(screen.gameObject, () => false);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void SameVersionHidesPopupAndStoresSaleFlag()
    {
        Start("104", "1");
        Assert.Equal((false, "1", "1"), (popup.activeSelf, MoreGameProcessor.bigsale, PlayerPrefs.GetString("BigSale")));
    }

    [Fact]
    public void NonIntegerVersionAndMissingSaleFileFallBack()
    {
        // 1.05 is not a whole number and bigsale.txt is missing: no popup, state 0, and the flag
        // falls back to 0 in both places.
        title screen = Start("1.05", null);
        Assert.Equal((false, 0, "0", "0"), (popup.activeSelf, screen.state, MoreGameProcessor.bigsale, PlayerPrefs.GetString("BigSale")));
    }

    [Fact]
    public void TapLoadsDallyOnceADayThenLobbyAfterLoading()
    {
        title screen = Start("104", "0");
        screen.gameObject.SendMessage("OnMouseUp");
        Assert.Equal("Dally", Application.loadedLevelName);

        // With today's day saved as DallyTime the tap skips Dally and shows loading; the level
        // stays Title for ten Update frames and becomes Lobby on the eleventh.
        PlayerPrefs.SetInt("DallyTime", DateTime.Now.Day);
        screen = Program.Title(out popup);
        screen.gameObject.SendMessage("OnMouseUp");
        Assert.True(screen.loading.activeSelf);
        for (int frame = 0; frame < 10; frame++)
            screen.gameObject.SendMessage("Update");
        Assert.Equal("Title", Application.loadedLevelName);
        screen.gameObject.SendMessage("Update");
        Assert.Equal("Lobby", Application.loadedLevelName);
    }
}
