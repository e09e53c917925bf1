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
    /// Task files, textures, units, versions, model info and feature toggles. The units, the task
    /// type definition versions, model info and the toggles come from settings.json beside the program.
    /// </summary>
    public partial class Model
    {
        private const string MiscProjectFiles = "MiscProjectFiles";
        private const string TextureTag = "TEXTURE";

        private readonly JsonElement m_settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json"))).RootElement;

        /// <summary>
        /// Every task has the file list MiscProjectFiles; other attachments exist once they are set.
        /// The files of one attachment go back joined with '|'.
        /// </summary>
        private void Handle(GetTaskAttachmentCommand command)
        {
            GetTaskAttachmentCommandResult result = (GetTaskAttachmentCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            List<string> files = null;
            if (task == null)
                result.ErrorCode = -2;
            else if (task.Attachments.TryGetValue(command.AttachmentName, out files) || command.AttachmentName == MiscProjectFiles)
                result.ErrorCode = 0;
            else
                result.ErrorCode = -3;
            result.AttachmentFile = files == null ? "" : string.Join("|", files);
        }

        private void Handle(SetTaskAttachmentsCommand command)
        {
            TaskRecord task = FindLive(command.TaskGuid);
            command.Result.ErrorCode = task == null ? -2 : 0;
            if (task != null)
                task.Attachments[command.AttachmentListName] = command.FullFileNames.ToList();
        }

        /// <summary>
        /// An imported file is kept as one of the task's documents, its content in Base64.
        /// </summary>
        private void Handle(ImportFileCommand command)
        {
            TaskRecord task = FindLive(command.TaskGUID);
            command.Result.ErrorCode = task == null ? -5 : string.IsNullOrEmpty(command.FileName) ? -6 : !File.Exists(command.FileName) ? -7 : 0;
            if (command.Result.ErrorCode == 0)
                task.Documents.Add(new KeyValuePair<string, string>(Path.GetFileName(command.FileName), Convert.ToBase64String(File.ReadAllBytes(command.FileName))));
        }

        private void Handle(GetTaskDocumentsCommand command)
        {
            GetTaskDocumentsCommandResult result = (GetTaskDocumentsCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            result.ErrorCode = task == null ? -3 : 0;
            if (task != null)
                result.Documents = task.Documents.ToList();
        }

        /// <summary>
        /// Texture tasks keep each file's name with its URI. Create makes one under a parent task,
        /// find returns it, get resolves names, update replaces all files; a file that does not
        /// exist gives -6, a repeated name -7, an unknown task -5.
        /// </summary>
        private void Handle(TextureTaskCommand command)
        {
            TextureTaskCommandResult result = (TextureTaskCommandResult)command.Result;
            uint mode = command.Mode & TextureTaskCommand.MODE_MASK;
            TaskRecord task = FindLive(command.TaskGuid);
            if (task?.Textures == null && mode != TextureTaskCommand.MODE_CREATE && mode != TextureTaskCommand.MODE_FIND_TASK)
                task = null;
            List<string> names = command.TextureFiles.Select(Path.GetFileName).ToList();
            result.ErrorCode = task == null ? -5 : 0;
            if (task == null)
                return;
            if (mode == TextureTaskCommand.MODE_FIND_TASK)
            {
                TaskRecord texture = m_tasks.LastOrDefault(t => !t.Deleted && t.ParentGuid == task.Info.GUID && t.Textures != null);
                result.ErrorCode = texture == null ? -5 : 0;
                if (texture != null)
                    result.ResultTaskType = Describe(texture, false);
                return;
            }
            if (mode == TextureTaskCommand.MODE_CREATE || mode == TextureTaskCommand.MODE_UPDATE)
            {
                result.ErrorCode = command.TextureFiles.Any(f => !File.Exists(f)) ? -6 : names.Distinct().Count() != names.Count ? -7 : 0;
                if (result.ErrorCode != 0)
                    return;
                if (mode == TextureTaskCommand.MODE_CREATE)
                    task = AddTask(command.TaskName, TextureTag, TaskType.TaskType_Type.SINGLE, task.Info.GUID);
                task.Textures = command.TextureFiles.ToDictionary(Path.GetFileName, f => new Uri(Path.GetFullPath(f)).AbsoluteUri);
            }
            result.TaskGuid = task.Info.GUID;
            result.TextureUrls = task.Textures.Where(t => names.Count == 0 || names.Contains(t.Key)).ToDictionary(t => t.Key, t => t.Value);
        }

        /// <summary>
        /// The model's units are those of the settings; values convert through each distance unit's
        /// length in metres.
        /// </summary>
        private void Handle(UnitSystemCommand command)
        {
            UnitSystemCommandResult result = (UnitSystemCommandResult)command.Result;
            result.UnitSystem = Enum.Parse<UnitSystem>(m_settings.GetProperty("UnitSystem").GetString());
            result.FootType = Enum.Parse<FootType>(m_settings.GetProperty("FootType").GetString());
            result.DistanceType = Enum.Parse<DistanceType>(m_settings.GetProperty("DistanceType").GetString());
            result.ErrorCode = 0;
            if (command.ValuesForConversion.Count == 0)
                return;
            if (!Metres.ContainsKey(command.FromType) || !Metres.ContainsKey(command.ToType))
            {
                result.ErrorCode = -5;
                return;
            }
            result.ValuesConverted.AddRange(command.ValuesForConversion.Select(v => v * Metres[command.FromType] / Metres[command.ToType]));
        }

        private static readonly Dictionary<DistanceType, double> Metres = new Dictionary<DistanceType, double>
        {
            { DistanceType.Meter, 1.0 },
            { DistanceType.Millimeter, 0.001 },
            { DistanceType.InternationalFoot, 0.3048 },
            { DistanceType.SurveyFoot, 1200.0 / 3937.0 }
        };

        /// <summary>
        /// The stand-in's own version, and the version of the command library it speaks as its
        /// plug-in version.
        /// </summary>
        private void Handle(VersionNumberCommand command)
        {
            VersionNumberCommandResult result = (VersionNumberCommandResult)command.Result;
            result.MainApplicationVersion = typeof(Model).Assembly.GetName().Version;
            result.ErrorCode = 0;
        }

        private void Handle(VersionNumberQuadriDllCommand command)
        {
            VersionNumberQuadriDllCommandResult result = (VersionNumberQuadriDllCommandResult)command.Result;
            result.QuadriDllVersion = typeof(ICommand).Assembly.GetName().Version;
            result.ErrorCode = 0;
        }

        private void Handle(GetModelInfoCommand command)
        {
            GetModelInfoCommandResult result = (GetModelInfoCommandResult)command.Result;
            result.ModelInfo = new ModelInfo { Name = m_settings.GetProperty("ModelName").GetString(), Path = m_settings.GetProperty("ModelPath").GetString() };
            result.ErrorCode = 0;
        }

        /// <summary>
        /// A key the settings do not name reads as false.
        /// </summary>
        private void Handle(GetFeatureTogglesValueCommand command)
        {
            GetFeatureTogglesValueCommandResult result = (GetFeatureTogglesValueCommandResult)command.Result;
            JsonElement value;
            result.Value = m_settings.GetProperty("FeatureToggles").TryGetProperty(command.Key, out value) && value.GetBoolean();
            result.ErrorCode = 0;
        }
    }
}
