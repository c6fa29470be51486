/*
 * Plays back recorded six-axis robot arm motion from an InfluxDB database by rotating the axis1 to
 * axis6 transforms, one recorded step per timed interval. startNewCycle pulls settings from the
 * Settings component, loads the selected cycle and the standard cycle (joint angles plus TCP
 * positions) into ActionCycle objects, then switches mode to running. Update then snaps the arm to
 * step 0, spreads each later step's angle change across the frames of an interval, and at each
 * interval boundary asks StatisticUpdater to record deviation before advancing currentStep. While
 * cycleToSimulate is -1, playback and TCP lookups use stdCycle instead of currentCycle.
 */
using System;
using System.Collections.Generic;
using AdysTech.InfluxDB.Client.Net;
using UnityEngine;
using System.Threading.Tasks;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.UI;

public class MovementController : MonoBehaviour
{
    /// <summary>
    /// Each axis object is turned about a single local Euler component: axis1 and axis5 on y,
    /// axis2, axis3 and axis6 on z, axis4 on x. The snap and per-frame move methods must keep this
    /// same mapping.
    /// </summary>
    public GameObject axis1;
    public GameObject axis2;
    public GameObject axis3;
    public GameObject axis4;
    public GameObject axis5;
    public GameObject axis6;
    /// <summary>
    /// The CSV export helpers sample this object's world position after each pose snap.
    /// </summary>
    public GameObject tcp;
    public GameObject runButton;

    /// <summary>
    /// Created in Awake; loadCycle and test append to it, and no shown method removes entries, so
    /// each start adds one more cycle.
    /// </summary>
    private List<ActionCycle> allActionCycles;
    public ActionCycle stdCycle;
    /// <summary>
    /// Replaced by every successful loadCycle; loadStdCycle points it at stdCycle when
    /// cycleToSimulate is -1.
    /// </summary>
    public ActionCycle currentCycle;
    
    public int mode;
    /// <summary>
    /// Index into the recorded step arrays. While running, it goes from 1 up to 73, and on reaching
    /// 73 Update returns to neutral with step 0.
    /// </summary>
    public int currentStep;
    
    private const int MODE_NEUTRAL = 0;
    private const int MODE_RUNNING = 1;
    private const int MODE_PAUSE = 2;

    /// <summary>
    /// Game time of the next step boundary; starting at 1.0 means no boundary fires before one
    /// second of game time.
    /// </summary>
    private float nextUpdate = 1.0f;
    
    /// <summary>
    /// The step interval is stepTimeInSeconds / speedMultiplier, e.g. 1 s and 2 give 0.5 s. With a
    /// multiplier of 0 the float division yields infinity, so no further boundary fires.
    /// </summary>
    public float speedMultiplier = 1;
    public float stepTimeInSeconds = 1f;

    private static readonly char[] Token = "".ToCharArray();

    /// <summary>
    /// Connection values passed to every InfluxDBClient created in this class.
    /// </summary>
    private string host = "http://localhost:8086";
    private string userName = "";
    private string userpwd = "";
    
    /// <summary>
    /// Chooses the table family in loadCycle: 0 reads the 0.05 tables, 1 the 0.25 tables; any other
    /// value leaves both table names empty.
    /// </summary>
    private int dataSet;
    
    public bool isErrorMultiplierActive;
    
    /// <summary>
    /// Number of cycles loadAllData fetches, as cycle numbers 0 to cycleCount - 1.
    /// </summary>
    private int cycleCount = 10;

    /// <summary>
    /// -1 selects the standard cycle for playback and TCP lookups; any other value is a cycle
    /// number passed to loadCycle.
    /// </summary>
    public int cycleToSimulate = -1;

    private int counter = 0;
    
    private Vector3 nextRotationStepByTime_axis1;
    private Vector3 nextRotationStepByTime_axis2;
    private Vector3 nextRotationStepByTime_axis3;
    private Vector3 nextRotationStepByTime_axis4;
    private Vector3 nextRotationStepByTime_axis5;
    private Vector3 nextRotationStepByTime_axis6;

    /// <summary>
    /// The list must exist before any load appends to it, so it is created here rather than in a
    /// load method.
    /// </summary>
    private async void Awake()
    {
        Debug.Log("awake");
        allActionCycles = new List<ActionCycle>();
    }

    private void Start()
    {
        Debug.Log("start");
    }

