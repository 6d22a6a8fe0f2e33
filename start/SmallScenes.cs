using UnityEngine;
using static Build;

/// <summary>
/// The two example scenes: the hex grid, and the task manager under load.
/// </summary>
public static class SmallScenes
{
    /// <summary>
    /// An ExampleGrid of cells under a camera looking down on it.
    /// </summary>
    public static void HexGrid()
    {
        Host.BeginLoad();
        Camera("Camera", new Vector3(0, 14, 0));
        var cell = Prefab("Cell", typeof(BoxCollider), typeof(ExampleCell)).GetComponent<ExampleCell>();
        cell.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.2f, 0.9f);
        Visual(cell.transform, "Hex", Color.white, 0.9f);
        cell.coordinateText = Make<UnityEngine.UI.Text>("Coordinates", cell.transform);

        var grid = Make<ExampleGrid>("Example Grid", null);
        grid.cellPrefab = cell;
        grid.hoverColor = new Color(1, 0.5f, 0);
        Host.EndLoad();
    }

    /// <summary>
    /// A LumpyTaskMaker making tasks for the GameTaskManager, with the FPS readout.
    /// </summary>
    public static void Tasks()
    {
        Host.BeginLoad();
        var maker = Make<LumpyTaskMaker>("Task Maker", null);
        maker.tasks = 10;
        maker.taskPeriod = 0.5f;
        Make<GameTaskManager>("Task Manager", null).frameBudget = 2;
        Canvas canvas = Canvas("Dev");
        canvas.gameObject.AddComponent<DevUtil>().fpsDisplay = LegacyLabel("FPS", canvas.transform, -800, 500);
        Host.EndLoad();
    }
}
