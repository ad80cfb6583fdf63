// Stand-in for Microsoft.Win32.TaskScheduler: written for this project; holds only the members
// HOAutoUpdate2_PG calls. A definition keeps what it is given; only its programs are stored.

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Win32.TaskScheduler
{
    public class TaskDefinition
    {
        public TaskRegistrationInfo RegistrationInfo { get; } = new TaskRegistrationInfo();

        public TaskSettings Settings { get; } = new TaskSettings();

        public TaskPrincipal Principal { get; } = new TaskPrincipal();

        public TriggerCollection Triggers { get; } = new TriggerCollection();

        public ActionCollection Actions { get; } = new ActionCollection();
    }

    public class TaskRegistrationInfo
    {
        public string Description { get; set; }
    }

    public class TaskSettings
    {
        public bool StartWhenAvailable { get; set; }

        public bool AllowDemandStart { get; set; }

        public IdleSettings IdleSettings { get; } = new IdleSettings();

        public TaskInstancesPolicy MultipleInstances { get; set; }

        public bool DisallowStartIfOnBatteries { get; set; }

        public ProcessPriorityClass Priority { get; set; }

        /// <summary>
        /// A new definition starts disabled here, because the property defaults to false; in the
        /// library, a new definition's settings start enabled.
        /// </summary>
        public bool Enabled { get; set; }
    }

    public class IdleSettings
    {
        public bool StopOnIdleEnd { get; set; }
    }

    public class TaskPrincipal
    {
        public TaskRunLevel RunLevel { get; set; }
    }

    public class TriggerCollection
    {
        private readonly List<DailyTrigger> _items = new List<DailyTrigger>();

        public DailyTrigger Add(DailyTrigger trigger)
        {
            _items.Add(trigger);
            return trigger;
        }
    }

    public class ActionCollection
    {
        internal List<ExecAction> Items { get; } = new List<ExecAction>();

        public ExecAction Add(ExecAction action)
        {
            Items.Add(action);
            return action;
        }
    }

    public class DailyTrigger
    {
        private readonly short _daysInterval;

        public DailyTrigger(short daysInterval)
        {
            _daysInterval = daysInterval;
        }

        public RepetitionPattern Repetition { get; } = new RepetitionPattern();

        public DateTime StartBoundary { get; set; }
    }

    public class RepetitionPattern
    {
        public TimeSpan Interval { get; set; }

        public TimeSpan Duration { get; set; }

        public bool StopAtDurationEnd { get; set; }
    }

    /// <summary>
    /// A program to start, with its arguments and working directory (null: the caller's).
    /// </summary>
    public class ExecAction
    {
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        /// <summary>
        /// These properties are internal and read-only in this stub; the library exposes them as
        /// public properties that can also be set.
        /// </summary>
        internal string Path { get; }

        internal string Arguments { get; }

        internal string WorkingDirectory { get; }
    }
}
