/*
 * Checks GameTaskManager, which steps coroutine-style tasks once per frame in priority order
 * within a frame budget, and the tasks demo scene. Steps writes the task's name each time it is
 * stepped, and Frames advances the host one frame at a time, adding a bar after each, so the
 * shared log shows which tasks stepped in each frame.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using Xunit;

public class TaskManagerTests
{
    private readonly StringBuilder log = new StringBuilder();

    private GameTaskManager Manager(float frameBudget)
    {
        Play.Begin(1);
        GameTaskManager manager = new GameObject("m").AddComponent<GameTaskManager>();
        manager.frameBudget = frameBudget;
        return manager;
    }

    private IEnumerable Steps(string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            log.Append(name);
            yield return null;
        }
    }

    private string Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Step();
            log.Append('|');
        }
        // The log covers every frame since the test began, so the expected strings repeat the
        // earlier frames.
        return log.ToString();
    }

    [Fact]
    public void TasksSceneMakesTasksEachPeriodDropsThemWhenDoneAndShowsFps()
    {
        Play.Begin(1);
        Program.Start("tasks", "seed=1");
        Transform maker = Object.FindObjectOfType<LumpyTaskMaker>().transform;
        // The maker creates ten tasks, they all finish within 29 frames, and the next batch
        // appears one frame later.
        Assert.Equal(10, maker.childCount);
        Assert.Matches(@"^FPS: 60 / [1-9]\d*$", Object.FindObjectOfType<DevUtil>().fpsDisplay.text);
        Play.Do("wait 29");
        Assert.Equal(0, maker.childCount);
        Play.Do("wait 1");
        Assert.Equal(10, maker.childCount);
    }

    [Fact]
    public void HighestPriorityStepsFirst()
    {
        Manager(1000);
        GameTaskManager.AddTask(() => Steps("a", 3), 1, 0);
        GameTaskManager.AddTask(() => Steps("b", 3), 3, 0);
        GameTaskManager.AddTask(() => Steps("c", 3), 2, 0);
        // Priority 3 runs before 2 and then 1 in every frame.
        Assert.Equal("bca|bca|", Frames(2));
    }

    [Fact]
    public void BudgetsLimitTheStepsOfAFrame()
    {
        GameTaskManager manager = Manager(0);
        GameTaskManager.AddTask(() => Steps("a", 3), 2, 1000);
        GameTaskManager.AddTask(() => Steps("b", 3), 1, 0);
        // With a frame budget of zero, only the task that has its own budget of 1000 gets a step.
        Assert.Equal("a|", Frames(1));
        manager.frameBudget = 1000;
        // After the budget is raised, a runs its last two steps and b gets one in the same frame,
        // and b steps again in the next.
        Assert.Equal("a|aab|b|", Frames(2));
    }
}
