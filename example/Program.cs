// The start: plays the engine's part for the scripts, through the stand-ins in stubs/. Each scene is
// loaded, its objects made and their fields wired, then sent Awake and Start, frames and taps.
using System;
using UnityEngine;

/// <summary>
/// Each scene helper calls Application.LoadLevel before making objects, which empties the scene
/// list. Objects from the previous scene are therefore gone, and GameObject.Find sees only the new
/// ones.
/// </summary>
public static class Program
{
    public static TextMesh Text(string name) { return new GameObject(name).AddComponent<TextMesh>(); }

    /// <summary>
    /// Find skips inactive objects, so an object made here cannot be reached by name until
    /// something calls SetActive(true) on it.
    /// </summary>
    public static GameObject Hidden(string name)
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    // One frame: Update on each object, then LateUpdate on each.
    public static void Frame(params GameObject[] objs)
    {
        // All Update calls finish before any LateUpdate runs, so each LateUpdate sees every
        // object's Update for that frame.
        foreach (GameObject obj in objs) obj.SendMessage("Update");
        foreach (GameObject obj in objs) obj.SendMessage("LateUpdate");
    }

    // Runs frames, a tenth of a second each, until the condition holds or 1000 frames have run.
    public static void Frames(GameObject obj, Func<bool> until)
    {
        // At 0.1 seconds per frame, the 1000-frame cap limits a wait to 100 simulated seconds. The
        // condition is tested before each frame, so one that already holds runs no frame.
        Time.deltaTime = 0.1f;
        for (int frame = 0; frame < 1000 && !until(); frame++)
            Frame(obj);
    }

    public static void Tap(string name) { GameObject.Find(name).SendMessage("OnMouseUp"); }

    public static title Title(out GameObject popup)
    {
        Application.LoadLevel("Title");
        // The popup is not wired into the title component. Main only reads its active state
        // afterwards.
        popup = new GameObject("popup");
        var screen = new GameObject("title").AddComponent<title>();
        // Fields are set before Awake and Start are sent, because SendMessage runs those methods
        // at once through reflection.
        screen.loading = Hidden("loading");
        screen.gameObject.SendMessage("Awake");
        screen.gameObject.SendMessage("Start");
        return screen;
    }

    // The lobby's buttons share one stake, total, gamble popup and manager; returns GiftBonus.
    public static lobby_betting Lobby()
    {
        Application.LoadLevel("Lobby");
        TextMesh stake = Text("reward_value"), total = Text("gemble_total_value");
        GameObject popup = Hidden("gemble_popup"), manager = new GameObject("active_manager");
        new GameObject("gemblemanager");
        new GameObject("notice").AddComponent<notice_popup>();
        new GameObject("paytable").AddComponent<paytable>();
        lobby_betting button = null;
        foreach (string name in new[] { "replay_ok", "replay_cancel", "left_button", "right_button", "gemble_ok", "cancel", "GiftBonus" })
        {
            // All seven buttons get the same stake, total, popup and manager objects, so a change
            // one button makes to them is seen by the others.
            button = new GameObject(name).AddComponent<lobby_betting>();
            button.reward_value = stake;
            button.gemble_total_value = total;
            button.gemble_popup = popup;
            button.active_manager = manager;
            // Start is sent right after each button's fields are set. Earlier buttons in the list
            // therefore start before the later ones exist.
            button.gameObject.SendMessage("Start");
        }
        return button;
    }

    public static rullrec Monthly()
    {
        Application.LoadLevel("rullrec");
        var wheel = new GameObject("rullrec").AddComponent<rullrec>();
        wheel.reward_manager = Hidden("reward_manager");
        wheel.double_manager = Hidden("double_manager");
        wheel.special_bonus = Text("special_bonus");
        wheel.gameObject.SendMessage("Start");
        return wheel;
    }

    public static rullrec_game InGame()
    {
        Application.LoadLevel("rullrec_game");
        var wheel = new GameObject("rullrec_game").AddComponent<rullrec_game>();
        wheel.special_bonus = Text("special_bonus");
        wheel.start_text = Text("start_text");
        wheel.line_text = Text("line_text");
        wheel.temp_state = Text("temp_state");
        wheel.Audio = new GameObject("Audio").AddComponent<AudioSource>();
        wheel.gameObject.SendMessage("Start");
        return wheel;
    }

    // The rest of the game starts a spin of the in-game wheel through its texts.
    public static void Spin(rullrec_game wheel, string lines)
    {
        wheel.line_text.text = lines;
        wheel.start_text.text = "1";
        // If start_text never reads "0", Frames gives up after 1000 frames and the caller reads
        // the texts anyway.
        Frames(wheel.gameObject, () => wheel.start_text.text == "0");
    }

    public static void Main()
    {
        GameObject popup;
        title screen = Title(out popup);
        Console.WriteLine("Title: update popup shown " + popup.activeSelf + ", sale flag " + MoreGameProcessor.bigsale);
        screen.gameObject.SendMessage("OnMouseUp");
        // The daily scene's part: today is saved as its day, then the title shows again.
        PlayerPrefs.SetInt("DallyTime", DateTime.Now.Day);
        // Loading Title again drops the first title's objects, so this second tap reaches a new
        // component with fresh fields.
        screen = Title(out popup);
        screen.gameObject.SendMessage("OnMouseUp");
        // The wait ends once any other level is loaded, or after 1000 frames.
        Frames(screen.gameObject, () => Application.loadedLevelName != "Title");

        lobby_betting lobby = Lobby();
        // Tap throws a NullReferenceException if no active object has that name, because Find
        // returns null for it.
        Tap("GiftBonus");
        Tap("right_button");
        Tap("gemble_ok");
        Console.WriteLine("Gamble: stake " + lobby.reward_value.text + ", total " + lobby.gemble_total_value.text
            + ", Coins " + PlayerPrefs.GetFloat("Coins"));
        Tap("GiftBonus");
        Tap("replay_ok");
        Console.WriteLine("Replay: gamble popup still shown " + lobby.gemble_popup.activeSelf);
        Tap("replay_cancel");
        Console.WriteLine("Replay cancelled: gamble popup shown " + lobby.gemble_popup.activeSelf
            + ", gemblemanager shown " + (GameObject.Find("gemblemanager") != null));
        Tap("notice");
        Tap("paytable");
        // The result stays true while an active object named paytable remains in the scene.
        Console.WriteLine("Paytable shown " + (GameObject.Find("paytable") != null));

        rullrec wheel = Monthly();
        // reward_manager starts hidden, so this waits until the wheel activates it.
        Frames(wheel.gameObject, () => wheel.reward_manager.activeSelf);
        wheel.gameObject.SendMessage("OnMouseUp");
        Console.WriteLine("Monthly wheel: pays " + wheel.special_bonus.text + ", double offer shown " + wheel.double_manager.activeSelf);

        rullrec_game game = InGame();
        // Lines are passed as text, the way the game's own texts hold them.
        Spin(game, "5");
        Console.WriteLine("In-game wheel: 5 lines pay " + game.special_bonus.text + ", Coins " + PlayerPrefs.GetFloat("Coins"));
    }
}
