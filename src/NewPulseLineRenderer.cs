/*
 * Draws one scrolling monitor trace, chosen by LineNumber (0 lead V, 1 lead II, 2 pleth, 3 CO2),
 * on a LineRenderer laid out in this object's RectTransform. Each frame Update turns the time
 * since the last sample into a whole number of timeStep samples, reads each from the string
 * waveform tables on the shared StatHolderScript, adds CPR and cardioversion offsets to the ECG
 * and pleth lines, and fills the per-frame time and value buffers. UpdateFromPulse feeds each pair
 * to AddPoint, which slides older points left by the time gap, puts the newest at the right edge
 * and trims past the left edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Gaia;
using System;

public class NewPulseLineRenderer : MonoBehaviour
{

    // Start is called before the first frame update
    [Range(0.1f, 10f)]
    public float thickness = 1f;
    public Color color = Color.red;
    /// <summary>
    /// Values are clamped to yMin..yMax before drawing; ValueToY puts yMin at the rect's bottom and
    /// yMax at its top.
    /// </summary>
    public float yMax = 100;
    public float yMin = 0f;
    /// <summary>
    /// When true, a lone point is joined by a flat segment back to the left edge, so the trace
    /// spans the width from its first point.
    /// </summary>
    public bool traceInitialLine = true;
    public float xRange = 10; // the range of time, in seconds, shown on x-axis
    /// <summary>
    /// Start snaps timeStep to a multiple of 0.02 s.
    /// </summary>
    [Range(.02f, 2f)]
    public double timeStep = .02; // the time, in seconds, between two data 

    /// <summary>
    /// Clock of the last generated sample; it advances in whole timeSteps rather than jumping to
    /// Time.time, so the fraction left over carries into the next frame.
    /// </summary>
    private float previousTime;
    /// <summary>
    /// Time of the last point handed to AddPoint, which turns the gap to the next point into
    /// leftward shift.
    /// </summary>
    private float previousTimeV;
    LineRenderer lineRenderer;
    RectTransform T;
    private StatHolderScript statScript;
    /// <summary>
    /// Index into EcgIIHt, also used for EcgV5Ht, so that table needs at least as many entries; it
    /// wraps to 0 after Count - 1.
    /// </summary>
    public int m;
    public int o;
    /// <summary>
    /// Index into Co2Ht on the connected CO2 path and into CvpHt while disconnected.
    /// </summary>
    public int q;
    public int LineNumber;
    /// <summary>
    /// Per-frame buffers that Update clears and refills whenever a sample is due; entry n of
    /// timeSamples is the time of entry n here.
    /// </summary>
    FloatList valuesTable; 
    FloatList timeSamples;
    public float prevheartrate;
    public float heartrate;
    public float heartratechange;
    public float DimTimer;
    /// <summary>
    /// Counts CO2 samples: starting at 0, the first three repeat the held value, then every third
    /// sample reads a new one and the count drops back to 1.
    /// </summary>
    public int simRespCount;
    public int simRespCurrentPoint;
    public int simRespNpoints;
    public int simRespRate;
    int[] simCo2Ht = new int[3];
    int simCo21;
    int simCo22;
    string[] simCo2Line = new string[251];
    public float etco2PeakValue;
    private float timeElapsed;
    private double numberOfDataPointsNeeded;
    public AudioSource BeepSound;
    public float PeakBeep;

    /// <summary>
    /// Runs before OnEnable, which switches lineRenderer on and so needs it built here.
    /// </summary>
    void Awake()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
        InitInnerComponents();
    }
    void Start()
    {
        etco2PeakValue = 0f;
        simRespCount = 0;
        simRespCurrentPoint = 0;
        simRespNpoints = 0;
        simRespRate = 0;
        prevheartrate = 0f;
        DimTimer = 0;
        PeakBeep = 0;
        // Snaps to the nearest multiple of 0.02 s: 0.045 gives round(2.25) = 2, so 0.04.
        timeStep = Math.Round(timeStep / 0.02) * 0.02;
        m = 0;
        o = 0;
        q = 0;
        // Keeps the range the right way round for ValueToY, which divides by yMax - yMin; a
        // reversed range becomes yMin to yMin + 0.1.
        if (yMax < yMin)
            yMax = yMin + 0.1f;
        // DeltaTimeToDeltaX divides by xRange, so zero or negative becomes 0.1 s.
        if (xRange <= 0)
            xRange = 0.1f;
        UpdateLineProperties();
        // Outside play mode, draws one mid-range point, which traceInitialLine stretches into a
        // flat line.
        if (!Application.isPlaying)
            TracePlaceholderLine();
        previousTime = Time.time;
        previousTimeV = 0f;
        valuesTable = new FloatList();
        timeSamples = new FloatList();
        timeElapsed = 0;
		numberOfDataPointsNeeded = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (statScript.ECGConnected == true)
        {
            if ((LineNumber == 0) || (LineNumber == 1) || (LineNumber == 2))
            {
                timeElapsed = Time.time - previousTime; 

                // With less than one step due, nothing is added and previousTime stays put, so the
                // time piles up for a later frame.
                if (timeElapsed < timeStep)
                {
                    return;
                }
                // For example, 0.033 s elapsed at a 0.02 s step gives round(1.65) = 2 samples;
                // previousTime then moves 0.04 s, ending 0.007 s ahead, which the next frame's
                // elapsed time absorbs.
                numberOfDataPointsNeeded = Math.Round(timeElapsed / timeStep);
                timeSamples.Clear();
                valuesTable.Clear();
                for (int n = 0; n < numberOfDataPointsNeeded; n++)
                {
                    // Pre-increment wrap: from a start of 0 the first sample reads index 1,
                    // indexes run up to Count - 1, then return to 0.
                    if (m >= statScript.EcgIIHt.Count - 1)
                    {
                        m = 0;
                    }
                    else
                    {
                        m++;
                    }
                    if (o >= statScript.SpHt.Count - 1)
                    {
                        o = 0;
                    }
                    else
                    {
                        o++;
                    }
                    // Each sample is stamped one step after the last, so sample times stay evenly
                    // spaced whatever the frame rate.
                    previousTime = previousTime + (float)timeStep;
                    timeSamples.Add(previousTime);
                    int tempcpr = 0; //per beat cpr value
                    // CPR and zap counters live on the shared script; only lead V (line 0) moves
                    // them on, once per sample, and the other traces read them.
                    if (statScript.simHemoCprCount > 0)
                    {
                        // Counts 1-59 read cprHt[count], 60-119 and 120-179 restart at cprHt[1],
                        // and 180-239 add nothing; count 75 reads cprHt[16].
                        if (statScript.simHemoCprCount < 60)
                        {
                            tempcpr = -statScript.cprHt[statScript.simHemoCprCount];
                        }
                        else if (statScript.simHemoCprCount < 120)
                        {
                            tempcpr = -statScript.cprHt[statScript.simHemoCprCount - 59];
                        }
                        else if (statScript.simHemoCprCount < 180)
                        {
                            tempcpr = -statScript.cprHt[statScript.simHemoCprCount - 119];
                        }
                        else if (statScript.simHemoCprCount < 240)
                        {
                            tempcpr = 0;
                        }
                        if (LineNumber == 0) statScript.simHemoCprCount = statScript.simHemoCprCount + 1;
                        // Wraps to 1, not 0, so the cycle keeps repeating until another path sets
                        // the count to 0.
                        if (statScript.simHemoCprCount == 240)
                        {
                            statScript.simHemoCprCount = 1;

                        }
                    }
                    //Cardiover
                    int tempcov = 0; //per beat cov value
                    if (statScript.simHemoZapCount > 0)
                    {
                        // An active cardioversion cancels CPR for every trace.
                        statScript.simHemoCprCount = 0;
                        if (statScript.simHemoZapCount < 20)
                        {
                            tempcov = 0;
                        }
                        else if (statScript.simHemoZapCount == 20)
                        {
                            tempcov = 0;
                            // At count 20 with sync on, the count is held at 19 while the tag at
                            // simHemoCurrentPoint is below 3; lead V's increment brings it back to
                            // 20, so the check repeats each sample until the tag allows it.
                            if (statScript.userSyncFlag == true && int.Parse(statScript.EcgTag[statScript.simHemoCurrentPoint]) < 3)
                            {
                                statScript.simHemoZapCount = 19;
                            }
                            else
                            {
                                statScript.simHemoZapCount = 21;
                            }
                        }
                        else if (statScript.simHemoZapCount == 21)
                        {
                            // Counts 21 to 69 pull the trace down by 30, which is 1 unit after the
                            // ECG division by 30.
                            tempcov = -30;
                        }
                        else if (statScript.simHemoZapCount < 70)
                        {
                            tempcov = -30;
                        }
                        else if (statScript.simHemoZapCount < 141)
                        {
                            // Counts 70-140 read zapHt[1] to zapHt[71]; count 100 reads zapHt[31].
                            // Reaching 141 ends the cardioversion.
                            tempcov = -statScript.zapHt[statScript.simHemoZapCount - 69];
                        }
                        if (LineNumber == 0) statScript.simHemoZapCount = statScript.simHemoZapCount + 1;
                        if (statScript.simHemoZapCount == 141)
                        {
                            statScript.simHemoZapCount = 0;
                        }
                    }


                    //Lead V
                    if ((LineNumber == 0) && (statScript.ECGCheckbox.GetComponent<Toggle>().isOn == true) && statScript.ECGConnected == true)
                    {
                        // The two branches below together negate the sample: 45 becomes -45 and
                        // -60 becomes 60.
                        var sample = int.Parse(statScript.EcgV5Ht[m]);
                        if (sample > 0)
                        {
                            sample = -sample;
                        }
                        else
                        {
                            sample = Mathf.Abs(sample);
                        }
                        // The offsets share the table's units and are then divided by 30: a table
                        // entry of -60 with no CPR or zap gives 2.
                        var normval = ((sample + tempcpr + tempcov) / 30f);
                        if (normval > yMax)
                        {
                            normval = yMax;
                        }
                        else if (normval < yMin)
                        {
                            normval = yMin;
                        }
                        valuesTable.Add(normval);


                    }
                    else if ((LineNumber == 0))
                    {
                        // With the checkbox off the lead still scrolls, at 0, which is clamped to
                        // yMin when drawn.
                        valuesTable.Add(0f);
                    }

                    //Lead II
                    if ((LineNumber == 1) && (statScript.ECGCheckbox.GetComponent<Toggle>().isOn == true) && statScript.ECGConnected == true)
                    {
                        var sample = int.Parse(statScript.EcgIIHt[m]);
                        if (sample > 0)
                        {
                            sample = -sample;
                        }
                        else
                        {
                            sample = Mathf.Abs(sample);
                        }
                        var normval = ((sample + tempcpr + tempcov) / 30f);
                        if (normval > yMax)
                        {
                            normval = yMax;
                        }
                        else if (normval < yMin)
                        {
                            normval = yMin;
                        }
                        valuesTable.Add(normval);
                    }
                    else if ((LineNumber == 1))
                    {
                        valuesTable.Add(0f);
                    }

                    //Pleth BEAT BY BEAT
                    if ((LineNumber == 2) && (statScript.SPO2Checkbox.GetComponent<Toggle>().isOn == true) && statScript.ECGConnected == true)
                    {
                        //  Spo2
                        var normval = Mathf.Abs(int.Parse(statScript.SpHt[o])) + tempcpr + tempcov + 73f;
                        // Unlike the ECG leads, this is not divided by 30: an entry of -10 with no
                        // CPR or zap gives 10 + 73 = 83.
                        if (normval > yMax)
                        {
                            normval = yMax;
                        }
                        else if (normval < yMin)
                        {
                            normval = yMin;
                        }
                        valuesTable.Add(normval);
                    }
                    else if ((LineNumber == 2))
                    {
                        valuesTable.Add(0f);
                    }
                }
            }
            else if ((LineNumber == 3))
            {
                timeElapsed = Time.time - previousTime;

                if (timeElapsed < timeStep)
                {
                    return;
                }
                numberOfDataPointsNeeded = Math.Round(timeElapsed / timeStep);
                timeSamples.Clear();
                valuesTable.Clear();
                for (int n = 0; n < numberOfDataPointsNeeded; n++)
                {

                    //CO2
                    if ((LineNumber == 3) && (statScript.ETCO2Checkbox.GetComponent<Toggle>().isOn == true) && (statScript.OxygenNoSO2CheckBox.GetComponent<Toggle>().isOn == false) && statScript.userOxygenFlow > 0)
                    {

                        // A flow rate alone is not enough; one of nasal, mask or bag-mask must
                        // also be ticked, or the line scrolls at 0.
                        if ((statScript.OxygenNasalCheckBox.GetComponent<Toggle>().isOn == true) || (statScript.OxygenMaskCheckBox.GetComponent<Toggle>().isOn == true) || (statScript.OxygenBagMaskCheckBox.GetComponent<Toggle>().isOn == true))
                        {
                            // With an empty RespPointCount, the line scrolls flat.
                            if (statScript.RespPointCount.Count > 0)
                            {
                                previousTime = previousTime + (float)timeStep;
                                timeSamples.Add(previousTime);

                                // Only every third sample reads Co2Ht, so the CO2 table is read at
                                // a third of the sample rate.
                                if (simRespCount == 3)
                                {
                                    simRespCount = 1;
                                    int tempcpr = 0; //per beat cpr value
                                    if (statScript.simHemoCprCount > 0)
                                    {
                                        if (statScript.simHemoCprCount < 60)
                                        {
                                            tempcpr = -statScript.cprHt[statScript.simHemoCprCount];
                                        }
                                        else if (statScript.simHemoCprCount < 120)
                                        {
                                            tempcpr = -statScript.cprHt[statScript.simHemoCprCount - 59];
                                        }
                                        else if (statScript.simHemoCprCount < 180)
                                        {
                                            tempcpr = -statScript.cprHt[statScript.simHemoCprCount - 119];
                                        }
                                        else if (statScript.simHemoCprCount < 240)
                                        {
                                            tempcpr = 0;
                                        }
                                        if (LineNumber == 0) statScript.simHemoCprCount = statScript.simHemoCprCount + 1;
                                        if (statScript.simHemoCprCount == 240)
                                        {
                                            statScript.simHemoCprCount = 1;

                                        }
                                    }
                                    //Cardiover
                                    int tempcov = 0; //per beat cov value
                                    if (statScript.simHemoZapCount > 0)
                                    {
                                        // The CO2 line never reads tempcpr or tempcov, and leaves
                                        // moving the counters on to lead V.
                                        statScript.simHemoCprCount = 0;
                                        if (statScript.simHemoZapCount < 20)
                                        {
                                            tempcov = 0;
                                        }
                                        else if (statScript.simHemoZapCount == 20)
                                        {
                                            tempcov = 0;
                                            if (statScript.userSyncFlag == true && int.Parse(statScript.EcgTag[statScript.simHemoCurrentPoint]) < 3)
                                            {
                                                statScript.simHemoZapCount = 19;
                                            }
                                            else
                                            {
                                                statScript.simHemoZapCount = 21;
                                            }
                                        }
                                        else if (statScript.simHemoZapCount == 21)
                                        {
                                            tempcov = -30;
                                        }
                                        else if (statScript.simHemoZapCount < 70)
                                        {
                                            tempcov = -30;
                                        }
                                        else if (statScript.simHemoZapCount < 141)
                                        {
                                            tempcov = -statScript.zapHt[statScript.simHemoZapCount - 69];
                                        }
                                        if (LineNumber == 0) statScript.simHemoZapCount = statScript.simHemoZapCount + 1;
                                        if (statScript.simHemoZapCount == 141)
                                        {
                                            statScript.simHemoZapCount = 0;
                                        }
                                    }


                                    // q only moves on new CO2 values, so held samples do not use
                                    // up table entries.
                                    if (q >= statScript.Co2Ht.Count - 1)
                                    {
                                        q = 0;
                                    }
                                    else
                                    {
                                        q++;
                                    }
                                    //Create a new line 
                                    simCo21 = simCo22;
                                    // Scaled and rounded to a whole number: an entry of 702 with
                                    // prpEtCO2 of 1 gives (18 + 702) / 40 = 18.
                                    simCo22 = int.Parse(System.Math.Round((18f + (int.Parse(statScript.Co2Ht[q]) * statScript.prpEtCO2)) / 40f, 0).ToString());
                                    var normval = (float)Math.Abs(simCo22);
                                    if (normval > yMax)
                                    {
                                        normval = yMax;
                                    }
                                    else if (normval < yMin)
                                    {
                                        normval = yMin;
                                    }
                                    valuesTable.Add(normval);
                                }
                                else
                                {
                                    // The held sample repeats the latest value, simCo22.
                                    valuesTable.Add(Math.Abs(simCo22));

                                    simRespCount = simRespCount + 1;
                                }
                            }
                            else
                            {
                                // Each flat path still stamps a time, so the trace keeps scrolling
                                // at the same speed.
                                previousTime = previousTime + (float)timeStep;
                                timeSamples.Add(previousTime);
                                valuesTable.Add(0f);
                            }
                        }
                        else
                        {
                            previousTime = previousTime + (float)timeStep;
                            timeSamples.Add(previousTime);
                            valuesTable.Add(0f);
                        }
                    }
                    else if ((LineNumber == 3))
                    {
                        previousTime = previousTime + (float)timeStep;
                        timeSamples.Add(previousTime);
                        valuesTable.Add(0f);
                    }
                }
            }
            if (valuesTable.Count > 0)
            {
                UpdateFromPulse(timeSamples, valuesTable);

            }
        }

        else
        {
            // While disconnected, every trace advances its indexes and draws zeros, so the tables
            // keep moving while the trace shows a flat line.
            float realtime = Time.time - previousTime;
            if (realtime < timeStep)
            {
                return;
            }
            double timepoints = Math.Round(realtime / timeStep);
            timeSamples.Clear();
            valuesTable.Clear();
            for (int n = 0; n < timepoints; n++)
            {
                if (m >= statScript.EcgIIHt.Count - 1)
                {
                    m = 0;
                }
                else
                {
                    m++;
                }
                if (o >= statScript.SpHt.Count - 1)
                {
                    o = 0;
                }
                else
                {
                    o++;
                }
                // q wraps on CvpHt here, while the CO2 path wraps it on Co2Ht.
                if (q >= statScript.CvpHt.Count - 1)
                {
                    q = 0;
                }
                else
                {
                    q++;
                }
                previousTime = previousTime + (float)timeStep;
                timeSamples.Add(previousTime);
                valuesTable.Add(0f);
            }
            if (valuesTable.Count > 0)
            {
                UpdateFromPulse(timeSamples, valuesTable);
            }
        }
    }
    /// <summary>
    /// Waits 4 s, keeps the largest t as etco2PeakValue and appends t0 and t to valuesTable, then
    /// after 4 more seconds redraws the buffers. Those buffers are shared with Update, which clears
    /// them on each frame that a sample is due.
    /// </summary>
    IEnumerator ETCo2Time(float t0, float t)
    {

        yield return new WaitForSeconds(4);
        print("CO2: " + t0 + " : " + t);

        if (t > etco2PeakValue)
            etco2PeakValue = t;
        valuesTable.Add(t0);
        valuesTable.Add(t);

        if (valuesTable.Count > 0)
        {
            yield return new WaitForSeconds(4);
            UpdateFromPulse(timeSamples, valuesTable);


        }
    }

    void OnEnable()
    {
        lineRenderer.enabled = true;
    }

    void OnDisable()
    {
        lineRenderer.enabled = false;
    }

    void OnValidate()
    {
    }

    void InitInnerComponents()
    {
        // The cast fails unless this object has a RectTransform, whose rect sets the trace's size.
        T = (RectTransform)transform;
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        // A LineRenderer already on the object is reused with its own material; one added here
        // gets a Sprites/Default material.
        if (!lineRenderer)
        {
            print("********************AddInitInnerComponents: " );
            lineRenderer = gameObject.AddComponent<LineRenderer>();
            lineRenderer.hideFlags = HideFlags.HideInInspector;
            lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        }
        else
        {
            print("********************InitInnerComponents Exist: ");
        }

        lineRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        lineRenderer.receiveShadows = false;
        lineRenderer.allowOcclusionWhenDynamic = false;
        // Local space, so point coordinates are in the RectTransform's rect units, as AddPoint
        // computes them.
        lineRenderer.useWorldSpace = false;
        lineRenderer.alignment = LineAlignment.TransformZ;
        lineRenderer.sortingOrder = 1;
        lineRenderer.positionCount = 0;
    }

    /// <summary>
    /// Resets the line to one mid-range point; with traceInitialLine it also gets a flat segment to
    /// the left edge.
    /// </summary>
    void TracePlaceholderLine()
    {
        if (!lineRenderer)
            return;
        lineRenderer.positionCount = 0;
        float val = (yMax + yMin) / 2;
        AddPoint(0, val);
    }

    /// <summary>
    /// Draws one point per entry of times, oldest first; values needs at least as many entries.
    /// </summary>
    void UpdateFromPulse(FloatList times, FloatList values)
    {
      if (values.Count > 0)
      {
            for (int n = 0; n < times.Count; n++)
            {
                AddPoint(times.Get(n), values.Get(n));
            }
      }
    }
    void UpdateFromPulseNew(float times, float values)
    {
        AddPoint(times, values);      
    }


    /// <summary>
    /// Called only from Start, so later changes to thickness or color show only if this runs again.
    /// </summary>
    void UpdateLineProperties()
    {
        if (!lineRenderer)
            return;
        // Width scales with the rect's height: thickness 1 on a rect 200 units high gives a width
        // of 2.
        lineRenderer.widthMultiplier = thickness / 100f * T.rect.height;
        lineRenderer.startColor = color;
        lineRenderer.endColor = color;
    }

    /// <summary>
    /// Index 0 holds the newest point at the right edge, and higher indexes are older points
    /// further left; each call shifts all old points, adds the new one and trims the oldest past
    /// the left edge.
    /// </summary>
    void AddPoint(float t, float val)
    {
        lineRenderer.positionCount++;

        // calculate the new x position for all the old points
        float deltaTime = t - previousTimeV;
        previousTimeV = t;
        // With xRange 10 and width 400, a 0.02 s gap shifts points 0.8 units, so a point crosses
        // the whole width in 10 s.
        float deltaX = DeltaTimeToDeltaX(deltaTime);

        // Copying from n - 1 into n, from the top down, moves every point one slot older, fills
        // the slot just added at the end, and never overwrites a point before it is read.
        for (int n = lineRenderer.positionCount - 1; n > 0; n--)
        {
            var p = lineRenderer.GetPosition(n - 1);
            p.x -= deltaX;
            lineRenderer.SetPosition(n, p);
        }

        // add the new point 
        float x = (1 - T.pivot.x) * T.rect.width;
        float y = ValueToY(Mathf.Clamp(val, yMin, yMax));
        // This is the right edge in local coordinates: pivot.x 0.5 and width 400 give x = 200.
        lineRenderer.SetPosition(0, new Vector3(x, y));

        // check if we should cut off the last point
        float edge = -T.pivot.x * T.rect.width;
        // Walks from the oldest point and stops at the first one still on screen; point 0 is never
        // removed.
        for (int n = lineRenderer.positionCount - 1; n > 0; n--)
        {
            var p1 = lineRenderer.GetPosition(n);
            if (p1.x >= edge)
                break;

            // p1 was over the edge
            var p2 = lineRenderer.GetPosition(n - 1);
            // Here p1 is left of the edge and p2 right of it, so p2.x - p1.x is never zero in the
            // slope.
            if (p2.x > edge)
            {
                // p2 is still on-screen 
                // clamp p1 to the edge of the screen
                // take the line segment from p1 to p2
                // slope = (y1 - y2) / (x1 - x2)
                float slope = (p2.y - p1.y) / (p2.x - p1.x);
                // y intercept = y - (slope * x)
                float y0 = p1.y - slope * p1.x;
                // The point is moved along its segment to the edge: p1 (-210, 0) and p2 (-190, 20)
                // give slope 1 and y = 10 at edge -200.
                p1.x = edge;
                p1.y = slope * edge + y0;
                lineRenderer.SetPosition(n, p1);
                break;
            }
            else
            {
                // both points are off screen
                // reduce line point count 
                lineRenderer.positionCount--;
            }
        }

        // manage a special area for the initial line
        // this area doesn't delete points until after x reaches 0
        if (lineRenderer.positionCount == 1 && traceInitialLine)
        {
            lineRenderer.positionCount++;
            lineRenderer.SetPosition(1, new Vector3(edge, y));
        }
    }

    float DeltaTimeToDeltaX(float t)
    {
        return (t / xRange) * T.rect.width;
    }

    /// <summary>
    /// With yMin 0, yMax 100, pivot.y 0.5 and height 200, a value of 75 gives (0.75 - 0.5) * 200 =
    /// 50.
    /// </summary>
    float ValueToY(float val)
    {
        return ((val - yMin) / (yMax - yMin) - T.pivot.y) * T.rect.height;
    }
    /// <summary>
    /// Waits 0.1 s, then redraws timeSamples and valuesTable as they stand at that moment.
    /// </summary>
    public IEnumerator CreatePoints(FloatList times, FloatList values)
    {
        yield return new WaitForSeconds(.1f);
        UpdateFromPulse(timeSamples, valuesTable);
    }





}
