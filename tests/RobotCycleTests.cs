using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The viewer's jobs through the scene that the example builds, against the seed of db/start.sh. One class,
/// so that the tests, which share the engine's Time, run one after another.
/// </summary>
public class RobotCycleTests
{
    private static RobotScene typed(params string[] actions)
    {
        var scene = new RobotScene();
        foreach (var action in actions)
        {
            scene.act(action);
        }
        return scene;
    }

    private static RobotScene started(int dataSet, int cycle)
    {
        var scene = typed("dataSet " + dataSet, "cycle " + cycle, "timePerStep 0.1");
        clickStart(scene);
        return scene;
    }

    /// <summary>
    /// Clicks start and waits until the replay runs.
    /// </summary>
    private static void clickStart(RobotScene scene)
    {
        scene.act("start");
        Assert.True(SpinWait.SpinUntil(() => scene.movement.mode == (int) Constants.Mode.Play, 10000));
    }

    /// <summary>
    /// Frames 0.05 s apart: the first comes before the first step boundary at 1 s, then every other frame
    /// crosses one.
    /// </summary>
    private static void runUntil(RobotScene scene, Func<bool> done)
    {
        for (var i = 0; i < 1000 && !done(); i++)
        {
            scene.frame(Time.time + 0.05f);
        }
    }

    private static void assertAxesOnStep(MovementController movement, ActionCycle cycle, int step, double tolerance = 0)
    {
        Assert.Equal((float) cycle.getFullCycleFromAxis(1)[step], movement.axis1.transform.localEulerAngles.y, tolerance);
        Assert.Equal((float) cycle.getFullCycleFromAxis(2)[step], movement.axis2.transform.localEulerAngles.z, tolerance);
        Assert.Equal((float) cycle.getFullCycleFromAxis(3)[step], movement.axis3.transform.localEulerAngles.z, tolerance);
        Assert.Equal((float) cycle.getFullCycleFromAxis(4)[step], movement.axis4.transform.localEulerAngles.x, tolerance);
        Assert.Equal((float) cycle.getFullCycleFromAxis(5)[step], movement.axis5.transform.localEulerAngles.y, tolerance);
        Assert.Equal((float) cycle.getFullCycleFromAxis(6)[step], movement.axis6.transform.localEulerAngles.z, tolerance);
    }

    [Fact]
    public void meanFollowsTheTypedDataSetAndCycle()
    {
        var scene = typed("dataSet 1", "cycle 250", "mean");
        Assert.Equal("0.25503", scene.settings.meanOutput.text);
        // An empty field keeps the default dataset 0; out of range, it falls back to 0, not to the last value.
        scene.act("dataSet");
        scene.act("cycle 150");
        scene.act("mean");
        Assert.Equal("0.05050", scene.settings.meanOutput.text);
        scene.act("dataSet 1");
        scene.act("mean");
        scene.act("dataSet 7");
        scene.act("cycle 10000");
        scene.act("mean");
        Assert.Equal("0.05000", scene.settings.meanOutput.text);
    }

    [Theory]
    [InlineData(0, 150, 0.0505)]
    [InlineData(1, 250, 0.25503)]
    [InlineData(0, -1, 0.0)]
    public void startReplaysTheChosenCycle(int dataSet, int cycle, double mean)
    {
        var scene = started(dataSet, cycle);
        var movement = scene.movement;
        foreach (var loaded in new[] { movement.currentCycle, movement.stdCycle })
        {
            for (var axis = 1; axis <= 6; axis++)
            {
                Assert.Equal(73, loaded.getFullCycleFromAxis(axis).Count);
                // The seed lifts a cycle's angles by step * mean / 250 over the standard ones: this tells its table.
                Assert.Equal(1 + 72 * mean / 250, movement.currentCycle.getFullCycleFromAxis(axis)[72] / movement.stdCycle.getFullCycleFromAxis(axis)[72], 5);
            }
            loaded.getTcpPositionForStep(72);
            Assert.Throws<ArgumentOutOfRangeException>(() => loaded.getTcpPositionForStep(73));
        }

        // The first frame snaps to step 0, even when it falls on a step boundary.
        scene.frame(1f);
        assertAxesOnStep(movement, movement.currentCycle, 0);
        var lastStep = 0;
        runUntil(scene, () =>
        {
            lastStep = Math.Max(lastStep, movement.currentStep);
            return movement.mode == (int) Constants.Mode.Neutral;
        });
        Assert.Equal(72, lastStep);
        Assert.Equal((int) Constants.Mode.Neutral, movement.mode);
        Assert.Equal(0, movement.currentStep);
        // Every axis, 2 and 4 too, has followed the recorded changes to the last pose, within a few steps' change.
        assertAxesOnStep(movement, movement.currentCycle, 72, 2);
    }

