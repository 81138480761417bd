/*
 * Lazily creates a registry of TasksManagerItem objects. GetClearTask spawns a named item, binds
 * it to this manager and registers it. Items unregister themselves when they finish or are
 * deactivated, and DisposseTasks destroys any that remain.
 */
using System.Collections.Generic;
using UnityEngine;


public class TasksManager : MonoBehaviour
{
    private static TasksManager _instance;

    public static TasksManager Instance
    {
        get
        {
            // Unity's null check treats a destroyed manager as missing, so the next access builds
            // a new one.
            if (_instance==null)
            {
                var go = new GameObject("TasksManager");
                _instance = go.AddComponent<TasksManager>();
            }

            return _instance;
        }
        
    }

    public TasksManagerItem GetClearTask(string taskName)
    {
        var task = new GameObject("Task: " + taskName).AddComponent<TasksManagerItem>();
        // The item is bound to this manager before it is returned, since its coroutines and
        // Deactivate call back into UnRegisterTask.
        task.Init(this);
        RegisterTask(task);
        return task;
    }

    public List<TasksManagerItem> TaskItems = new List<TasksManagerItem>();

    public void RegisterTask(TasksManagerItem tasksManagerItem)
    {
        TaskItems.Add(tasksManagerItem);
    }

    public void UnRegisterTask(TasksManagerItem tasksManagerItem,bool destroyAfterUnregister=true)
    {
        if (TaskItems.Contains(tasksManagerItem))
        {
            TaskItems.Remove(tasksManagerItem);
        }
        // Dispose runs even when the item was not in the list.
        if (destroyAfterUnregister)
        {
            tasksManagerItem.Dispose();
        }
        

    }

    public void DisposseTasks()
    {
        // Null entries, such as items already destroyed, are skipped. The list is cleared
        // afterwards rather than during the loop.
        foreach (var t in TaskItems)
        {
            if(t != null)
            t.Dispose();
        }
        TaskItems.Clear();
    }

    
}
