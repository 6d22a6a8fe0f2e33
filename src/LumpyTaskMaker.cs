/*
 * Spawns `tasks` new LumpyTask GameObjects, parented under this object, each time more than
 * taskPeriod seconds of scaled time have built up. This produces a steady load for
 * GameTaskManager.
 */
using UnityEngine;

public class LumpyTaskMaker : MonoBehaviour
{
    private float taskTimer;
    public float taskPeriod = 1;

    public int tasks = 1;

    private void Update()
    {
        taskTimer += Time.deltaTime;

        if (taskTimer > taskPeriod)
        {
            for (int i = 0; i < tasks; i++)
            {
                GameObject taskObject = new GameObject();
                taskObject.AddComponent<LumpyTask>();
                taskObject.transform.parent = transform;
            }

            // Resets to zero rather than subtracting taskPeriod, so any leftover time past the
            // period is dropped.
            taskTimer = 0;
        }
    }
}