    // Update is called once per frame
    void Update()
    {
        // The boundary timer keeps running in every mode, but a step is only recorded and advanced
        // while running.
        if (Time.time >= nextUpdate)
        {
            // Counting from this frame's time rather than from the previous boundary means a long
            // frame advances at most one step instead of catching up several.
            nextUpdate = Time.time + stepTimeInSeconds / speedMultiplier;
            // Deviation is recorded for the step that just ended, before currentStep moves on. Step 0
            // has not been played before its snap below, so a boundary at step 0 records nothing.
            if (mode == MODE_RUNNING && currentStep > 0)
            {
                // calc deviation
                gameObject.GetComponent<StatisticUpdater>().setMeanDeviation(currentStep);

                currentStep++;

            }
        }

        if (mode != MODE_NEUTRAL)
        {
            if (mode == MODE_RUNNING && currentStep < 73)
            {
                // Step 0 has no previous step to interpolate from, so the arm is snapped to its
                // recorded pose and playback continues from step 1.
                if (currentStep == 0)
                {
                    setRobotToPosition();
                    currentStep++;
                }
                else
                {
                    // The boundary block above has already run this frame, so right after an
                    // advance this frame moves toward the new step. Requires currentStep to be at
                    // least 1, which the branch above guarantees.
                    moveRobotForGivenTime(Time.deltaTime);
                }
            }
            else if (mode == MODE_RUNNING)
            {
                // Reaching the end returns to neutral with step 0. A pause keeps its step, so
                // start resumes from there.
                mode = MODE_NEUTRAL;
                currentStep = 0;
            }
        }
    }

    /// <summary>
    /// Loads the standard cycle, then cycles 0 to cycleCount - 1 in turn; each loadCycle replaces
    /// currentCycle, so the last one loaded ends up current.
    /// </summary>
    async Task loadAllData()
    {
        await loadStdCycle();
        for (var i = 0; i < cycleCount; i++)
        {
            await loadCycle(i);
        }
    }