    [Fact]
    public void statisticsFollowTheReplay()
    {
        var scene = started(1, 250);
        var movement = scene.movement;
        var statistics = scene.statistics;
        // Cycle 250's angles lie 0.102 % per step above the standard ones.
        foreach (var (step, colour) in new[] { (2, Color.green), (7, Color.yellow), (20, Color.red) })
        {
            runUntil(scene, () => movement.currentStep == step);
            Assert.Equal(movement.axis1.transform.localEulerAngles.y.ToString("0.00"), statistics.a1.text);
            Assert.Equal(movement.axis2.transform.localEulerAngles.z.ToString("0.00"), statistics.a2.text);
            Assert.Equal(movement.axis3.transform.localEulerAngles.z.ToString("0.00"), statistics.a3.text);
            Assert.Equal(movement.axis4.transform.localEulerAngles.x.ToString("0.00"), statistics.a4.text);
            Assert.Equal(movement.axis5.transform.localEulerAngles.y.ToString("0.00"), statistics.a5.text);
            Assert.Equal(movement.axis6.transform.localEulerAngles.z.ToString("0.00"), statistics.a6.text);
            // Its TCP points lie 0.25503 mm from the standard ones at every step, so the running mean is the same.
            Assert.Equal(0.25503, double.Parse(statistics.deviation.text), 3);
            Assert.Equal(0.25503, double.Parse(statistics.meanDeviation.text), 3);
            Assert.Equal(new[] { colour, colour, colour, colour, colour, colour },
                new[] { statistics.imgA1.color, statistics.imgA2.color, statistics.imgA3.color, statistics.imgA4.color, statistics.imgA5.color, statistics.imgA6.color });
        }
    }

    [Fact]
    public void pauseHoldsAndResetStopsTheReplay()
    {
        var scene = started(1, 250);
        var movement = scene.movement;
        runUntil(scene, () => movement.currentStep == 5);
        scene.act("pause");
        var angle = movement.axis1.transform.localEulerAngles.y;
        scene.frame(Time.time + 0.05f);
        Assert.Equal((int) Constants.Mode.Pause, movement.mode);
        Assert.Equal(5, movement.currentStep);
        Assert.Equal(angle, movement.axis1.transform.localEulerAngles.y);

        // Start resumes from the paused step and keeps the deviation summed before the pause.
        clickStart(scene);
        Assert.Equal(5, movement.currentStep);
        runUntil(scene, () => movement.currentStep == 8);
        Assert.Equal(0.25503, double.Parse(scene.statistics.meanDeviation.text), 3);
        scene.act("reset");
        Assert.Equal((int) Constants.Mode.Neutral, movement.mode);
        Assert.Equal(0, movement.currentStep);
        assertAxesOnStep(movement, movement.currentCycle, 0);
        // With the sum cleared, one more sample is the mean on its own.
        scene.statistics.setMeanDeviation(1);
        Assert.Equal(scene.statistics.deviation.text, scene.statistics.meanDeviation.text);
    }

    [Fact]
    public void actionCycleReadsBackByStep()
    {
        var cycle = new ActionCycle();
        for (var step = 0; step < 2; step++)
        {
            for (var axis = 0; axis < 6; axis++)
            {
                cycle.addNewRotationToAxis(axis, 10 * axis + step);
            }
            cycle.addNewTcpPosition(new Vector3(step, 0, 0));
        }
        for (var axis = 1; axis <= 6; axis++)
        {
            Assert.Equal(new List<double> { 10 * (axis - 1), 10 * (axis - 1) + 1 }, cycle.getFullCycleFromAxis(axis));
        }
        Assert.Equal(1f, cycle.getTcpPositionForStep(1).x);
        Assert.Null(cycle.getFullCycleFromAxis(0));
        Assert.Null(cycle.getFullCycleFromAxis(7));
    }

    [Fact]
    public void worldTransformCopiesItsObjectOnUpdate()
    {
        var scene = new RobotScene();
        scene.movement.axis6.transform.position = new Vector3(1, 2, 3);
        scene.movement.axis6.transform.localEulerAngles = new Vector3(4, 5, 6);
        scene.frame(0.05f);
        var world = scene.world;
        Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f, 6f }, new[] { world.pos_x, world.pos_y, world.pos_z, world.rot_x, world.rot_y, world.rot_z });
    }
}
