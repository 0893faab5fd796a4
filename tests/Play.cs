using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game on the phone and plays the example's scenes through the stand-in
/// engine, the player's and the physics' part coming from the test.
/// </summary>
public abstract class Play
{
    // A race played once first, so that no test's frames wait on the first compilation of the code.
    static Play()
    {
        // The engine's log (the car writes its wheel speed every step) is left out of the test output.
        Console.SetError(TextWriter.Null);
        // The frames sleep on a pool thread here, not on the engine's own thread: enough pool threads
        // from the start let the scripts' timers tick on time in the first tests too.
        System.Threading.ThreadPool.SetMinThreads(8, 8);
        Scenes.Register();
        Load("pist_01");
        Host.Run(0.5f);
    }

    protected Play()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.touches.Clear();
        Input.keys.Clear();
        Input.axes.Clear();
        Application.platform = RuntimePlatform.Android;
        MyPrefab.activeLevel = 1;
        MyPrefab.getCategorieIndex();
        AndroidInAppPurchaseManager.Client.paid = false;
        AndroidInAppPurchaseManager.Client.storeAvailable = true;
        for (GameObject music; (music = GameObject.Find("GamePlaySound")) != null;) UnityEngine.Object.DestroyImmediate(music);
    }

    protected static void Load(string scene)
    {
        Application.LoadLevelAsync(scene);
        Host.Run(0.15f);
    }

    protected static T Find<T>(string name) { return Program.Find<T>(name); }

    protected static GameObject Car { get { return GameObject.Find(MyPrefab.getActiveCar() + "(Clone)"); } }

    protected static carView Hud { get { return Find<carView>("uiPanel"); } }

    // What the step writes out, as the stand-ins write their dialogs and pages.
    protected static string Output(Action step)
    {
        TextWriter console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        try { step(); } finally { Console.SetOut(console); }
        return written.ToString();
    }

    // A race of the first category ended with these results, as Car_Play ends it.
    protected static finish Finish(string time, int dp, int crashes)
    {
        MyPrefab.setCategorieIndex(0);
        Load("pist_01");
        carView hud = Hud;
        hud.raceTime.text = time;
        hud.driftLB.text = dp.ToString();
        hud.crashCount.text = crashes.ToString();
        hud.FinishGame();
        return Find<finish>("finish");
    }

    protected static void Touch(float x, float y) { Input.touches.Add(new Touch { position = new Vector2(x, y) }); }
}
