// Stand-in for Microsoft.Win32.TaskScheduler: written for this project; holds only the members
// HOAutoUpdate2_PG calls. There is no Windows Task Scheduler here: registered tasks are kept in a
// file, and Task.Run starts the task's programs. Triggers are kept with the definition but never fire.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    public enum TaskInstancesPolicy
    {
        Parallel,
        IgnoreNew
    }

    public enum TaskRunLevel
    {
        LUA,
        Highest
    }

    public enum TaskCreation
    {
        Create
    }

    public enum TaskLogonType
    {
        None
    }

    /// <summary>
    /// Opens the task store. Each call reads or appends to the store file, so separate instances
    /// and separate runs see the same tasks. Nothing is held open, so Dispose has nothing to release.
    /// </summary>
    public class TaskService : IDisposable
    {
        public TaskFolder RootFolder
        {
            get { return new TaskFolder(TaskStore.RootPath); }
        }

        /// <summary>
        /// Returns the folder at the given path below the root, or null when it was never created.
        /// </summary>
        public TaskFolder GetFolder(string folderName)
        {
            string path = TaskStore.Normalize(folderName);
            return TaskStore.FolderExists(path) ? new TaskFolder(path) : null;
        }

        /// <summary>
        /// Returns the task at the given path (folder\name), or null when there is none.
        /// </summary>
        public Task GetTask(string taskPath)
        {
            string path = TaskStore.Normalize(taskPath);
            int split = path.LastIndexOf('\\');
            string folderPath = split == 0 ? TaskStore.RootPath : path.Substring(0, split);
            return new TaskFolder(folderPath).Tasks[path.Substring(split + 1)];
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public void Dispose()
        {
        }
    }

    public class TaskFolder
    {
        private readonly string _path;

        internal TaskFolder(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Tasks in this folder and in the folders below it.
        /// </summary>
        public TaskCollection AllTasks
        {
            get
            {
                return new TaskCollection(TaskStore.ReadTasks().Where(task =>
                    string.Equals(task.FolderPath, _path, StringComparison.OrdinalIgnoreCase) ||
                    task.FolderPath.StartsWith(TaskStore.Combine(_path, string.Empty), StringComparison.OrdinalIgnoreCase)));
            }
        }

        /// <summary>
        /// Tasks in this folder only.
        /// </summary>
        public TaskCollection Tasks
        {
            get
            {
                return new TaskCollection(TaskStore.ReadTasks().Where(task =>
                    string.Equals(task.FolderPath, _path, StringComparison.OrdinalIgnoreCase)));
            }
        }

        public TaskFolder CreateFolder(string subFolderName)
        {
            string path = TaskStore.Combine(_path, subFolderName);
            TaskStore.Append(TaskStore.FolderRecord, path);
            return new TaskFolder(path);
        }

        /// <summary>
        /// Stores the definition's programs under the given name in this folder. The account and
        /// logon arguments are not used: the programs run as the user who runs the task.
        /// </summary>
        public Task RegisterTaskDefinition(string path, TaskDefinition definition, TaskCreation createType, string userId, string password, TaskLogonType logonType, string sddl)
        {
            if (Tasks[path] != null)
            {
                throw new InvalidOperationException("The task '" + path + "' already exists in '" + _path + "'.");
            }

            List<string> fields = new List<string> { TaskStore.TaskRecord, _path, path };
            foreach (ExecAction action in definition.Actions.Items)
            {
                fields.Add(action.Path);
                fields.Add(action.Arguments ?? string.Empty);
                fields.Add(action.WorkingDirectory ?? string.Empty);
            }
            TaskStore.Append(fields.ToArray());
            return Tasks[path];
        }
    }

    public class TaskCollection : IEnumerable<Task>
    {
        private readonly List<Task> _tasks;

        internal TaskCollection(IEnumerable<Task> tasks)
        {
            _tasks = tasks.ToList();
        }

        /// <summary>
        /// The task with the given name, or null when there is none.
        /// </summary>
        public Task this[string name]
        {
            get { return _tasks.FirstOrDefault(task => string.Equals(task.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public IEnumerator<Task> GetEnumerator()
        {
            return _tasks.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Task
    {
        private readonly List<ExecAction> _actions;

        internal Task(string folderPath, string name, List<ExecAction> actions)
        {
            FolderPath = folderPath;
            Name = name;
            _actions = actions;
        }

        internal string FolderPath { get; }

        public string Name { get; }

        /// <summary>
        /// Starts each of the task's programs with its arguments and does not wait for them.
        /// </summary>
        public void Run()
        {
            foreach (ExecAction action in _actions)
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(action.Path, action.Arguments ?? string.Empty)
                {
                    WorkingDirectory = action.WorkingDirectory ?? string.Empty,
                    UseShellExecute = false
                };
                using (Process.Start(startInfo))
                {
                }
            }
        }
    }

    /// <summary>
    /// The store file: one tab-separated line per record. "F", folder path for a folder;
    /// "T", folder path, name, then path, arguments and working directory for each program of a task.
    /// The file is TASKSCHEDULER_STORE when that variable is set, else TaskScheduler\tasks.txt
    /// under the common application data folder.
    /// </summary>
    internal static class TaskStore
    {
        internal const string FolderRecord = "F";
        internal const string TaskRecord = "T";
        internal const string RootPath = "\\";

        private static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("TASKSCHEDULER_STORE");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "TaskScheduler", "tasks.txt")
                    : path;
            }
        }

        internal static string Normalize(string path)
        {
            return RootPath + path.Trim('\\');
        }

        internal static string Combine(string folderPath, string name)
        {
            return folderPath == RootPath ? RootPath + name : folderPath + "\\" + name;
        }

        internal static bool FolderExists(string path)
        {
            return path == RootPath ||
                ReadRecords().Any(fields => fields[0] == FolderRecord && string.Equals(fields[1], path, StringComparison.OrdinalIgnoreCase));
        }

        internal static IEnumerable<Task> ReadTasks()
        {
            foreach (string[] fields in ReadRecords().Where(fields => fields[0] == TaskRecord))
            {
                List<ExecAction> actions = new List<ExecAction>();
                for (int i = 3; i + 2 < fields.Length; i += 3)
                {
                    actions.Add(new ExecAction(fields[i], fields[i + 1], fields[i + 2].Length == 0 ? null : fields[i + 2]));
                }
                yield return new Task(fields[1], fields[2], actions);
            }
        }

        internal static void Append(params string[] fields)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.AppendAllText(FilePath, string.Join("\t", fields) + Environment.NewLine);
        }

        private static IEnumerable<string[]> ReadRecords()
        {
            if (!File.Exists(FilePath))
            {
                return Enumerable.Empty<string[]>();
            }
            return File.ReadAllLines(FilePath).Where(line => line.Length > 0).Select(line => line.Split('\t'));
        }
    }
}
