/*
 * Records one motion cycle as six per-axis lists of rotation values and one list of tool
 * positions. These are filled step by step and read back either by step index or as a whole axis
 * list. Writing and reading use different axis numbering, and a length mismatch between the axis
 * lists is only logged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionCycle
{
    List<double> fullyCycleAxis1;
    List<double> fullyCycleAxis2;
    List<double> fullyCycleAxis3;
    List<double> fullyCycleAxis4;
    List<double> fullyCycleAxis5;
    List<double> fullyCycleAxis6;
    List<Vector3> tcpPosition;

    public ActionCycle()
    {
        fullyCycleAxis1 = new List<double>();
        fullyCycleAxis2 = new List<double>();
        fullyCycleAxis3 = new List<double>();
        fullyCycleAxis4 = new List<double>();
        fullyCycleAxis5 = new List<double>();
        fullyCycleAxis6 = new List<double>();
        tcpPosition = new List<Vector3>();
    }

    /// <summary>
    /// Takes axis 0 to 5, so axis 0 appends to fullyCycleAxis1; any other value only logs a
    /// message, and the rotation is dropped.
    /// </summary>
    public void addNewRotationToAxis(int axis, double rotation)
    {
        switch (axis)
        {
            case 0: fullyCycleAxis1.Add(rotation); break;
            case 1: fullyCycleAxis2.Add(rotation); break;
            case 2: fullyCycleAxis3.Add(rotation); break;
            case 3: fullyCycleAxis4.Add(rotation); break;
            case 4: fullyCycleAxis5.Add(rotation); break;
            case 5: fullyCycleAxis6.Add(rotation); break;
            default: Debug.Log("you fucked up"); break;
        }
    }

    public void addNewTcpPosition(Vector3 tcp)
    {
        tcpPosition.Add(tcp);
    }

    public Vector3 getTcpPositionForStep(int step)
    {
        // Step must lie in 0 to Count-1, otherwise the List indexer throws
        // ArgumentOutOfRangeException.
        return tcpPosition[step];
    }

    public List<double> getFullCycleFromAxis(int axis)
    {
        // A length mismatch is only logged; the requested list is still returned.
        if (fullyCycleAxis1.Count != fullyCycleAxis2.Count || fullyCycleAxis1.Count != fullyCycleAxis3.Count
                || fullyCycleAxis1.Count != fullyCycleAxis4.Count || fullyCycleAxis1.Count != fullyCycleAxis5.Count
                || fullyCycleAxis1.Count != fullyCycleAxis6.Count)
        {
            Debug.Log("Cycles haben nicht die gleiche laenge!!!!");
        }

        // Takes axis 1 to 6, unlike addNewRotationToAxis. The stored list itself is returned, so
        // changes made by the caller alter the recorded cycle, and any other value yields null.
        switch (axis)
        {
            case 1: return fullyCycleAxis1;
            case 2: return fullyCycleAxis2;
            case 3: return fullyCycleAxis3;
            case 4: return fullyCycleAxis4;
            case 5: return fullyCycleAxis5;
            case 6: return fullyCycleAxis6;
            default: Debug.Log("you fucked up"); return null;
        }
    }


}
