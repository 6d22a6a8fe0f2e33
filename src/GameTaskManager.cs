using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// Spreads long work over frames. Each frame it runs the steps of its tasks, highest priority
/// first: each task at least one step and then while within its own budget, and no further task
/// once the frame's budget is spent. A finished task is dropped.
/// </summary>
public class GameTaskManager : Manager<GameTaskManager> {
    [Tooltip("Milliseconds of task work in one frame")]
    public float frameBudget = 8;

    /// <summary>
    /// Seconds between the last two frames, by the manager's own clock.
    /// </summary>
    public float lastFrameTime;

    private List<GameTask> tasks = new List<GameTask>();
    private Stopwatch frameClock;

    private class GameTask {
        public IEnumerator steps;
        public int priority;
        public float budget;
    }

    /// <summary>
    /// Budget is in milliseconds a frame.
    /// </summary>
    public static void AddTask(Func<IEnumerable> task, int priority, float budget) {
        List<GameTask> tasks = Instance.tasks;
        int index = tasks.FindIndex(t => t.priority < priority);
        tasks.Insert(index < 0 ? tasks.Count : index, new GameTask() {
            steps = task().GetEnumerator(),
            priority = priority,
            budget = budget
        });
    }

    private void Update() {
        if (frameClock != null) {
            lastFrameTime = (float) frameClock.Elapsed.TotalSeconds;
        }
        frameClock = Stopwatch.StartNew();

        Stopwatch work = Stopwatch.StartNew();
        foreach (GameTask task in tasks.ToArray()) {
            Stopwatch taskClock = Stopwatch.StartNew();
            do {
                if (!task.steps.MoveNext()) {
                    tasks.Remove(task);
                    break;
                }
            } while (taskClock.Elapsed.TotalMilliseconds < task.budget && work.Elapsed.TotalMilliseconds < frameBudget);

            if (work.Elapsed.TotalMilliseconds >= frameBudget) {
                break;
            }
        }
    }
}
