// Stand-in for the modelling server application: not the real server, just enough of one for the
// SDK to run from end to end.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;

namespace BeldalioServer
{
    /// <summary>
    /// The in-memory model of one server: task definitions, folders, templates, temporary
    /// databases and result features. Each command is handled by the Handle overload of its type;
    /// a command without one gets its result back as decoded.
    /// </summary>
    public partial class Model
    {
        private readonly object m_lock = new object();
        private readonly List<TaskRecord> m_tasks = new List<TaskRecord>();
        private readonly List<Folder> m_folders = new List<Folder>();
        private readonly Dictionary<string, List<string>> m_templates = new Dictionary<string, List<string>>();
        private readonly string m_templateRoot = Path.Combine(Path.GetTempPath(), "BeldalioServer-" + Guid.NewGuid().ToString("N"));
        private TaskRecord m_active;

        public void Answer(ICommand command)
        {
            lock (m_lock)
                Handle((dynamic)command);
        }

        /// <summary>
        /// The plain answer: the result as decoded.
        /// </summary>
        private void Handle(ICommand command)
        {
        }

        private class Folder
        {
            public int Id;
            public string Name;
        }

        private class TaskRecord
        {
            public TaskType Info;
            public Guid ParentGuid;
            public string ExternalSystemTag = "";
            public bool Deleted;
            public int Revision;
            public DateTime Executed;
            public List<KeyValuePair<string, string>> Properties = new List<KeyValuePair<string, string>>();
            public Dictionary<string, List<string>> Attachments = new Dictionary<string, List<string>>();
            public Dictionary<string, Query> Queries = new Dictionary<string, Query>();
            public List<KeyValuePair<string, string>> Documents = new List<KeyValuePair<string, string>>();
            public List<Feature> Features = new List<Feature>();
            public Alignment Alignment;
            public Dictionary<string, string> Textures;
        }

        private class Query
        {
            public List<string> ObjectIds = new List<string>();
            public List<string> TaskIds = new List<string>();
            public LocationQuery Location = new LocationQuery();
        }

        /// <summary>
        /// The queries every task has; others exist once they are written.
        /// </summary>
        private static readonly string[] StandardQueries = { "CALCBASIS", "ILLUSTRATIONOBJECTS", "SELECTION" };

        private TaskRecord Find(Guid guid)
        {
            return m_tasks.FirstOrDefault(t => t.Info.GUID == guid);
        }

        private TaskRecord FindLive(Guid guid)
        {
            TaskRecord task = Find(guid);
            return task == null || task.Deleted ? null : task;
        }

        /// <summary>
        /// A copy of the task's record, with its live child tasks when asked for.
        /// </summary>
        private TaskType Describe(TaskRecord task, bool withChildren)
        {
            TaskType type = new TaskType(task.Info.Type)
            {
                ID = task.Info.ID,
                GUID = task.Info.GUID,
                Name = task.Info.Name,
                Time = task.Info.Time,
                ToolType = task.Info.ToolType,
                Status = task.Info.Status,
                VersionState = task.Info.VersionState
            };
            if (withChildren)
                type.ChildTaskTypes = m_tasks.Where(t => !t.Deleted && t.ParentGuid == task.Info.GUID).Select(t => Describe(t, true)).ToList();
            return type;
        }

