/*
 * Times a race and counts crashes for the car view. A start-tagged trigger starts a System.Timers
 * timer and a stopwatch; the timer's thread-pool callback turns elapsed time into seconds and
 * centiseconds under a lock, and Update copies them to the UI label. A finish trigger stops both
 * once and tells the view the game is over. Pause events stop and resume the clock, and probe
 * collisions add to the crash count with a 1.5 s gap.
 */
using UnityEngine;

using System.Timers;


public class Car_Play : MonoBehaviour {
    public GameObject inCarCamera;
    Timer GameTimer;   
    System.Diagnostics.Stopwatch raceWatch;
    private float intervalCount = 10f;
    int centisecond;
    int second;
    /// <summary>
    /// Setting the count closes the crash window, updates the view and reopens the window 1.5 s
    /// later, so repeated probe hits within that time count once.
    /// </summary>
    private int CrashCount
    {
        get
        {
            return crashCount;
        }
        set
        {
            crashWait = false;
            crashCount = value;
            _carView.blinkCrash(crashCount);
            Invoke("crashWaitInvoke", 1.5f);
        }
    }

    int crashCount;

    /// <summary>
    /// True when a new probe hit may be counted.
    /// </summary>
    private bool crashWait = true;
    private bool timeUpdate = false;
    private bool finishrace = false;
    /// <summary>
    /// Makes the finish handling run only once.
    /// </summary>
    private bool onshot = false;
    private bool started = false;

    public carView _carView;
    void crashWaitInvoke()
    {
        crashWait = true;
    }



	void Start () {
        _carView = GameObject.Find("uiPanel").GetComponent<carView>();
    }

    void OnCollisionEnter(Collision collision)
    {        
        if (collision.gameObject.tag == "probe")
        {
           if(crashWait) CrashCount += 1;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "start")
        {
            trigger_start();
            return;
        }

        if (other.gameObject.tag == "finish")
        {                       
            finishrace = true;
            return;
        }
    }
    void Update()
    {
        if (finishrace)
        {
            if (!onshot)
            {
                onshot = true;
                GameTimer.Stop();
                raceWatch.Stop();
                // The clock values are read under the same lock the timer thread writes them with,
                // so seconds and centiseconds come from one reading; 12 seconds and 34
                // centiseconds show as "12:34".
                lock (raceWatch) _carView.raceTime.text = second.ToString() + ":" + centisecond.ToString("00");
                _carView.FinishGame();
            }
        }
        else
        {
            if (timeUpdate)
            {
                timeUpdate = false;
                lock (raceWatch) _carView.raceTime.text = second.ToString() + ":" + centisecond.ToString("00");
            }
        }
    }

    void trigger_start()
    {
        started = true;
        GameTimer.Start();
        raceWatch.Start();
    }

    void trigger_finish(GameObject finishObj)
    {
        GameTimer.Stop();
    }

    void OnEnable()
    {
        camSettingPanel._changeCamSelect += CamSettingPanel__changeCamSelect;
        pausePanel.OpenClosePause += PausePanel_OpenClosePause;

        // A new timer and stopwatch are created on each enable, and OnDisable disposes the timer;
        // the interval is 10 ms.
        GameTimer = new Timer();        
        GameTimer.Elapsed += GameTimer_Elapsed;
        GameTimer.Interval = intervalCount;
        raceWatch = new System.Diagnostics.Stopwatch();
    }

    private void PausePanel_OpenClosePause(bool statu)
    {
        if (statu)
        {
            GameTimer.Stop();
            raceWatch.Stop();
        }
        else if (started && !finishrace)
        {
            // The clock resumes only after the start trigger and before the finish.
            GameTimer.Start();
            raceWatch.Start();
        }
    }

    private void CamSettingPanel__changeCamSelect(int camno)
    {
        // Camera 0 shows the in-car camera; any other choice hides it.
        if(camno ==0)
        {
            inCarCamera.SetActive(true);
        }else
        {
            inCarCamera.SetActive(false);
        }
    }

    void OnDisable()
    {
        camSettingPanel._changeCamSelect -= CamSettingPanel__changeCamSelect;
        pausePanel.OpenClosePause -= PausePanel_OpenClosePause;
        GameTimer.Elapsed -= GameTimer_Elapsed;
        GameTimer.Dispose();
    }
     

    private void GameTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
        // The ticks only wake the clock; the time is read from the stopwatch, as a busy system
        // delivers fewer ticks than every 10 ms.
        long centiseconds = raceWatch.ElapsedMilliseconds / 10;
        lock (raceWatch)
        {
            centisecond = (int)(centiseconds % 100);
            second = (int)(centiseconds / 100);
        }
        timeUpdate = true;
    }
   
}
