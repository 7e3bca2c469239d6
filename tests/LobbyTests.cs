/*
 * Tests the lobby's betting controls by tapping buttons through Program.Tap and reading back the
 * stake text, the saved coins and which popups are active. The constructor gives each test a fresh
 * lobby with 5000 coins and purchases refused, because saved values and AndroidManager.Instance
 * are shared and would otherwise carry over between tests. The replay test runs frames by hand
 * with Program.Frame to see which frame closes the popup after a paid purchase.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    readonly lobby_betting lobby;
    readonly GameObject popup, manager;

    public LobbyTests()
    {
        // Saved values live in memory for the whole run, so they are cleared first; every stake
        // assertion below is measured against this 5000.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("Coins", 5000);
        AndroidManager.Instance.purchasesSucceed = false;
        lobby = Program.Lobby();
        popup = lobby.gemble_popup;
        manager = lobby.active_manager;
    }

    [Fact]
    public void StakeStartsCappedDoublesWhileCoveredAndResets()
    {
        // With 5000 coins the stake starts at 1000; right doubles it to 2000 and 4000, the next
        // doubling (8000) is held to the 5000 balance, and left goes back to 1000.
        Assert.Equal("1000", lobby.reward_value.text);
        foreach (var (button, stake) in new[] { ("right_button", "2000"), ("right_button", "4000"), ("right_button", "5000"), ("left_button", "1000") })
        {
            Program.Tap(button);
            Assert.Equal(stake, lobby.reward_value.text);
        }
        // With 600 coins, below the 1000 stake, left gives 600, so the reset is also held to the
        // balance.
        PlayerPrefs.SetFloat("Coins", 600);
        Program.Tap("left_button");
        Assert.Equal("600", lobby.reward_value.text);
    }

    [Fact]
    public void GembleOkTakesTheStakeAndZeroTakesNothing()
    {
        Program.Tap("GiftBonus");
        // A stake of 0 takes nothing and leaves the popup open; 1000 then leaves 4000 coins, shows
        // 1000 as the total and swaps the popup for the manager.
        lobby.reward_value.text = "0";
        Program.Tap("gemble_ok");
        Assert.Equal((true, 5000f), (popup.activeSelf, PlayerPrefs.GetFloat("Coins")));

        lobby.reward_value.text = "1000";
        Program.Tap("gemble_ok");
        Assert.Equal((4000f, "1000", false, true), (PlayerPrefs.GetFloat("Coins"), lobby.gemble_total_value.text, popup.activeSelf, manager.activeSelf));
    }

    [Fact]
    public void GiftBonusOpensOnlyWhileManagerIsActiveAndCancelCloses()
    {
        // While the manager is hidden, GiftBonus leaves the popup closed.
        manager.SetActive(false);
        Program.Tap("GiftBonus");
        Assert.False(popup.activeSelf);

        manager.SetActive(true);
        Program.Tap("GiftBonus");
        Assert.Equal((true, false), (popup.activeSelf, manager.activeSelf));
        Program.Tap("cancel");
        Assert.Equal((false, true), (popup.activeSelf, manager.activeSelf));
    }

    [Fact]
    public void RefusedReplayKeepsPopupAndPaidOneClosesItOnce()
    {
        // The first replay tap is refused by the store, so a frame on the replay button leaves the
        // popup open.
        GameObject replay = GameObject.Find("replay_ok");
        Program.Tap("GiftBonus");
        Program.Tap("replay_ok");
        Program.Frame(replay);
        Assert.True(popup.activeSelf);

        // With purchases on, Buy sets rullrec.inapp_success; 3000 in temp_value is the total the
        // paid replay is expected to show.
        AndroidManager.Instance.purchasesSucceed = true;
        rullrec.temp_value = "3000";
        Program.Tap("replay_ok");
        // A frame on gemble_ok alone leaves the popup open; the next frame on the replay button
        // closes it, shows 3000 and clears the success flag.
        Program.Frame(GameObject.Find("gemble_ok"));
        Assert.True(popup.activeSelf);
        Program.Frame(replay);
        Assert.Equal((false, "3000", false), (popup.activeSelf, lobby.gemble_total_value.text, rullrec.inapp_success));
        // Reopened after the flag was cleared, the popup stays open through a further replay
        // frame, so one purchase closes it only once.
        popup.SetActive(true);
        Program.Frame(replay);
        Assert.True(popup.activeSelf);
    }

    [Fact]
    public void ReplayCancelHidesGemblemanager()
    {
        GameObject gemblemanager = GameObject.Find("gemblemanager");
        Program.Tap("GiftBonus");
        Program.Tap("replay_cancel");
        Assert.Equal((false, true, false), (popup.activeSelf, manager.activeSelf, gemblemanager.activeSelf));
    }

    [Fact]
    public void NoticeTapNamesStoreAddress()
    {
        // Console output is captured because Application.OpenURL only writes the address to the
        // log.
        var log = new StringWriter();
        System.Console.SetOut(log);
        Program.Tap("notice");
        Assert.Contains("https://play.google.com/store/apps/details?id=", log.ToString());
    }

    [Fact]
    public void PaytableTapHidesIt()
    {
        // Find returns only active objects, so null means the tap deactivated paytable.
        Program.Tap("paytable");
        Assert.Null(GameObject.Find("paytable"));
    }
}
