using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    readonly TextMesh stake, total;
    readonly GameObject popup, manager, replay;

    public LobbyTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("Coins", 5000);
        AndroidManager.Instance.purchasesSucceed = false;
        Application.LoadLevel("Lobby");
        stake = Scene.Text("reward_value");
        total = Scene.Text("gemble_total_value");
        popup = new GameObject("gemble_popup");
        popup.SetActive(false);
        manager = new GameObject("active_manager");
        foreach (string name in new[] { "GiftBonus", "left_button", "right_button", "gemble_ok", "cancel", "replay_ok", "replay_cancel" })
        {
            var button = new GameObject(name).AddComponent<lobby_betting>();
            button.reward_value = stake;
            button.gemble_total_value = total;
            button.gemble_popup = popup;
            button.active_manager = manager;
            button.gameObject.SendMessage("Start");
        }
        replay = GameObject.Find("replay_ok");
    }

    static void Tap(string name) { GameObject.Find(name).SendMessage("OnMouseUp"); }

    [Fact]
    public void StakeStartsCappedDoublesWhileCoveredAndResets()
    {
        Assert.Equal("1000", stake.text);
        Tap("right_button");
        Assert.Equal("2000", stake.text);
        Tap("right_button");
        Assert.Equal("4000", stake.text);
        Tap("right_button");
        Assert.Equal("5000", stake.text);
        Tap("left_button");
        Assert.Equal("1000", stake.text);
        PlayerPrefs.SetFloat("Coins", 600);
        Tap("left_button");
        Assert.Equal("600", stake.text);
    }

    [Fact]
    public void GembleOkTakesTheStakeAndZeroTakesNothing()
    {
        Tap("GiftBonus");
        stake.text = "0";
        Tap("gemble_ok");
        Assert.True(popup.activeSelf);
        Assert.Equal(5000f, PlayerPrefs.GetFloat("Coins"));

        stake.text = "1000";
        Tap("gemble_ok");
        Assert.Equal(4000f, PlayerPrefs.GetFloat("Coins"));
        Assert.Equal("1000", total.text);
        Assert.False(popup.activeSelf);
        Assert.True(manager.activeSelf);
    }

    [Fact]
    public void GiftBonusOpensOnlyWhileManagerIsActiveAndCancelCloses()
    {
        manager.SetActive(false);
        Tap("GiftBonus");
        Assert.False(popup.activeSelf);

        manager.SetActive(true);
        Tap("GiftBonus");
        Assert.True(popup.activeSelf);
        Assert.False(manager.activeSelf);
        Tap("cancel");
        Assert.False(popup.activeSelf);
        Assert.True(manager.activeSelf);
    }

    [Fact]
    public void RefusedReplayKeepsPopupAndPaidOneClosesItOnce()
    {
        Tap("GiftBonus");
        Tap("replay_ok");
        replay.SendMessage("Update");
        Assert.True(popup.activeSelf);

        AndroidManager.Instance.purchasesSucceed = true;
        rullrec.temp_value = "3000";
        Tap("replay_ok");
        GameObject.Find("gemble_ok").SendMessage("Update");
        Assert.True(popup.activeSelf);
        replay.SendMessage("Update");
        Assert.False(popup.activeSelf);
        Assert.Equal("3000", total.text);
        Assert.False(rullrec.inapp_success);

        popup.SetActive(true);
        replay.SendMessage("Update");
        Assert.True(popup.activeSelf);
    }

    [Fact]
    public void ReplayCancelHidesGemblemanager()
    {
        GameObject gemblemanager = new GameObject("gemblemanager");
        Tap("GiftBonus");
        Tap("replay_cancel");
        Assert.False(popup.activeSelf);
        Assert.True(manager.activeSelf);
        Assert.False(gemblemanager.activeSelf);
    }

    [Fact]
    public void NoticeTapNamesStoreAddress()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        new GameObject("notice").AddComponent<notice_popup>().gameObject.SendMessage("OnMouseUp");
        Assert.Contains("https://play.google.com/store/apps/details?id=", log.ToString());
    }

    [Fact]
    public void PaytableTapHidesIt()
    {
        GameObject table = new GameObject("paytable");
        table.AddComponent<paytable>();
        table.SendMessage("OnMouseUp");
        Assert.False(table.activeSelf);
    }
}