        /// <summary>
        /// The parent may be a Base64 or plain GUID of a task, a folder id, or "" for the top level.
        /// Returns false when it names nothing.
        /// </summary>
        private bool ParseParent(string parent, out Guid parentGuid)
        {
            parentGuid = Guid.Empty;
            int folderId;
            if (string.IsNullOrEmpty(parent))
                return true;
            if (int.TryParse(parent, out folderId))
                return folderId == 0 || m_folders.Any(f => f.Id == folderId);
            if (!Guid.TryParse(parent, out parentGuid))
            {
                try
                {
                    parentGuid = new Guid(Convert.FromBase64String(parent));
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return parentGuid == Guid.Empty || FindLive(parentGuid) != null;
        }

        private TaskRecord AddTask(string name, string tag, TaskType.TaskType_Type type, Guid parentGuid)
        {
            TaskRecord task = new TaskRecord
            {
                Info = new TaskType(type)
                {
                    ID = m_tasks.Count + 1,
                    GUID = Guid.NewGuid(),
                    Name = name,
                    Time = DateTime.Now,
                    ToolType = tag,
                    Status = TaskType.ReservationStatus.RESERVED,
                    VersionState = TaskType.TaskVersionState.OK
                },
                ParentGuid = parentGuid,
                Executed = DateTime.Now
            };
            foreach (string query in StandardQueries)
                task.Queries[query] = new Query();
            m_tasks.Add(task);
            m_active = task;
            return task;
        }

        private static bool IsReserved(TaskRecord task)
        {
            return task.Info.Status == TaskType.ReservationStatus.RESERVED || task.Info.Status == TaskType.ReservationStatus.RESERVED_AND_MODIFIED;
        }

        /// <summary>
        /// The active task is the most recently created or used live task that fits the filter.
        /// </summary>
        private TaskRecord Active(Func<TaskRecord, bool> filter)
        {
            if (m_active != null && !m_active.Deleted && filter(m_active))
                return m_active;
            return m_tasks.LastOrDefault(t => !t.Deleted && filter(t));
        }

        private void Handle(GetTaskTypesCommand command)
        {
            GetTaskTypesCommandResult result = (GetTaskTypesCommandResult)command.Result;
            TaskRecord task = Active(t => (command.ToolType == "" || t.Info.ToolType == command.ToolType) && (!command.OnlyReserved || IsReserved(t)));
            result.ErrorCode = task == null ? 0 : 1;
            if (task != null)
                result.ResultTaskType = Describe(task, true);
        }

        private void Handle(GeneralDesignTaskCommand command)
        {
            GeneralDesignTaskCommandResult result = (GeneralDesignTaskCommandResult)command.Result;
            if (command.Mode == GeneralDesignTaskCommand.CommandMode.MODE_GET_TASK)
            {
                TaskRecord found = Active(t => t.Info.ToolType == "GENERALDESIGNTASK" && t.ExternalSystemTag == command.ExternalSystemTag && (!command.OnlyReserved || IsReserved(t)));
                result.ErrorCode = found == null ? 0 : 1;
                if (found != null)
                    result.ResultTaskType = Describe(found, true);
                return;
            }
            Guid parentGuid;
            if (!m_templates.Values.Any(names => names.Contains(command.TemplateName)))
            {
                result.ErrorCode = -2;
                return;
            }
            if (string.IsNullOrEmpty(command.TaskName) || !ParseParent(command.TaskDefinitionParent, out parentGuid))
            {
                result.ErrorCode = -3;
                return;
            }
            TaskRecord task = AddTask(command.TaskName, "GENERALDESIGNTASK", TaskType.TaskType_Type.SINGLE, parentGuid);
            task.ExternalSystemTag = command.ExternalSystemTag;
            result.ResultTaskType = Describe(task, false);
            result.ErrorCode = 1;
        }

        private void Handle(CreateTaskDefinitionFromDefaultTemplateCommand command)
        {
            CreateTaskDefinitionFromDefaultTemplateCommandResult result = (CreateTaskDefinitionFromDefaultTemplateCommandResult)command.Result;
            Guid parentGuid;
            if (string.IsNullOrEmpty(command.TaskDefinitionName) || !ParseParent(command.TaskDefinitionParent, out parentGuid))
            {
                result.ErrorCode = -3;
                return;
            }
            result.TaskGUID = AddTask(command.TaskDefinitionName, command.TAG, TaskType.TaskType_Type.SINGLE, parentGuid).Info.GUID;
            result.ErrorCode = 0;
        }

        private void Handle(GetTaskFromIdCommand command)
        {
            GetTaskFromIdCommandResult result = (GetTaskFromIdCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            result.ErrorCode = task == null ? -6 : 0;
            if (task != null)
            {
                result.ResultTaskType = Describe(task, command.GetChildren);
                m_active = task;
            }
        }

        private void Handle(GetTaskDefinitionNameByIdCommand command)
        {
            GetTaskDefinitionNameByIdCommandResult result = (GetTaskDefinitionNameByIdCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            result.ErrorCode = task == null ? -6 : 0;
            if (task != null)
            {
                result.TaskDefinitionName = task.Info.Name;
                result.TAG = task.Info.ToolType;
            }
        }

        private void Handle(CreateTaskFolderCommand command)
        {
            CreateTaskFolderCommandResult result = (CreateTaskFolderCommandResult)command.Result;
            if (command.ParentFolderId != 0 && !m_folders.Any(f => f.Id == command.ParentFolderId))
            {
                result.ErrorCode = -5;
                return;
            }
            if (string.IsNullOrEmpty(command.FolderName))
            {
                result.ErrorCode = -6;
                return;
            }
            Folder folder = new Folder { Id = m_folders.Count + 1, Name = command.FolderName };
            m_folders.Add(folder);
            result.FolderId = folder.Id;
            result.ErrorCode = 0;
        }

        private void Handle(GetTaskInfoCommand command)
        {
            GetTaskInfoCommandResult result = (GetTaskInfoCommandResult)command.Result;
            Folder folder = m_folders.FirstOrDefault(f => f.Id == command.TaskId);
            result.ErrorCode = folder == null ? -5 : 0;
            if (folder != null)
            {
                result.TaskId = folder.Id;
                result.TaskName = folder.Name;
            }
        }

        /// <summary>
        /// Modes 1 and 2 drop the latest results, 3 and 4 delete the definition (4 with its results);
        /// a task with live child tasks cannot lose its definition. Undelete restores a deleted task.
        /// </summary>
        private void Handle(DeleteTaskCommand command)
        {
            DeleteTaskCommandResult result = (DeleteTaskCommandResult)command.Result;
            TaskRecord task = Find(command.TaskGUID);
            if (task == null || task.Deleted == command.Delete)
            {
                result.ErrorCode = command.Delete || task == null ? -2 : -4;
                return;
            }
            result.ErrorCode = 0;
            if (!command.Delete)
            {
                task.Deleted = false;
                return;
            }
            if (command.DeleteMode >= 3 && m_tasks.Any(t => !t.Deleted && t.ParentGuid == task.Info.GUID))
            {
                result.ErrorCode = -7;
                return;
            }
            if (command.DeleteMode != 3)
                task.Features.Clear();
            task.Deleted = command.DeleteMode >= 3;
        }

        /// <summary>
        /// A task definition's version counts its revisions; a task type's version is the one the
        /// settings give for its tag, 0.0.0.0 for a tag they do not name.
        /// </summary>
        private void Handle(TaskDefinitionVersionCommand command)
        {
            TaskDefinitionVersionCommandResult result = (TaskDefinitionVersionCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            JsonElement version;
            result.ErrorCode = task == null ? 103 : 0;
            if (task != null && command.Mode == TaskDefinitionVersionCommand.MODE_TASK_DEFINITION)
                result.Version = new Version(1, 0, 0, task.Revision);
            else if (task != null && m_settings.GetProperty("TaskTypeDefinitionVersions").TryGetProperty(task.Info.ToolType, out version))
                result.Version = Version.Parse(version.GetString());
        }

        private void Handle(TaskDefinitionPropertiesCommand command)
        {
            TaskDefinitionPropertiesCommandResult result = (TaskDefinitionPropertiesCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            if (task == null || (command.Mode != 0 && command.Mode != 2))
            {
                result.ErrorCode = -6;
                return;
            }
            if (command.Mode == 2)
            {
                task.Properties = command.Properties.ToList();
                task.Revision++;
            }
            else if (task.Properties.Count == 0)
            {
                result.ErrorCode = -7;
                return;
            }
            result.Properties = task.Properties.ToList();
            result.ErrorCode = 0;
        }

        /// <summary>
        /// Copies the source folder's sub-folders into the server's own template folder of the
        /// config and records their names as the templates tasks can be created from.
        /// </summary>
        private void Handle(RegisterTaskTemplateCommand command)
        {
            RegisterTaskTemplateCommandResult result = (RegisterTaskTemplateCommandResult)command.Result;
            if (string.IsNullOrEmpty(command.TemplateSourceFolder) || !Directory.Exists(command.TemplateSourceFolder))
            {
                result.ErrorCode = -3;
                return;
            }
            List<string> names = new List<string> { command.TemplateFolderName };
            foreach (string source in Directory.GetDirectories(command.TemplateSourceFolder))
            {
                string name = Path.GetFileName(source);
                CopyFolder(source, Path.Combine(TemplateFolder(command.Config, command.TemplateFolderName), name));
                names.Add(name);
            }
            m_templates[TemplateKey(command.Config, command.TemplateFolderName)] = names;
            result.ErrorCode = 0;
        }

        private void Handle(UnregisterTaskTemplateCommand command)
        {
            UnregisterTaskTemplateCommandResult result = (UnregisterTaskTemplateCommandResult)command.Result;
            result.ErrorCode = m_templates.Remove(TemplateKey(command.Config, command.TemplateFolderName)) ? 0 : -3;
            string folder = TemplateFolder(command.Config, command.TemplateFolderName);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private void Handle(IsTaskTemplateRegisteredCommand command)
        {
            IsTaskTemplateRegisteredCommandResult result = (IsTaskTemplateRegisteredCommandResult)command.Result;
            result.IsRegistered = m_templates.ContainsKey(TemplateKey(command.Config, command.TemplateFolderName));
            result.ErrorCode = 0;
        }

        private static string TemplateKey(string config, string templateFolderName)
        {
            return config + "/" + templateFolderName;
        }

        private string TemplateFolder(string config, string templateFolderName)
        {
            return Path.Combine(m_templateRoot, config, templateFolderName);
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(source))
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
        }

        /// <summary>
        /// Module and licence checks: the stand-in holds no licence and always refuses.
        /// </summary>
        private void Handle(CheckModuleStatusCommand command)
        {
            command.Result.ErrorCode = (int)ErrorCodes.ERROR;
        }

        private void Handle(UseModuleLoginCommand command)
        {
            command.Result.ErrorCode = (int)ErrorCodes.ERROR;
        }
    }
}
