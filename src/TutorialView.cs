/*
 * Plays a list of textures as a looping animation on a UITexture. A System.Timers.Timer, made on
 * enable and disposed on disable, only raises a flag frameRate times a second. Update then shows
 * the next frame, because the timer fires off Unity's main thread.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialView : MonoBehaviour {

    public UITexture gifView;
    public List<Texture2D> frames;
    public int frameRate;
    int frameCount = 0;
    private bool nextFrame;
    private System.Timers.Timer playTimer;

    void OnEnable()
    {
        playTimer = new System.Timers.Timer();
        // At a frameRate of 10 this gives 100 ms.
        playTimer.Interval = 1000f / frameRate;
        playTimer.Elapsed += new System.Timers.ElapsedEventHandler(PlayTimer_Elapsed);
        playTimer.Start();
    }

    void OnDisable()
    {
        playTimer.Stop();
        playTimer.Dispose();
    }

    void PlayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        nextFrame = true;
    }

    void Update()
    {
        if (nextFrame)
        {
            nextFrame = false;
            NextFrame();
        }
    }
    void NextFrame()
    {
        // After the last frame, frameCount equals frames.Count, so the next call wraps to frame 0;
        // with three frames the order is 0, 1, 2, 0.
        if (frameCount != frames.Count)
        {
            gifView.mainTexture = frames[frameCount];
        }
        else
        {
            frameCount = 0;
            gifView.mainTexture = frames[frameCount];
        }
        frameCount++;
    }
}
