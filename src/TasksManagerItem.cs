/*
 * Runs a timed task in a coroutine. After StartDelay it either raises OnTaskWork every frame for
 * WorkTime seconds, or repeats check cycles of CheckTime seconds until a condition holds. It then
 * raises OnTaskEnded and hands itself back to its TasksManager, which destroys it if
 * DestroyAfterWork is set. Init must be called with the owner first, since both coroutines and
 * Deactivate end in the owner's UnRegisterTask.
 */
using System.Collections;
using UnityEngine;

public class TasksManagerItem : MonoBehaviour
{
    private bool _isActive;

    private TasksManager _owner;
    private TaskParams _taskParams;

    public delegate void TaskHanler();

    public event TaskHanler OnTaskStarted;
    public event TaskHanler OnTaskWork;
    public event TaskHanler OnTaskEnded;
    /// <summary>
    /// Raised only by Deactivate, not when a task ends on its own.
    /// </summary>
    public event TaskHanler OnTaskDeactivated;

    public void Init(TasksManager owner)
    {
        _owner = owner;
    }

    public void Activate(TaskDefaultParams taskParams)
    {
        _taskParams = taskParams;
        StartCoroutine(TaskDefaultCoroutine(taskParams) );
    } 
    public void ActivateWithCondition(TaskWithConditionParams taskParams, TaskCondition condition)
    {
        _taskParams = taskParams;
        StartCoroutine(TaskWithConditionCoroutine(taskParams, condition));
    }

    /// <summary>
    /// Stops the running coroutine so OnTaskEnded does not fire later, then unregisters using the
    /// params from the last Activate call. One of the Activate methods must have run first.
    /// </summary>
    public void Deactivate()
    {
        StopAllCoroutines();

        if (OnTaskDeactivated != null)
        {
            OnTaskDeactivated();
        }

        _owner.UnRegisterTask(this, _taskParams.DestroyAfterWork);

    }


    private IEnumerator TaskDefaultCoroutine(TaskDefaultParams taskParams)
    {
        yield return new WaitForSeconds(taskParams.StartDelay);

        if (OnTaskStarted != null)
        {
            OnTaskStarted();
        }

        // Counts down by frame time, and OnTaskWork fires on every frame including the one that
        // takes the counter to zero or below. With WorkTime 0.1 and 0.04 s frames, the counter
        // goes 0.06, 0.02, -0.02, giving three calls. WorkTime 0 gives none.
        float workTimeCoolDown = taskParams.WorkTime;
        while (workTimeCoolDown > 0)
        {
            workTimeCoolDown -= Time.deltaTime;
            if (OnTaskWork != null)
            {
                OnTaskWork();
            }

            yield return null;
        }

        if (OnTaskEnded != null)
        {
            OnTaskEnded();
        }

        _owner.UnRegisterTask(this, taskParams.DestroyAfterWork);
    }

    private IEnumerator TaskWithConditionCoroutine(TaskWithConditionParams taskParams, TaskCondition condition)
    {
        yield return new WaitForSeconds(taskParams.StartDelay);

        // The condition is tested once before any cycle. If it already holds, the task ends right
        // after StartDelay with no start or work events.
        var isConditionWorking = condition();
        while (!isConditionWorking)
        {
            // OnTaskStarted fires at the start of every check cycle, not just once.
            if (OnTaskStarted != null)
            {
                OnTaskStarted();
            }

            float workTimeCoolDown = taskParams.CheckTime;
            while (workTimeCoolDown > 0)
            {
                workTimeCoolDown -= Time.deltaTime;
                if (OnTaskWork != null)
                {
                    OnTaskWork();
                }

                yield return null;
            }

            // One extra frame passes between the countdown and the next condition test.
            yield return null;
            isConditionWorking = condition();
        }

        if (OnTaskEnded != null)
        {
            OnTaskEnded();
        }

        _owner.UnRegisterTask(this, taskParams.DestroyAfterWork);
    }

    public TasksManager GetOwner()
    {

        return _owner;
    }
    /// <summary>
    /// Ends all coroutines on this item and destroys its GameObject at the end of the frame.
    /// </summary>
    public void Dispose()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }
    public delegate bool TaskCondition();

    /// <summary>
    /// Holds the params that Deactivate and the coroutines read. DestroyAfterWork decides whether
    /// UnRegisterTask destroys the item.
    /// </summary>
    public class TaskParams
    {
        public float StartDelay;
        public bool DestroyAfterWork;

        public TaskParams(float startdelay, bool destroyAfterWork)
        {
            StartDelay = startdelay;
            DestroyAfterWork = destroyAfterWork;
        }
    }
    public class TaskDefaultParams: TaskParams
    {
        /// <summary>
        /// The length in seconds of the per-frame work phase.
        /// </summary>
        public float WorkTime;

        public TaskDefaultParams(float startdelay, float workTime, bool destroyAfterWork) : base (startdelay ,destroyAfterWork)
        {
            StartDelay = startdelay;
            WorkTime = workTime;
            DestroyAfterWork = destroyAfterWork;
        }
    }
    public class TaskWithConditionParams: TaskParams
    {
        /// <summary>
        /// The length in seconds of each wait between condition checks.
        /// </summary>
        public float CheckTime;

        public TaskWithConditionParams(float startdelay,float checkTime, bool destroyAfterWork) : base(startdelay, destroyAfterWork)
        {
            StartDelay = startdelay;
            CheckTime = checkTime;
            DestroyAfterWork = destroyAfterWork;
        }
    }
}
