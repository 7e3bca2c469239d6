using System;
using UnityEngine;
using Xunit;

// The scripts share static state (saved values, the scene, rullrec's statics): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for the tests: makes objects and sends them frames.
/// </summary>
static class Scene
{
    public static TextMesh Text(string name) { return new GameObject(name).AddComponent<TextMesh>(); }

    /// <summary>
    /// Sends Update, half a second a frame, until the condition holds or 100 frames have run.
    /// </summary>
    public static void Frames(GameObject obj, Func<bool> until)
    {
        Time.deltaTime = 0.5f;
        for (int frame = 0; frame < 100 && !until(); frame++)
            obj.SendMessage("Update");
    }
}
