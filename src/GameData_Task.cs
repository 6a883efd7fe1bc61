/*
 * Holds the player's tasks in one container per TaskType. A GetData response replaces the whole
 * dictionary. The AddTaskList and UpdateTaskList server events then change the container of a
 * single type. Each incoming Simple_Task becomes a full Task: the LocalData_Task template for its
 * TaskId is cloned, then filled through FullData. Both events therefore rely on GetData having
 * filled that type and on LocalData_Task knowing every TaskId. ClearGameData empties the
 * dictionary.
 */
using Module_Lib;
using Module_Lib.Define;
using ExitGames.Client.Photon;
using Module_Lib.Simple;
using System.Collections.Generic;

public class GameData_Task : GameDataBase
{
    private static GameData_Task _instance;

    /// <summary>
    /// 任务数据
    /// </summary>
    private Dictionary<TaskType, TaskContainerBase> taskContainerDict = new Dictionary<TaskType, TaskContainerBase>();

    /// <summary>
    /// Lazily created single instance. Its handlers exist only after Init has run.
    /// </summary>
    public static GameData_Task Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData_Task();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 添加监听
    /// </summary>
    public override void Init()
    {
        GameEvent.Add(GameEventCode.ClearGameData, ClearData);

        CmdEvent.Add(Command.Task_GetData, CmdCall_GetData);
        Event.Add(EventCode.Task_AddTaskList, EventCall_AddTaskList);
        Event.Add(EventCode.Task_UpdateTaskList, EventCall_UpdateTaskList);
    }

    /// <summary>
    /// 获取任务数据
    /// </summary>
    public List<Task> GetTaskList(TaskType type)
    {
        // Precondition: the type must already be present in the dictionary, because the indexer
        // throws KeyNotFoundException otherwise, for example before GetData or after ClearData.
        return taskContainerDict[type].GetTaskList();
    }

    /// <summary>
    /// 调用请求 获取任务数据
    /// </summary>
    private void CmdCall_GetData(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (int)ReturnCode.Succeed)
        {
            // The dictionary object itself is swapped for the one in the response, so containers
            // that callers obtained earlier are no longer the ones updated by events.
            taskContainerDict = CmdTools.GetParameters<Dictionary<TaskType, TaskContainerBase>>(
                operationResponse.Parameters,
                ParameterCode.DataObject,
                true);
        }
    }

    /// <summary>
    /// 事件调用 添加任务列表
    /// </summary>
    private void EventCall_AddTaskList(EventData eventData)
    {
        TaskType type = CmdTools.GetParameters<TaskType>(
            eventData.Parameters,
            ParameterCode.Type,
            false);
        List<Simple_Task> simpleTaskList = CmdTools.GetParameters<List<Simple_Task>>(
            eventData.Parameters,
            ParameterCode.DataList,
            true);

        // Same precondition as GetTaskList: the container for this type must already exist.
        TaskContainerBase taskContainerBase = taskContainerDict[type];
        for (int i = 0; i < simpleTaskList.Count; i++)
        {
            // The task is built in two steps. First the local template for the TaskId is cloned,
            // then FullData is given a Task constructed from the server's Simple_Task.
            Task task = LocalData_Task.Instance.Get(simpleTaskList[i].TaskId).Clone();
            task.FullData(new Task(simpleTaskList[i]));

            // The task is stored under its own Id in the type's container.
            taskContainerBase.AddTask(task.Id, task);
        }
    }

    /// <summary>
    /// 事件调用 更新任务
    /// </summary>
    private void EventCall_UpdateTaskList(EventData eventData)
    {
        TaskType type = CmdTools.GetParameters<TaskType>(
            eventData.Parameters,
            ParameterCode.Type,
            false);
        List<Simple_Task> simpleTaskList = CmdTools.GetParameters<List<Simple_Task>>(
            eventData.Parameters,
            ParameterCode.DataList,
            true);

        TaskContainerBase taskContainerBase = taskContainerDict[type];
        for (int i = 0; i < simpleTaskList.Count; i++)
        {
            Task task = LocalData_Task.Instance.Get(simpleTaskList[i].TaskId).Clone();
            task.FullData(new Task(simpleTaskList[i]));

            // Unlike the add path, UpdateTask receives the whole task and no separate id.
            taskContainerBase.UpdateTask(task);
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    protected override void ClearData(object data)
    {
        taskContainerDict.Clear();
    }
}
