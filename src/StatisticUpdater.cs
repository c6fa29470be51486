/*
 * In Play mode, refreshes text and colour widgets every frame from the MovementController on the
 * same GameObject. It shows the six axis angles, the tcp position, and the distance between the
 * current and standard cycle positions for the current step. setMeanDeviation adds the latest
 * deviation to a running sum, and resetDeviation clears that sum.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StatisticUpdater : MonoBehaviour
{
    public Text a1, a2, a3, a4, a5, a6, tcp, deviation, meanDeviation;
    /// <summary>
    /// currentDeviation is overwritten every Play frame. sumDeviation only grows through
    /// setMeanDeviation.
    /// </summary>
    private float currentDeviation, sumDeviation;
    private int lastCycle = 0;
    public Image imgA1, imgA2, imgA3, imgA4, imgA5, imgA6;
    private Vector3 tcp_current, tcp_std;

    void Start()
    {

    }

    void Update()
    {
        if (gameObject.GetComponent<MovementController>().mode == (int)Constants.Mode.Play)
        {
            updateStatistic();
        }
    }

    private void updateStatistic()
    {
        tcp_current = gameObject.GetComponent<MovementController>().getTcpPositionOfCurrentActionCycleForCurrentStep();
        tcp_std = gameObject.GetComponent<MovementController>().getTcpPositionOfStandardActionCycleForCurrentStep();
        // The scene-space distance is scaled by 1000 before display and before it is added to the
        // sum.
        currentDeviation = Vector3.Distance(tcp_current, tcp_std) * 1000.0f;
        // Each axis shows a different Euler component of its local rotation. Unity reports these
        // angles in the 0 to 360 range, so a small negative rotation appears near 360.
        a1.text = gameObject.GetComponent<MovementController>().axis1.transform.localEulerAngles.y.ToString("0.00");
        a2.text = gameObject.GetComponent<MovementController>().axis2.transform.localEulerAngles.z.ToString("0.00");
        a3.text = gameObject.GetComponent<MovementController>().axis3.transform.localEulerAngles.z.ToString("0.00");
        a4.text = gameObject.GetComponent<MovementController>().axis4.transform.localEulerAngles.x.ToString("0.00");
        a5.text = gameObject.GetComponent<MovementController>().axis5.transform.localEulerAngles.y.ToString("0.00");
        a6.text = gameObject.GetComponent<MovementController>().axis6.transform.localEulerAngles.z.ToString("0.00");
        tcp.text = "x: " + gameObject.GetComponent<MovementController>().tcp.transform.position.x.ToString("0.00000") + "\ny: " + gameObject.GetComponent<MovementController>().tcp.transform.position.y.ToString("0.00000") + "\nz: " + gameObject.GetComponent<MovementController>().tcp.transform.position.z.ToString("0.00000");
        deviation.text = currentDeviation.ToString("0.00000");
        setImageColor();
    }

    private void setImageColor()
    {
        // Each axis's current-cycle value at currentStep is divided by the standard-cycle value at
        // the same step. The result minus 1 is the relative deviation, taken as an absolute value.
        double diffA1 = System.Math.Abs(gameObject.GetComponent<MovementController>().currentCycle.getFullCycleFromAxis(1)[gameObject.GetComponent<MovementController>().currentStep] / gameObject.GetComponent<MovementController>().stdCycle.getFullCycleFromAxis(1)[gameObject.GetComponent<MovementController>().currentStep] - 1.0);
        double diffA2 = System.Math.Abs(gameObject.GetComponent<MovementController>().currentCycle.getFullCycleFromAxis(2)[gameObject.GetComponent<MovementController>().currentStep] / gameObject.GetComponent<MovementController>().stdCycle.getFullCycleFromAxis(2)[gameObject.GetComponent<MovementController>().currentStep] - 1.0);
        double diffA3 = System.Math.Abs(gameObject.GetComponent<MovementController>().currentCycle.getFullCycleFromAxis(3)[gameObject.GetComponent<MovementController>().currentStep] / gameObject.GetComponent<MovementController>().stdCycle.getFullCycleFromAxis(3)[gameObject.GetComponent<MovementController>().currentStep] - 1.0);
        double diffA4 = System.Math.Abs(gameObject.GetComponent<MovementController>().currentCycle.getFullCycleFromAxis(4)[gameObject.GetComponent<MovementController>().currentStep] / gameObject.GetComponent<MovementController>().stdCycle.getFullCycleFromAxis(4)[gameObject.GetComponent<MovementController>().currentStep] - 1.0);
        double diffA5 = System.Math.Abs(gameObject.GetComponent<MovementController>().currentCycle.getFullCycleFromAxis(5)[gameObject.GetComponent<MovementController>().currentStep] / gameObject.GetComponent<MovementController>().stdCycle.getFullCycleFromAxis(5)[gameObject.GetComponent<MovementController>().currentStep] - 1.0);
        double diffA6 = System.Math.Abs(gameObject.GetComponent<MovementController>().currentCycle.getFullCycleFromAxis(6)[gameObject.GetComponent<MovementController>().currentStep] / gameObject.GetComponent<MovementController>().stdCycle.getFullCycleFromAxis(6)[gameObject.GetComponent<MovementController>().currentStep] - 1.0);
        imgA1.color = chooseColor(diffA1);
        imgA2.color = chooseColor(diffA2);
        imgA3.color = chooseColor(diffA3);
        imgA4.color = chooseColor(diffA4);
        imgA5.color = chooseColor(diffA5);
        imgA6.color = chooseColor(diffA6);
    }

    private Color chooseColor(double diff)
    {
        // Scaling by 100 turns the relative deviation into a percentage. Current 90.4 against
        // standard 90 gives 0.444%, which is green. Below 1% is yellow, and anything else,
        // including NaN, is red because both comparisons fail.
        diff *= 100.0;
        if(diff < 0.5)
        {
            return Color.green;
        }
        else if(diff < 1.0)
        {
            return Color.yellow;
        }
        else
        {
            return Color.red;
        }
    }

    public void resetDeviation()
    {
        sumDeviation = 0.0f;
    }

    /// <summary>
    /// Adds the most recent deviation and divides by step, so this assumes one call per step since
    /// the last reset. A step of 0 gives a non-finite result.
    /// </summary>
    public void setMeanDeviation(int step)
    {
        sumDeviation += currentDeviation;
        meanDeviation.text = (sumDeviation/step).ToString("0.00000");
    }
}
