/*
 * Wraps Device.StartTimer so a callback can be started, stopped and restarted. Each Start hands a
 * new TaskWrapper to the platform timer. That timer is not cancelled directly: Stop clears each
 * wrapper's flag, and the wrapper ends its timer on the next tick by returning false. isRunning is
 * true while any wrapper still has its flag set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace MyXamarinFunctions
{
    public class DeviceTimer
    {
        public DeviceTimer(Action _task, TimeSpan _interval, bool _isRecurring = false, bool start = false)
        {
            task = _task;
            interval = _interval;
            isRecurring = _isRecurring;

            if (start)
                Start();
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        public void Start()
        {
            // A running wrapper blocks new starts, so repeated calls don't stack timers.
            if (isRunning)
                return;

            TaskWrapper taskWrapper = new TaskWrapper(task, isRecurring, true);
            tasks.Add(taskWrapper);

            Device.StartTimer(interval,  taskWrapper.RunTask);
        }

        public void Stop()
        {
            foreach (TaskWrapper taskWrapper in tasks)
            {
                // The old timer still fires once more, but its wrapper skips the task and returns
                // false.
                taskWrapper.isRunning = false;
            }
            tasks.Clear();
        }

        //Wrapper class
        class TaskWrapper
        {
            public bool isRunning { get; set; }

            public TaskWrapper(Action _task, bool _isRecurring, bool _isRunning)
            {
                task = _task;
                isRecurring = _isRecurring;
                isRunning = _isRunning;
            }

            public bool RunTask()
            {
                if (isRunning)
                {
                    task.Invoke();
                    if (isRecurring)
                    {
                        return true;
                    }
                }
                
                // A one-shot wrapper clears its flag after one run, so Start can be called again.
                return (isRunning = false);
            }

            bool isRecurring;
            Action task;
        }

        public readonly TimeSpan interval;
        public bool isRecurring { get; }
        public bool isRunning => tasks.Any((TaskWrapper t) => t.isRunning);
        readonly Action task;
        readonly List<TaskWrapper> tasks = new List<TaskWrapper>();
    }
}
