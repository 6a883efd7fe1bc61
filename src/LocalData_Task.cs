/*
 * Loads the task table from JSON and indexes every task twice: grouped by TaskType and then by
 * TaskId, and flat by TaskId. Get reads the flat index and throws for an unknown id.
 */
using Module_Lib;
using Module_Lib.Define;
using System.Collections.Generic;
using UnityEngine;

public class LocalData_Task
{
    private static LocalData_Task _instance;
    private Dictionary<TaskType, Dictionary<int, Task>> allTaskDict = new Dictionary<TaskType, Dictionary<int, Task>>();
    private Dictionary<int, Task> taskDict = new Dictionary<int, Task>();

    public LocalData_Task()
    {
    }

    public static LocalData_Task Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalData_Task();
            }
            return _instance;
        }
    }

    public void Init()
    {
        List<Task> list = Tools.ToObject<List<Task>>(Resources.Load<TextAsset>("Json/L_Task").text);
        for (int i = 0; i < list.Count; i++)
        {
            Task item = list[i];
            if (allTaskDict.ContainsKey(item.Type))
            {
                // TaskId must be unique within its type, or Add throws here.
                allTaskDict[item.Type].Add(item.TaskId, item);
            }
            else
            {
                Dictionary<int, Task> typeTaskDict = new Dictionary<int, Task>();
                typeTaskDict.Add(item.TaskId, item);
                allTaskDict.Add(item.Type, typeTaskDict);
            }
            // The flat index also requires TaskId to be unique across all types.
            taskDict.Add(item.TaskId, item);
        }
    }

    public Task Get(int taskId)
    {
        return taskDict[taskId];
    }
}
