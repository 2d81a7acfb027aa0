/*
 * Runs each action once, in the first Update where Time.time has reached its add time plus its
 * delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Scheduler : MonoBehaviour
{
    public static Scheduler Instance;
    private List<KeyValuePair<float, Action>> tasks = new List<KeyValuePair<float, Action>>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Due tasks are removed before any of them runs. A task that adds another task, even with
        // zero delay, therefore sees it run in the next Update, not in this loop.
        List<KeyValuePair<float, Action>> dueTasks = tasks.FindAll(task => task.Key <= Time.time);
        tasks.RemoveAll(task => task.Key <= Time.time);
        for (int i = 0; i < dueTasks.Count; i++)
        {
            dueTasks[i].Value();
        }
    }

    public void AddTask(float delay, Action task)
    {
        tasks.Add(new KeyValuePair<float, Action>(Time.time + delay, task));
    }
}
