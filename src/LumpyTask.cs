/*
 * Builds a synthetic workload of random size. It picks n from 10 to 499 and registers an iterator
 * with GameTaskManager. The iterator does n×n trig evaluations, yields after each row, and finally
 * destroys its own GameObject.
 */
using UnityEngine;
using System.Collections;

public class LumpyTask : MonoBehaviour
{
    private int n;
    public float x;

    private void Start()
    {
        n = Random.Range(10, 500);
        GameTaskManager.AddTask(DoThis, 0, 5);
    }

    private IEnumerable DoThis()
    {
        for (int i = 0; i < n; i++)
        {
            for (int j = 0; j < n; j++)
            {
                x = Mathf.Cos(i) + Mathf.Sin(i);
            }
            yield return true;
        }

        Destroy(gameObject);
        yield return null;
    }
}