    /// <summary>
    /// Rebuilds stdCycle from scratch. Rows come back in time order, and each row adds one value to
    /// each of axis indices 0 to 5, parsed with the invariant culture so a '.' decimal separator is
    /// expected.
    /// </summary>
    async Task loadStdCycle()
    {
        this.stdCycle = new ActionCycle();

        var client = new InfluxDBClient(host, userName, userpwd);
        var queryResult =
            await client.QueryMultiSeriesAsync("robodata", "SELECT * FROM \"stdCycle\" ORDER BY time ASC");

        for (var i = 0; i < queryResult.Count; i++)
        {
            for (var j = 0; j < queryResult[i].Entries.Count; j++)
            {
                this.stdCycle.addNewRotationToAxis(0, Double.Parse(queryResult[i].Entries[j].A1, System.Globalization.CultureInfo.InvariantCulture));
                this.stdCycle.addNewRotationToAxis(1, Double.Parse(queryResult[i].Entries[j].A2, System.Globalization.CultureInfo.InvariantCulture));
                this.stdCycle.addNewRotationToAxis(2, Double.Parse(queryResult[i].Entries[j].A3, System.Globalization.CultureInfo.InvariantCulture));
                this.stdCycle.addNewRotationToAxis(3, Double.Parse(queryResult[i].Entries[j].A4, System.Globalization.CultureInfo.InvariantCulture));
                this.stdCycle.addNewRotationToAxis(4, Double.Parse(queryResult[i].Entries[j].A5, System.Globalization.CultureInfo.InvariantCulture));
                this.stdCycle.addNewRotationToAxis(5, Double.Parse(queryResult[i].Entries[j].A6, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        
        // load tcp position of std cycle
        var tcpPositionQueryResult =
            await client.QueryMultiSeriesAsync("robodata", "SELECT * FROM \"tcp_positions_std\" ORDER BY time ASC");
        // Reads the first entry of the first series, so this line expects the TCP query to return
        // at least one row.
        Debug.Log(JsonConvert.SerializeObject(tcpPositionQueryResult[0].Entries[0]));
        for (var i = 0; i < tcpPositionQueryResult.Count; i++)
        {
            for (var j = 0; j < tcpPositionQueryResult[i].Entries.Count; j++)
            {
                float x_pos = float.Parse(tcpPositionQueryResult[i].Entries[j].X_pos, System.Globalization.CultureInfo.InvariantCulture);
                float y_pos = float.Parse(tcpPositionQueryResult[i].Entries[j].Y_pos, System.Globalization.CultureInfo.InvariantCulture);
                float z_pos = float.Parse(tcpPositionQueryResult[i].Entries[j].Z_pos, System.Globalization.CultureInfo.InvariantCulture);
                this.stdCycle.addNewTcpPosition(new Vector3(x_pos, y_pos, z_pos));
            }
        }
        // Only the standard selection redirects currentCycle here; a selected cycle keeps what
        // loadCycle set.
        if (cycleToSimulate == -1)
        {
            // setting initial current cycle to std cycle
            currentCycle = stdCycle;
        }
    }

    /// <summary>
    /// Out-of-range cycle numbers return before any query, leaving currentCycle and allActionCycles
    /// unchanged; -1 falls in this case, which is how the standard selection skips loading.
    /// </summary>
    async Task loadCycle(int cycle)
    {
        var tableName = "";
        var tableNameTcpData = "";
        if (dataSet == 0)
        {
            // Data set 0 accepts cycle numbers 0 to 9999, data set 1 only 0 to 4999.
            if (cycle < 0 || cycle > 9999)
            {
                return;
            }

            // The joint table name depends on the cycle's wear step, while the TCP table is one
            // per data set and filtered by cycle below.
            tableName = getTableName(cycle, 0.05);
            tableNameTcpData = "tcp_positions_0.05";
        } else if (dataSet == 1)
        {
            if (cycle < 0 || cycle > 4999)
            {
                return;
            }
            tableName = getTableName(cycle, 0.25);
            tableNameTcpData = "tcp_positions_0.25";
        }

        var currentLoadedCycle = new ActionCycle();
        var client = new InfluxDBClient(host, userName, userpwd);
        var queryResult =
            await client.QueryMultiSeriesAsync("robodata",
                "SELECT * FROM \"" + tableName + "\" WHERE cycle = '" + cycle + "' ORDER BY time ASC");

        // The cycle number is inserted as a quoted string, so the stored cycle tag must match its
        // decimal text.
        Debug.Log(cycle);
        
        for (var i = 0; i < queryResult.Count; i++)
        {
            for (var j = 0; j < queryResult[i].Entries.Count; j++)
            {
                currentLoadedCycle.addNewRotationToAxis(0, Double.Parse(queryResult[i].Entries[j].A1, System.Globalization.CultureInfo.InvariantCulture));
                currentLoadedCycle.addNewRotationToAxis(1, Double.Parse(queryResult[i].Entries[j].A2, System.Globalization.CultureInfo.InvariantCulture));
                currentLoadedCycle.addNewRotationToAxis(2, Double.Parse(queryResult[i].Entries[j].A3, System.Globalization.CultureInfo.InvariantCulture));
                currentLoadedCycle.addNewRotationToAxis(3, Double.Parse(queryResult[i].Entries[j].A4, System.Globalization.CultureInfo.InvariantCulture));
                currentLoadedCycle.addNewRotationToAxis(4, Double.Parse(queryResult[i].Entries[j].A5, System.Globalization.CultureInfo.InvariantCulture));
                currentLoadedCycle.addNewRotationToAxis(5, Double.Parse(queryResult[i].Entries[j].A6, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        // load data of tcp position of current cycle
        
        var tcpPositionQueryResult =
            await client.QueryMultiSeriesAsync("robodata",
                "SELECT * FROM \"" + tableNameTcpData + "\" WHERE cycle = '" + cycle + "' ORDER BY time ASC");

        for (var i = 0; i < tcpPositionQueryResult.Count; i++)
        {
            for (var j = 0; j < tcpPositionQueryResult[i].Entries.Count; j++)
            {
                var x_pos = float.Parse(tcpPositionQueryResult[i].Entries[j].X_pos, System.Globalization.CultureInfo.InvariantCulture);
                var y_pos = float.Parse(tcpPositionQueryResult[i].Entries[j].Y_pos, System.Globalization.CultureInfo.InvariantCulture);
                var z_pos = float.Parse(tcpPositionQueryResult[i].Entries[j].Z_pos, System.Globalization.CultureInfo.InvariantCulture);
                currentLoadedCycle.addNewTcpPosition(new Vector3(x_pos, y_pos, z_pos));
            }
        }
        
        // The loaded cycle becomes current only after both queries finish, so playback never sees
        // a half-filled cycle through this path.
        currentCycle = currentLoadedCycle;
        allActionCycles.Add(currentLoadedCycle);
    }

    /// <summary>
    /// Grows the mean by 1% for every full 100 cycles, compounding. For example, cycle 99 gives
    /// wearSteps 0 and "mean_0.05"; cycle 150 gives wearSteps 1, 0.05 * 1.01 = 0.0505 and
    /// "mean_0.0505".
    /// </summary>
    String getTableName(int cycle, double mean)
    {
        var tableName = "mean_";
        var cyclesPerWearStep = 100;
        var wearFactor = 0.01;
        var wearSteps = cycle / cyclesPerWearStep;
        for (var i = 0; i < wearSteps; i++)
        {
            mean += mean * wearFactor;
        }

        // Rounding to five decimals removes floating-point noise from the repeated multiplication
        // so the text matches a table name.
        mean = Math.Round(mean, 5, MidpointRounding.AwayFromZero);
        var tmpString = mean.ToString(System.Globalization.CultureInfo.InvariantCulture);
        // hotfix table with wrong name
        if (tmpString.Equals("0.25502"))
        {
            tmpString = "0.25503";
        }
        tableName += tmpString;
        return tableName;
    }

    /// <summary>
    /// Copies the Settings component's values into this controller after calling its
    /// setCurrentSettings; any nonzero errorMultiplier turns the error flag on.
    /// </summary>
    void setSettings()
    {
        // set settings like speed
        gameObject.GetComponent<Settings>().setCurrentSettings();
        speedMultiplier = gameObject.GetComponent<Settings>().animationSpeedMultiplier;
        stepTimeInSeconds = gameObject.GetComponent<Settings>().animationTimePerStep;
        isErrorMultiplierActive = gameObject.GetComponent<Settings>().errorMultiplier == 0 ? false : true;
        cycleToSimulate = gameObject.GetComponent<Settings>().cycle;
        dataSet = gameObject.GetComponent<Settings>().dataSet;
    }
    
    /* Public methods */

    public async Task startNewCycle()
    {
        // A start from a later step, as a pause leaves it, resumes there, so the deviation summed so
        // far stays.
        if (currentStep == 0)
        {
            gameObject.GetComponent<StatisticUpdater>().resetDeviation();
        }
        setSettings();
        // load current cycle
        await loadCycle(cycleToSimulate);
        await loadStdCycle();
        // delay until everyting is instantiate
        await Task.Delay(1000);
        // Update starts moving from the next frame; if currentStep is 0 it snaps to the first
        // pose.
        mode = MODE_RUNNING;
    }

    /// <summary>
    /// Update's running branches do nothing in pause mode, so the arm holds its pose and
    /// currentStep keeps its value.
    /// </summary>
    public void pauseCurrentCycle()
    {
        Debug.Log("pause");
        mode = MODE_PAUSE;
    }

    /// <summary>
    /// currentStep is set to 0 before the snap so the arm returns to the first recorded pose of the
    /// active cycle; this needs a cycle to be loaded already.
    /// </summary>
    public void resetCurrentCycle()
    {
        Debug.Log("reset");
        mode = MODE_NEUTRAL;
        currentStep = 0;
        setRobotToPosition();
        gameObject.GetComponent<StatisticUpdater>().resetDeviation();
    }

    /* private helpers */

    private void printStdVsSelectedCycle()
    {
        // Prints the first loaded cycle against the standard cycle for steps 0 to 72, one pair per
        // axis.
        for (int x = 0; x < 73; x++)
        {
            Debug.Log("Cycle " + x + ":");

            Debug.Log(allActionCycles[0].getFullCycleFromAxis(1)[x] + "  :  " + stdCycle.getFullCycleFromAxis(1)[x]);
            Debug.Log(allActionCycles[0].getFullCycleFromAxis(2)[x] + "  :  " + stdCycle.getFullCycleFromAxis(2)[x]);
            Debug.Log(allActionCycles[0].getFullCycleFromAxis(3)[x] + "  :  " + stdCycle.getFullCycleFromAxis(3)[x]);
            Debug.Log(allActionCycles[0].getFullCycleFromAxis(4)[x] + "  :  " + stdCycle.getFullCycleFromAxis(4)[x]);
            Debug.Log(allActionCycles[0].getFullCycleFromAxis(5)[x] + "  :  " + stdCycle.getFullCycleFromAxis(5)[x]);
            Debug.Log(allActionCycles[0].getFullCycleFromAxis(6)[x] + "  :  " + stdCycle.getFullCycleFromAxis(6)[x]);
            Debug.Log("");
        }
    }

    /// <summary>
    /// Adds to each axis the fraction of the current step's recorded angle change that this frame
    /// represents. For example, with a 0.5 s step interval and a 0.016 s frame, stepFraction = 0.032, so a 10°
    /// step adds 0.32° this frame. Summed over one interval, the additions approach the full
    /// recorded delta.
    /// </summary>
    private void moveRobotForGivenTime(float time)
    {
        // Same cycle choice as _setRobotToPosition, so interpolation and snapping read the same
        // data.
        ActionCycle toLoad;
        if (cycleToSimulate == -1)
        {
            toLoad = stdCycle;
        }
        else
        {
            toLoad = currentCycle;
        }

        // Dividing the frame time by the step interval makes the sum of fractions over one
        // interval close to 1, so the arm reaches the next recorded pose as the boundary arrives.
        float stepFraction = time / (stepTimeInSeconds / speedMultiplier);
        Debug.Log(currentStep);

        // Each axis delta is the recorded angle at currentStep minus the one before; currentStep
        // must be between 1 and the last recorded index.
        float a1Speed = (float) (toLoad.getFullCycleFromAxis(1)[currentStep] - toLoad.getFullCycleFromAxis(1)[currentStep - 1]);
        float a2Speed = (float) (toLoad.getFullCycleFromAxis(2)[currentStep] - toLoad.getFullCycleFromAxis(2)[currentStep - 1]);
        float a3Speed = (float) (toLoad.getFullCycleFromAxis(3)[currentStep] - toLoad.getFullCycleFromAxis(3)[currentStep - 1]);
        float a4Speed = (float) (toLoad.getFullCycleFromAxis(4)[currentStep] - toLoad.getFullCycleFromAxis(4)[currentStep - 1]);
        float a5Speed = (float) (toLoad.getFullCycleFromAxis(5)[currentStep] - toLoad.getFullCycleFromAxis(5)[currentStep - 1]);
        float a6Speed = (float) (toLoad.getFullCycleFromAxis(6)[currentStep] - toLoad.getFullCycleFromAxis(6)[currentStep - 1]);
        
        // Only the axis's own rotation component changes; the other two are written back
        // unchanged.
        axis1.transform.localEulerAngles = new Vector3(axis1.transform.localEulerAngles.x, axis1.transform.localEulerAngles.y + (a1Speed*stepFraction), axis1.transform.localEulerAngles.z);
        axis2.transform.localEulerAngles = new Vector3(axis2.transform.localEulerAngles.x, axis2.transform.localEulerAngles.y,axis2.transform.localEulerAngles.z + (a2Speed*stepFraction));
        axis3.transform.localEulerAngles = new Vector3(axis3.transform.localEulerAngles.x, axis3.transform.localEulerAngles.y, axis3.transform.localEulerAngles.z + (a3Speed*stepFraction));
        axis4.transform.localEulerAngles = new Vector3(axis4.transform.localEulerAngles.x + (a4Speed*stepFraction), axis4.transform.localEulerAngles.y, axis4.transform.localEulerAngles.z);
        axis5.transform.localEulerAngles = new Vector3(axis5.transform.localEulerAngles.x, axis5.transform.localEulerAngles.y + (a5Speed*stepFraction),axis5.transform.localEulerAngles.z);
        axis6.transform.localEulerAngles = new Vector3(axis6.transform.localEulerAngles.x, axis6.transform.localEulerAngles.y,axis6.transform.localEulerAngles.z + (a6Speed*stepFraction));
    }
    
    private void setRobotToPosition()
    {
        // Always snaps to currentStep of the active cycle; the cycle argument given is 0.
        _setRobotToPosition(0, currentStep);
    }

    /// <summary>
    /// Chooses stdCycle when cycleToSimulate is -1, otherwise currentCycle, and writes the recorded
    /// angle for the step directly into each axis's rotation component, with the same
    /// axis-to-component mapping as the per-frame move.
    /// </summary>
    private void _setRobotToPosition(int cycle, int step)
    {
        ActionCycle toLoad;
        if (cycleToSimulate == -1)
        {
            toLoad = stdCycle;
        }
        else
        {
            toLoad = currentCycle;
        }

        axis1.transform.localEulerAngles = new Vector3(axis1.transform.localEulerAngles.x,
            (float) toLoad.getFullCycleFromAxis(1)[step], axis1.transform.localEulerAngles.z);
        axis2.transform.localEulerAngles = new Vector3(axis2.transform.localEulerAngles.x,
            axis2.transform.localEulerAngles.y, (float) toLoad.getFullCycleFromAxis(2)[step]);
        axis3.transform.localEulerAngles = new Vector3(axis3.transform.localEulerAngles.x,
            axis3.transform.localEulerAngles.y, (float) toLoad.getFullCycleFromAxis(3)[step]);
        axis4.transform.localEulerAngles = new Vector3((float) toLoad.getFullCycleFromAxis(4)[step],
            axis4.transform.localEulerAngles.y, axis4.transform.localEulerAngles.z);
        axis5.transform.localEulerAngles = new Vector3(axis5.transform.localEulerAngles.x,
            (float) toLoad.getFullCycleFromAxis(5)[step], axis5.transform.localEulerAngles.z);
        axis6.transform.localEulerAngles = new Vector3(axis6.transform.localEulerAngles.x,
            axis6.transform.localEulerAngles.y, (float) toLoad.getFullCycleFromAxis(6)[step]);
    }

    /// <summary>
    /// Same snap as _setRobotToPosition but always reading stdCycle, regardless of cycleToSimulate.
    /// </summary>
    private void setRobotToPositionStd(int step)
    {
        axis1.transform.localEulerAngles = new Vector3(axis1.transform.localEulerAngles.x,
            (float) stdCycle.getFullCycleFromAxis(1)[step], axis1.transform.localEulerAngles.z);
        axis2.transform.localEulerAngles = new Vector3(axis2.transform.localEulerAngles.x,
            axis2.transform.localEulerAngles.y, (float) stdCycle.getFullCycleFromAxis(2)[step]);
        axis3.transform.localEulerAngles = new Vector3(axis3.transform.localEulerAngles.x,
            axis3.transform.localEulerAngles.y, (float) stdCycle.getFullCycleFromAxis(3)[step]);
        axis4.transform.localEulerAngles = new Vector3((float) stdCycle.getFullCycleFromAxis(4)[step],
            axis4.transform.localEulerAngles.y, axis4.transform.localEulerAngles.z);
        axis5.transform.localEulerAngles = new Vector3(axis5.transform.localEulerAngles.x,
            (float) stdCycle.getFullCycleFromAxis(5)[step], axis5.transform.localEulerAngles.z);
        axis6.transform.localEulerAngles = new Vector3(axis6.transform.localEulerAngles.x,
            axis6.transform.localEulerAngles.y, (float) stdCycle.getFullCycleFromAxis(6)[step]);
    }

    /// <summary>
    /// Loads the joint angles of cycle 0 into allActionCycles without TCP positions and without
    /// changing currentCycle.
    /// </summary>
    async Task test()
    {
        var ac = new ActionCycle();
        var client = new InfluxDBClient(host, userName, userpwd);
        var startCycle = 0;
        // With a mean of 0 and cycle 0, getTableName rounds to 0 and returns "mean_0".
        var tableName = getTableName(startCycle, 0);

        var queryResult =
            await client.QueryMultiSeriesAsync("robodata",
                "SELECT * FROM \"" + tableName + "\" WHERE cycle = '0' ORDER BY time ASC");

        for (var i = 0; i < queryResult.Count; i++)
        {
            for (var j = 0; j < queryResult[i].Entries.Count; j++)
            {
                ac.addNewRotationToAxis(0, Convert.ToDouble(queryResult[i].Entries[j].A1));
                ac.addNewRotationToAxis(1, Convert.ToDouble(queryResult[i].Entries[j].A2));
                ac.addNewRotationToAxis(2, Convert.ToDouble(queryResult[i].Entries[j].A3));
                ac.addNewRotationToAxis(3, Convert.ToDouble(queryResult[i].Entries[j].A4));
                ac.addNewRotationToAxis(4, Convert.ToDouble(queryResult[i].Entries[j].A5));
                ac.addNewRotationToAxis(5, Convert.ToDouble(queryResult[i].Entries[j].A6));
            }
        }

        allActionCycles.Add(ac);
    }

    /// <summary>
    /// For each loaded cycle, resets to the neutral pose, makes it current, snaps through steps 0
    /// to 72, and appends one CSV line per step. Because _setRobotToPosition reads stdCycle while
    /// cycleToSimulate is -1, the loaded cycles only drive the pose when a cycle is selected.
    /// </summary>
    void tcpPositionHelper()
    {
        var file = "tcpPositions_0.05.csv";
        var str = "";
        var timeId = 0;
        for (int x = 0; x < allActionCycles.Count; x++)
        {
            setNeutralPosition();
            currentCycle = allActionCycles[x];
            for (int i = 0; i < 73; i++)
            {
                _setRobotToPosition(x, i);
                // Line layout: measurement name, current UTC epoch in milliseconds, a running id
                // counted across all cycles, list index of the cycle (not its database cycle
                // number), step, then the TCP world x, y and z with five decimals.
                str = "tcp_positions_0.05," + EpochHelper.ToEpoch(DateTime.UtcNow, TimePrecision.Milliseconds) + "," + timeId + "," + x + "," + i +
                      "," + tcp.transform.position.x.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture) +
                      "," + tcp.transform.position.y.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture) +
                      "," + tcp.transform.position.z.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture);
                // AppendAllText adds to any existing file, so repeated runs extend it; the
                // relative path resolves against the process working directory.
                File.AppendAllText(file, str + Environment.NewLine);
                timeId++;
            }
        }
        
    }
    
    /// <summary>
    /// Writes the standard cycle's TCP position for steps 0 to 72 in the same line layout, with
    /// cycle field 0.
    /// </summary>
    void tcpPositionHelperStd()
    {
        Debug.Log("writing positions now");
        var file = "tcpPositionsStd.csv";
        var str = "";
        var timeId = 0;
        for (int i = 0; i < 73; i++)
        {
            setRobotToPositionStd(i);
            str = "tcp_positions_std," + EpochHelper.ToEpoch(DateTime.UtcNow, TimePrecision.Milliseconds) + "," + timeId + "," + 0 + "," + i + "," +
                  tcp.transform.position.x.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture) + "," +
                  tcp.transform.position.y.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture) + "," +
                  tcp.transform.position.z.ToString("0.00000", System.Globalization.CultureInfo.InvariantCulture);
            File.AppendAllText(file, str + Environment.NewLine);
            timeId++;
        }
    }

    /// <summary>
    /// Mirrors the playback cycle choice so callers compare positions from the cycle actually
    /// shown.
    /// </summary>
    public Vector3 getTcpPositionOfCurrentActionCycleForCurrentStep()
    {
        if (cycleToSimulate == -1)
        {
            return getTcpPositionOfStandardActionCycleForCurrentStep();
        }

        // Looks up the TCP position recorded for currentStep, which during playback is the step
        // the arm is moving toward.
        return currentCycle.getTcpPositionForStep(currentStep);
    }

    public Vector3 getTcpPositionOfStandardActionCycleForCurrentStep()
    {
        return stdCycle.getTcpPositionForStep(currentStep);
    }

    public void resetMean()
    {
        // Passes the request on to the Settings component on the same object.
        gameObject.GetComponent<Settings>().setMean();
    }

    /// <summary>
    /// Unlike the step snaps, this writes all three Euler components of every axis, giving the
    /// export a known starting pose.
    /// </summary>
    private void setNeutralPosition()
    {
        // Leading zeros in these literals are plain decimal, so 05 is 5 and 085 is 85.
        Vector3 robotPosition1 = new Vector3(-90, 0, 05);
        Vector3 robotPosition2 = new Vector3(085, -90, -70);
        Vector3 robotPosition3 = new Vector3(-5, 0, 80);
        Vector3 robotPosition4 = new Vector3(-10, 0, 180);
        Vector3 robotPosition5 = new Vector3(0, 0, 0);
        Vector3 robotPosition6 = new Vector3(0, -90, 0);

        axis1.transform.localEulerAngles = robotPosition1;
        axis2.transform.localEulerAngles = robotPosition2;
        axis3.transform.localEulerAngles = robotPosition3;
        axis4.transform.localEulerAngles = robotPosition4;
        axis5.transform.localEulerAngles = robotPosition5;
        axis6.transform.localEulerAngles = robotPosition6;
    }
}
