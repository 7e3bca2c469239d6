/*
 * Tests the monthly wheel, rullrec, and the in-game wheel, rullrec_game, against what their stops
 * pay. PaidAtStop finds which rotate_z angle the wheel's final rotation matches and reads the
 * private reward_coin table by reflection, so a test can check the shown reward without knowing
 * the random stop. Monthly builds a wheel after saving the month of the last monthly spin: 0
 * forces a spin, while the current month prevents one.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WheelTests
{
    // What the wheel's stop pays: it stands at rotate_z[cnt] and pays reward_coin[cnt + 1].
    static int PaidAtStop(MonoBehaviour wheel, int[] rotate_z)
    {
        // Exact equality relies on the wheel's rotation being built by the same Quaternion.Euler
        // call from a rotate_z entry; no match gives -1.
        int cnt = Array.FindIndex(rotate_z, z => Quaternion.Euler(new Vector3(0, 0, z)).Equals(wheel.transform.rotation));
        // A stop at rotate_z[3] pays reward_coin[4]; -1 fails here instead of reading outside the
        // table.
        Assert.InRange(cnt, 0, 10);
        return ((int[])wheel.GetType().GetField("reward_coin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wheel))[cnt + 1];
    }

    static rullrec Monthly(int savedMonth)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("TripleChance", savedMonth);
        return Program.Monthly();
    }

    [Fact]
    public void MonthlySpinPaysItsStopAndShowsReward()
    {
        rullrec wheel = Monthly(0);
        // Frames run until the reward shows; the bonus must equal the stop's payout, and the spin
        // saves the current month.
        Program.Frames(wheel.gameObject, () => wheel.reward_manager.activeSelf);
        Assert.True(wheel.reward_manager.activeSelf);
        Assert.Equal(PaidAtStop(wheel, wheel.rotate_z).ToString(), wheel.special_bonus.text);
        Assert.Equal(DateTime.Now.Month, PlayerPrefs.GetInt("TripleChance"));
    }

    [Fact]
    public void NoSpinInTheSameMonth()
    {
        rullrec wheel = Monthly(DateTime.Now.Month);
        Program.Frames(wheel.gameObject, () => false);
        Assert.False(wheel.reward_manager.activeSelf);
        // Without a spin the rotation is still the identity (w = 1) that a new Transform starts
        // with.
        Assert.Equal(new Quaternion { w = 1 }, wheel.transform.rotation);
    }

    [Fact]
    public void TapOpensDoubleOfferOnlyWhileIdle()
    {
        rullrec wheel = Monthly(0);
        // A tap mid-spin is ignored; once the reward shows, a tap opens the double offer.
        wheel.gameObject.SendMessage("OnMouseUp");
        Assert.False(wheel.double_manager.activeSelf);
        Program.Frames(wheel.gameObject, () => wheel.reward_manager.activeSelf);
        wheel.gameObject.SendMessage("OnMouseUp");
        Assert.True(wheel.double_manager.activeSelf);
    }

    [Fact]
    public void PaidReplayPaysThreeTimesItsStopAndNeverTheMillion()
    {
        rullrec wheel = Monthly(DateTime.Now.Month);
        // The double offer's replay button takes the same purchase in the same frame.
        var button = new GameObject("replay_ok").AddComponent<lobby_betting>();
        button.gemble_popup = wheel.double_manager;
        button.gemble_total_value = Program.Text("gemble_total_value");
        // Each of 100 replays must close the offer, consume the flag and pay three times the stop,
        // never 3000000 (three times 1000000).
        for (int replay = 0; replay < 100; replay++)
        {
            wheel.reward_manager.SetActive(false);
            wheel.double_manager.SetActive(true);
            rullrec.inapp_success = true;
            Program.Frame(wheel.gameObject, button.gameObject);
            Assert.False(wheel.double_manager.activeSelf);
            Program.Frames(wheel.gameObject, () => wheel.reward_manager.activeSelf);
            Assert.False(rullrec.inapp_success);
            Assert.Equal((3 * PaidAtStop(wheel, wheel.rotate_z)).ToString(), wheel.special_bonus.text);
            Assert.NotEqual("3000000", wheel.special_bonus.text);
        }
    }

    [Fact]
    public void InGameSpinPaysLinesTimesItsStopOnce()
    {
        PlayerPrefs.SetFloat("Coins", 5000);
        rullrec_game wheel = Program.InGame();
        // Five lines pay 5 times the stop, shown with temp_state 1; further frames add it to the
        // 5000 coins exactly once.
        Program.Spin(wheel, "5");
        int paid = 5 * PaidAtStop(wheel, wheel.rotate_z);
        Assert.Equal((paid.ToString(), "1"), (wheel.special_bonus.text, wheel.temp_state.text));
        Program.Frames(wheel.gameObject, () => false);
        Assert.Equal(5000f + paid, PlayerPrefs.GetFloat("Coins"));
    }

    [Fact]
    public void FirstTenSpinsNeverStopOnTheMillion()
    {
        rullrec_game wheel = Program.InGame();
        for (int run = 0; run < 30; run++)
        {
            // Resetting spin_count makes each of 30 runs replay the first ten spins, none of which
            // may show 1000000.
            wheel.spin_count = 0;
            for (int spin = 0; spin < 10; spin++)
            {
                Program.Spin(wheel, "1");
                Assert.NotEqual("1000000", wheel.special_bonus.text);
            }
        }
    }
}
