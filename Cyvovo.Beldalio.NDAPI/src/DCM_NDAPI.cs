/*
 * Turns calls from the task connector into command objects, sends each through the private Send
 * helper to the shared BeldalioClient, and copies the command's result back into the return code
 * and the out or ref arguments. Send connects on demand and, when VersionNumberCheckFlag has
 * switched checking on, compares versions once right after each new connection before the first
 * command goes out. Task ids cross this boundary as base64 GUID text and are converted with
 * TaskGuid and TaskId, and categories become tag strings through Tag and FromTag. A few members
 * rewrite the server's success codes (-100 for feature commands, 1 for alignment info) or the
 * query codes inside GetFeatures into the codes callers expect. GetParabolaParameters and
 * GetRadiusOfParabola work out their answers locally and never contact the server.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Client;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.LocationalAttributes;

namespace Cyvovo.Beldalio.NDAPI
{
    /// <summary>
    /// The facade between the task connector and the command client. Each server-backed member
    /// builds one command, sends it through BeldalioClient and turns its result into the return
    /// code and the out values its callers read. A member returns its "not running" code, without
    /// sending, when the server cannot be reached.
    /// </summary>
    public sealed class DCM_NDAPI
    {
        /// <summary>
        /// The constructor is private, so this is the only instance, and the version-check flag it
        /// holds applies to every caller in the process.
        /// </summary>
        public static DCM_NDAPI Instance { get; } = new DCM_NDAPI();

        /// <summary>
        /// Starts out false, so versions go unchecked until VersionNumberCheckFlag(true) is called.
        /// Only CheckVersions reads it.
        /// </summary>
        private bool m_checkVersions;

        private DCM_NDAPI()
        {
        }

        /// <summary>
        /// The upper-case members are aliases with the same values, so GENERALDESIGNTASK ==
        /// GeneralDesign. Tag has no string for Unspecified or All and maps both to "".
        /// </summary>
        public enum TaskCategories
        {
            Unspecified = 0,
            GeneralDesign = 1,
            Collection = 2,
            Classification = 3,
            ClassificationSet = 4,
            All = 5,
            GENERALDESIGNTASK = GeneralDesign,
            COLLECTIONTASK = Collection,
            CLASSIFICATION = Classification,
            CLASSIFICATIONSET = ClassificationSet
        }

        #region Static helpers

        /// <summary>
        /// Parses the GUID text (an invalid string throws before anything is encoded) and
        /// base64-encodes the 16 bytes in Guid.ToByteArray order. Sixteen bytes always give 24
        /// characters that end in "==".
        /// </summary>
        public static string EncodeBase64GUID(string guidText)
        {
            return Convert.ToBase64String(new Guid(guidText).ToByteArray());
        }

        /// <summary>
        /// Plain GUID text is accepted too and returned as it is, in "D" form.
        /// </summary>
        public static string DecodeBase64GUID(string encoded)
        {
            Guid guid;
            // A 24-character base64 id can never match the 36-character hyphenated "D" form, so
            // the two inputs cannot be confused.
            if (Guid.TryParseExact(encoded, "D", out guid))
                return guid.ToString("D");
            // Throws FormatException when the text is not base64, and ArgumentException when it
            // decodes to anything other than 16 bytes.
            return new Guid(Convert.FromBase64String(encoded)).ToString("D");
        }

        /// <summary>
        /// Uses the invariant culture so the digits and minus sign do not depend on the thread
        /// culture. For example, (12, 345, 2) gives "12:345:2".
        /// </summary>
        public static string EncodeFeatureIdToString(int typeId, int id, short versionId)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", typeId, id, versionId);
        }

        /// <summary>
        /// The reverse of EncodeFeatureIdToString. Fewer than three parts throws
        /// IndexOutOfRangeException, and parts after the third are ignored. A non-numeric part, or
        /// a version outside the short range, throws, and any refs assigned before that part keep
        /// their new values.
        /// </summary>
        public static void DecodeFeatureId(string encoded, ref int typeId, ref int id, ref short versionId)
        {
            string[] parts = encoded.Split(':');
            typeId = int.Parse(parts[0], CultureInfo.InvariantCulture);
            id = int.Parse(parts[1], CultureInfo.InvariantCulture);
            versionId = short.Parse(parts[2], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Goes through DecodeBase64GUID, so a task id may be given either as base64 or as plain
        /// "D" text. A malformed id throws here, before any command is built.
        /// </summary>
        private static Guid TaskGuid(string taskId)
        {
            return new Guid(DecodeBase64GUID(taskId));
        }

        /// <summary>
        /// The inverse of TaskGuid. It always produces the base64 form that callers receive as a
        /// task id.
        /// </summary>
        private static string TaskId(Guid taskGuid)
        {
            return EncodeBase64GUID(taskGuid.ToString());
        }

        /// <summary>
        /// Gives the tag string the server commands carry for a category. Unspecified and All fall
        /// to the default and send an empty tag.
        /// </summary>
        private static string Tag(TaskCategories category)
        {
            switch (category)
            {
                case TaskCategories.GeneralDesign: return "GENERALDESIGNTASK";
                case TaskCategories.Collection: return "COLLECTIONTASK";
                case TaskCategories.Classification: return "CLASSIFICATION";
                case TaskCategories.ClassificationSet: return "CLASSIFICATIONSET";
                default: return "";
            }
        }

        /// <summary>
        /// Any tag not listed, null included, maps to Unspecified rather than throwing.
        /// </summary>
        private static TaskCategories FromTag(string tag)
        {
            switch (tag)
            {
                case "GENERALDESIGNTASK": return TaskCategories.GeneralDesign;
                case "COLLECTIONTASK": return TaskCategories.Collection;
                case "CLASSIFICATION": return TaskCategories.Classification;
                case "CLASSIFICATIONSET": return TaskCategories.ClassificationSet;
                default: return TaskCategories.Unspecified;
            }
        }

        #endregion

        #region Transport

        /// <summary>
        /// Connects when needed, checks the versions after a new connection while the check is on,
        /// then sends the command. Returns the result's error code, or notRunning when the server
        /// cannot be reached; the result then keeps its constructor values.
        /// </summary>
        private int Send<TResult>(ICommand command, int notRunning, out TResult result) where TResult : ICommandResult
        {
            // The cast is done before anything is sent, so the out value is assigned on every
            // return path. A TResult that does not match the command's result type throws
            // InvalidCastException at this point.
            result = (TResult)command.Result;
            // The version check sits only on the branch that has just connected. A later call that
            // finds the client connected sends without checking again.
            if (!BeldalioClient.Instance.IsConnected)
            {
                if (!BeldalioClient.Instance.Connect())
                    return notRunning;
                int versionCheck = CheckVersions();
                // A version mismatch returns -22 or -23 in place of the command's own code, and
                // the command is not sent.
                if (versionCheck != 0)
                    return versionCheck;
            }
            BeldalioClient.Instance.ProcessCommand(command);
            // ErrorCode is read from the object fetched before sending, so the code returned is
            // the command's code only when processing fills that same result object.
            return result.ErrorCode;
        }

        /// <summary>
        /// Sends the version query directly through ProcessCommand rather than through Send, which
        /// avoids re-entering the connect path. If the query itself fails, it returns 0 and lets
        /// the connection proceed. Only Major and Minor are compared. For example, 3.1 against 3.2
        /// gives -23, and 2.x against 3.x gives -22.
        /// </summary>
        private int CheckVersions()
        {
            if (!m_checkVersions)
                return 0;
            VersionNumberQuadriDllCommand command = new VersionNumberQuadriDllCommand();
            BeldalioClient.Instance.ProcessCommand(command);
            VersionNumberQuadriDllCommandResult result = (VersionNumberQuadriDllCommandResult)command.Result;
            if (result.ErrorCode != 0)
                return 0;
            if (result.QuadriDllVersion.Major != result.TaskConnectorVersion.Major)
                return -22;
            if (result.QuadriDllVersion.Minor != result.TaskConnectorVersion.Minor)
                return -23;
            return 0;
        }

        #endregion

        #region Infrastructure

        /// <summary>
        /// The code from Send is discarded, so callers read ErrorCode from the returned result.
        /// When the server is unreachable or the version check fails, that result is the command's
        /// untouched result object.
        /// </summary>
        public ICommandResult ExecuteCommand(ICommand command)
        {
            ICommandResult result;
            Send(command, -1, out result);
            return result;
        }

        /// <summary>
        /// After disconnecting, the next Send reconnects and, if checking is on, runs the version
        /// check again.
        /// </summary>
        public void Disconnect()
        {
            BeldalioClient.Instance.Disconnect();
        }

        /// <summary>
        /// Takes effect at the next new connection. A connection that is already open is not
        /// rechecked.
        /// </summary>
        public void VersionNumberCheckFlag(bool checkVersions)
        {
            m_checkVersions = checkVersions;
        }

        /// <summary>
        /// Begin and end are the same command told apart by IsBegin. Nothing here tracks whether
        /// calls come in pairs.
        /// </summary>
        public int BeginBatchUpdate()
        {
            BatchUpdateCommandResult result;
            return Send(new BatchUpdateCommand { IsBegin = true }, -1, out result);
        }

        public int EndBatchUpdate()
        {
            BatchUpdateCommandResult result;
            return Send(new BatchUpdateCommand { IsBegin = false }, -1, out result);
        }

        #endregion

        #region Finding and creating tasks

        /// <summary>
        /// Sends a general-design task command in get mode, filtered by the external system tag and
        /// the reserved flag. taskType is copied from the result even when the code is nonzero.
        /// </summary>
        public int GetTasks(TaskCategories category, string externalSystemTag, out TaskType taskType, bool onlyReserved)
        {
            GeneralDesignTaskCommand command = new GeneralDesignTaskCommand { Mode = GeneralDesignTaskCommand.CommandMode.MODE_GET_TASK, ExternalSystemTag = externalSystemTag, OnlyReserved = onlyReserved };
            GeneralDesignTaskCommandResult result;
            int code = Send(command, -1, out result);
            taskType = result.ResultTaskType;
            return code;
        }

        /// <summary>
        /// The category becomes its tag through Tag, so Unspecified and All send an empty ToolType.
        /// </summary>
        public int GetTasks(TaskCategories category, out TaskType taskType, bool onlyReserved)
        {
            GetTaskTypesCommandResult result;
            int code = Send(new GetTaskTypesCommand { ToolType = Tag(category), OnlyReserved = onlyReserved }, -1, out result);
            taskType = result.ResultTaskType;
            return code;
        }

        /// <summary>
        /// getChildren is passed to the server unchanged. taskType is assigned whatever the result
        /// holds, whatever the code.
        /// </summary>
        public int GetTaskFromId(string taskId, out TaskType taskType, bool getChildren = false)
        {
            GetTaskFromIdCommandResult result;
            int code = Send(new GetTaskFromIdCommand { TaskGUID = TaskGuid(taskId), GetChildren = getChildren }, -1, out result);
            taskType = result.ResultTaskType;
            return code;
        }

        /// <summary>
        /// The category ref is of type System.Enum and receives a boxed TaskCategories, which is
        /// Unspecified when the returned tag is not one of the four known tags. Both refs are
        /// overwritten on every return.
        /// </summary>
        public int GetTaskNameByID(string taskId, ref string taskName, ref System.Enum category)
        {
            GetTaskDefinitionNameByIdCommandResult result;
            int code = Send(new GetTaskDefinitionNameByIdCommand { TaskGUID = TaskGuid(taskId) }, -1, out result);
            taskName = result.TaskDefinitionName;
            category = FromTag(result.TAG);
            return code;
        }

        /// <summary>
        /// The caller's taskType is replaced with the result's TaskTypeFound even when the code is
        /// nonzero.
        /// </summary>
        public int GetTaskWithObjectIdAsResult(int featureId, ref TaskType taskType, TaskCategories category)
        {
            GetTaskWithObjectIdAsResultCommandResult result;
            int code = Send(new GetTaskWithObjectIdAsResultCommand { ObjectId = featureId, TAG = Tag(category) }, -1, out result);
            taskType = result.TaskTypeFound;
            return code;
        }

        /// <summary>
        /// Wraps the single-task lookup in a list. The caller's list is always replaced by a new
        /// one, which holds the task only when one came back with a non-empty GUID. So a code of 0
        /// with an empty list means no task was found.
        /// </summary>
        public int GetTasksWithObjectIdAsResult(int featureId, ref List<TaskType> taskTypes, TaskCategories category)
        {
            TaskType found = null;
            int code = GetTaskWithObjectIdAsResult(featureId, ref found, category);
            taskTypes = new List<TaskType>();
            if (found != null && found.GUID != Guid.Empty)
                taskTypes.Add(found);
            return code;
        }

        /// <summary>
        /// The caller's list reference is replaced by the result's own list, not filled in place.
        /// </summary>
        public int GetTasksByNetElementId(int refLinkId, ref List<TaskType> taskTypes, TaskCategories category)
        {
            GetTasksByNetElementIdCommandResult result;
            int code = Send(new GetTasksByNetElementIdCommand { RefLinkId = refLinkId, TAG = Tag(category) }, -1, out result);
            taskTypes = result.TaskTypes;
            return code;
        }

        /// <summary>
        /// The same command type as the first GetTasks, switched to create mode, with the task
        /// name, template name and parent filled in.
        /// </summary>
        public int CreateGeneralDesignTask(string name, string taskTemplate, out TaskType task, string parent)
        {
            GeneralDesignTaskCommand command = new GeneralDesignTaskCommand { Mode = GeneralDesignTaskCommand.CommandMode.MODE_CREATE_TASK, TaskName = name, TemplateName = taskTemplate, TaskDefinitionParent = parent };
            GeneralDesignTaskCommandResult result;
            int code = Send(command, -1, out result);
            task = result.ResultTaskType;
            return code;
        }

        /// <summary>
        /// The new task's GUID is base64-encoded into taskId even when the code is nonzero, so
        /// check the code before using the id.
        /// </summary>
        public int CreateTask(TaskCategories category, string name, out string taskId, string parent, bool flag = false)
        {
            CreateTaskDefinitionFromDefaultTemplateCommand command = new CreateTaskDefinitionFromDefaultTemplateCommand { TAG = Tag(category), TaskDefinitionName = name, TaskDefinitionParent = parent };
            CreateTaskDefinitionFromDefaultTemplateCommandResult result;
            int code = Send(command, -1, out result);
            taskId = TaskId(result.TaskGUID);
            return code;
        }

        /// <summary>
        /// This member reports "not running" as -2, where the task lookups above use -1. Callers
        /// must check the code each member uses.
        /// </summary>
        public int CreateTaskFolder(string name, out int folderId, int parentFolderId)
        {
            CreateTaskFolderCommandResult result;
            int code = Send(new CreateTaskFolderCommand { FolderName = name, ParentFolderId = parentFolderId }, -2, out result);
            folderId = result.FolderId;
            return code;
        }

        /// <summary>
        /// The folder id is sent as the TaskId of a task-info command, and the folder name is read
        /// back from TaskName.
        /// </summary>
        public int GetTaskFolderNameFromId(int folderId, out string name)
        {
            GetTaskInfoCommandResult result;
            int code = Send(new GetTaskInfoCommand { TaskId = folderId }, -2, out result);
            name = result.TaskName;
            return code;
        }

        /// <summary>
        /// mode and delete are passed to the server as DeleteMode and Delete without being checked
        /// here.
        /// </summary>
        public int DeleteTask(string taskId, int mode, bool delete)
        {
            DeleteTaskCommandResult result;
            return Send(new DeleteTaskCommand { TaskGUID = TaskGuid(taskId), DeleteMode = mode, Delete = delete }, -1, out result);
        }

        /// <summary>
        /// Shares TaskDefinitionVersion with GetTaskTypeDefinitionVersion. The two differ only in
        /// the mode constant sent.
        /// </summary>
        public int GetTaskDefinitionVersion(string taskId, out Version version)
        {
            return TaskDefinitionVersion(TaskDefinitionVersionCommand.MODE_TASK_DEFINITION, taskId, out version);
        }

        public int GetTaskTypeDefinitionVersion(string taskId, out Version version)
        {
            return TaskDefinitionVersion(TaskDefinitionVersionCommand.MODE_TASK_TYPE_DEFINITION, taskId, out version);
        }

        /// <summary>
        /// Reports "not running" as -2. version is copied from the result on every return.
        /// </summary>
        private int TaskDefinitionVersion(uint mode, string taskId, out Version version)
        {
            TaskDefinitionVersionCommandResult result;
            int code = Send(new TaskDefinitionVersionCommand { Mode = mode, TaskGUID = TaskGuid(taskId) }, -2, out result);
            version = result.Version;
            return code;
        }

        /// <summary>
        /// The category travels as TaskTypeTag, so All and Unspecified send an empty tag.
        /// </summary>
        public int RegisterTaskTemplate(TaskCategories category, string configName, string templateFolderName, string templateSourceFolder)
        {
            RegisterTaskTemplateCommand command = new RegisterTaskTemplateCommand { TaskTypeTag = Tag(category), Config = configName, TemplateFolderName = templateFolderName, TemplateSourceFolder = templateSourceFolder };
            RegisterTaskTemplateCommandResult result;
            return Send(command, -1, out result);
        }

        public int UnregisterTaskTemplate(TaskCategories category, string configName, string templateFolderName)
        {
            UnregisterTaskTemplateCommandResult result;
            return Send(new UnregisterTaskTemplateCommand { TaskTypeTag = Tag(category), Config = configName, TemplateFolderName = templateFolderName }, -1, out result);
        }

        /// <summary>
        /// registered is copied from the result even when the code is nonzero, so it is meaningful
        /// only when the code is 0.
        /// </summary>
        public int IsTaskTemplateRegistered(TaskCategories category, string configName, string templateFolderName, out bool registered)
        {
            IsTaskTemplateRegisteredCommandResult result;
            int code = Send(new IsTaskTemplateRegisteredCommand { TaskTypeTag = Tag(category), Config = configName, TemplateFolderName = templateFolderName }, -1, out result);
            registered = result.IsRegistered;
            return code;
        }

        #endregion

        #region Task properties, attachments, queries, documents

        /// <summary>
        /// The caller's list is sent only in mode 2 and replaced by the result's list only in mode
        /// 0. Any other mode neither sends the list nor touches the ref. In mode 0 the copy happens
        /// whatever the code.
        /// </summary>
        public int TaskDefinitionProperties(int mode, string taskId, ref List<KeyValuePair<string, string>> properties, int reserved)
        {
            TaskDefinitionPropertiesCommand command = new TaskDefinitionPropertiesCommand { Mode = mode, TaskGUID = TaskGuid(taskId), Reserved = reserved };
            if (mode == 2)
                command.Properties = properties;
            TaskDefinitionPropertiesCommandResult result;
            int code = Send(command, -2, out result);
            if (mode == 0)
                properties = result.Properties;
            return code;
        }

        /// <summary>
        /// The server joins the file names with '|', a character no file path holds.
        /// </summary>
        public int GetTaskAttachments(string taskId, string attachmentName, int flag, out List<string> files)
        {
            string joined;
            // Reads the named attachment property as a single string and splits it into the list.
            int code = GetTaskAttachmentFromNamedProperty(taskId, attachmentName, flag, out joined);
            // A null or empty string gives an empty list. "a.dwg|b.dwg" gives two entries, and a
            // trailing '|' would add an empty last entry.
            files = string.IsNullOrEmpty(joined) ? new List<string>() : joined.Split('|').ToList();
            return code;
        }

        /// <summary>
        /// flag is passed to the server unchanged as PathAndExtensionFlag. file is copied from the
        /// result on every return.
        /// </summary>
        public int GetTaskAttachmentFromNamedProperty(string taskId, string propertyName, int flag, out string file)
        {
            GetTaskAttachmentCommandResult result;
            int code = Send(new GetTaskAttachmentCommand { TaskGUID = TaskGuid(taskId), AttachmentName = propertyName, PathAndExtensionFlag = flag }, -1, out result);
            file = result.AttachmentFile;
            return code;
        }

        /// <summary>
        /// The whole list is stored under the one attachment list name in a single command.
        /// </summary>
        public int SetTaskAttachments(string taskId, string attachmentListName, List<string> files)
        {
            SetTaskAttachmentsCommandResult result;
            return Send(new SetTaskAttachmentsCommand { TaskGuid = TaskGuid(taskId), AttachmentListName = attachmentListName, FullFileNames = files }, -1, out result);
        }

        /// <summary>
        /// Stores a one-element list through SetTaskAttachments.
        /// </summary>
        public int SetTaskAttachment(string taskId, string attachmentName, string file)
        {
            return SetTaskAttachments(taskId, attachmentName, new List<string> { file });
        }

        /// <summary>
        /// This and GetTaskQueryTaskIDs send the same query command and read different lists from
        /// its result, so each call is a separate round trip.
        /// </summary>
        public int GetTaskQueryObjectIDs(string taskId, string queryName, out List<string> ids)
        {
            GetQueryObjectIdsCommandResult result;
            int code = GetQueryIds(TaskGuid(taskId), queryName, -1, out result);
            ids = result.ObjectIdList;
            return code;
        }

        public int GetTaskQueryTaskIDs(string taskId, string queryName, out List<string> taskIds)
        {
            GetQueryObjectIdsCommandResult result;
            int code = GetQueryIds(TaskGuid(taskId), queryName, -1, out result);
            taskIds = result.TaskIdList;
            return code;
        }

        /// <summary>
        /// Takes the "not running" code as a parameter. Every caller shown passes -1, and
        /// GetFeatures depends on that to remap it.
        /// </summary>
        private int GetQueryIds(Guid taskGuid, string queryName, int notRunning, out GetQueryObjectIdsCommandResult result)
        {
            return Send(new GetQueryObjectIdsCommand { TaskGUID = taskGuid, QueryName = queryName }, notRunning, out result);
        }

        /// <summary>
        /// ids are sent as given, and the server receives them as the query's object id list.
        /// </summary>
        public int SetTaskQueryObjectIDs(string taskId, string queryName, List<string> ids)
        {
            SetQueryObjectIdsCommandResult result;
            return Send(new SetQueryObjectIdsCommand { TaskGUID = TaskGuid(taskId), QueryName = queryName, ObjectIdList = ids }, -1, out result);
        }

        /// <summary>
        /// The caller's list is replaced with the result's Documents on every return.
        /// </summary>
        public int GetTaskDocuments(string taskId, ref List<KeyValuePair<string, string>> documents)
        {
            GetTaskDocumentsCommandResult result;
            int code = Send(new GetTaskDocumentsCommand { TaskGUID = TaskGuid(taskId) }, -1, out result);
            documents = result.Documents;
            return code;
        }

        #endregion

        #region Features and the temporary database

        /// <summary>
        /// The temporary database id comes back as Guid.ToString() ("D" text), not base64 like task
        /// ids. CloseTempQuadri and the feature members parse it with new Guid.
        /// </summary>
        public int OpenTempQuadri(out string tempDbId)
        {
            OpenTempQuadriCommandResult result;
            int code = Send(new OpenTempQuadriCommand(), -1, out result);
            tempDbId = result.TempDbGuid.ToString();
            return code;
        }

        /// <summary>
        /// A malformed id throws FormatException before anything is sent.
        /// </summary>
        public int CloseTempQuadri(string tempDbId)
        {
            CloseTempQuadriCommandResult result;
            return Send(new CloseTempQuadriCommand { TempDbGuid = new Guid(tempDbId) }, -1, out result);
        }

        /// <summary>
        /// The feature command reports success as -100; it is returned as 0.
        /// </summary>
        public int SetFeature(Guid taskGuid, string tempDbId, ref List<KeyValuePair<string, string>> attributes, Geometry geometry, string externalId = null)
        {
            // Unlike the task-id members, the task is given as a Guid, while the temporary
            // database id is parsed from its text. externalId is optional and travels in
            // RealWorlObjId.
            FeatureCommand command = new FeatureCommand { Mode = FeatureCommand.MODE_CREATE, TaskGuid = taskGuid, TempDbGuid = new Guid(tempDbId), Attributes = attributes, SpatialAttribute = geometry, RealWorlObjId = externalId };
            return SendFeatureCommand(command);
        }

        public int DeleteTaskResultFeaturesByExternalId(Guid taskGuid, List<string> externalIds)
        {
            // Removes the result features whose external ids are in the list. No temporary
            // database id is needed for this mode.
            return SendFeatureCommand(new FeatureCommand { Mode = FeatureCommand.MODEL_DELETE_FEATURE_BY_EXTERNALIDS, TaskGuid = taskGuid, RealWorldObjIds2Del = externalIds });
        }

        /// <summary>
        /// Only the default-value code becomes 0. Every other code, including -1 for "not running",
        /// is passed through unchanged.
        /// </summary>
        private int SendFeatureCommand(FeatureCommand command)
        {
            FeatureCommandResult result;
            int code = Send(command, -1, out result);
            return code == (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE ? 0 : code;
        }

        public int ShowConversionRuleEditor(Guid taskGuid, string tempDbId, bool convert, bool createNewIfDeleted)
        {
            // convert chooses between the edit-only mode and the edit-and-convert mode.
            // createNewIfDeleted then ORs its flag bit onto whichever was chosen.
            uint mode = convert ? FeatureCommand.MODE_EDIT_CONVERSION_FILE_AND_CONVERT : FeatureCommand.MODE_EDIT_CONVERSION_FILE;
            if (createNewIfDeleted)
                mode |= (uint)FeatureCommand.MODE_FLAG_CREATENEW_IF_DELETED;
            FeatureCommandResult result;
            // This goes through Send directly, not SendFeatureCommand, so its code is returned
            // raw, without the -100 to 0 mapping.
            return Send(new FeatureCommand { Mode = mode, TaskGuid = taskGuid, TempDbGuid = new Guid(tempDbId) }, -1, out result);
        }

        public int ImportFile(Guid taskGuid, string filename, string format, string version)
        {
            ImportFileCommandResult result;
            // filename, format and version are passed to the server unchanged.
            return Send(new ImportFileCommand { TaskGUID = taskGuid, FileName = filename, Format = format, FileVersion = version }, -1, out result);
        }

        public int MarkTaskAsUpdated(string taskId)
        {
            TaskExecutionTimeStampCommandResult result;
            // Stamps local time (DateTime.Now), so the stored time depends on the machine's time
            // zone.
            return Send(new TaskExecutionTimeStampCommand { TaskGUID = TaskGuid(taskId), SetTimeStamp = true, TimeStamp = DateTime.Now }, -1, out result);
        }

        #endregion

        #region Result features, quantities, locational data

        /// <summary>
        /// Fetches features without geometry and turns each one, in order, into a pair keyed by its
        /// encoded object id, with a new empty list as the value. If the query lookup fails early,
        /// the features list stays empty and so does the result.
        /// </summary>
        public int GetTaskResultFeatureIdsAndGeometryTypes(Guid taskGuid, out List<KeyValuePair<string, List<int>>> result, string queryName)
        {
            List<GetFeatureCommandResult.FeatureInfo> features = new List<GetFeatureCommandResult.FeatureInfo>();
            int code = GetFeatures(taskGuid, queryName, false, ref features);
            result = features.Select(f => new KeyValuePair<string, List<int>>(f.EncodedObjectId, new List<int>())).ToList();
            return code;
        }

        public int GetFeaturesContent(Guid taskGuid, string queryName, bool useConversion, bool ignoreAttributes, bool ignoreGeometry, ref List<GetFeatureCommandResult.FeatureInfo> result)
        {
            // Geometry is requested unless ignoreGeometry is set. Attributes are always fetched
            // and then cleared here, so ignoreAttributes does not reduce what is transferred.
            int code = GetFeatures(taskGuid, queryName, !ignoreGeometry, ref result);
            if (ignoreAttributes)
                result.ForEach(f => f.Attributes = null);
            return code;
        }

        /// <summary>
        /// Attributes are always strings on the wire, so attributesAsStrings needs no field of its own.
        /// </summary>
        public int GetFeaturesContent(Guid taskGuid, string queryName, bool useConversion, bool ignoreAttributes, bool extractGeometry, bool attributesAsStrings, ref List<GetFeatureCommandResult.FeatureInfo> result)
        {
            // extractGeometry is negated here and negated again in the other overload, so true
            // ends up as ExtractGeometry = true.
            return GetFeaturesContent(taskGuid, queryName, useConversion, ignoreAttributes, !extractGeometry, ref result);
        }

        /// <summary>
        /// An empty query name reads the task's own result; any other name reads the features its
        /// named query holds. The query's ids come back in its own codes, which read here as the
        /// callers read them: not running -2, task not found -5, unknown query -6.
        /// </summary>
        private int GetFeatures(Guid taskGuid, string queryName, bool extractGeometry, ref List<GetFeatureCommandResult.FeatureInfo> features)
        {
            // The default mode reads the task's own feature ids. A named query switches the mode
            // and supplies the ids explicitly.
            GetFeatureCommand command = new GetFeatureCommand { TaskGUID = taskGuid, Mode = GetFeatureCommand.MODE_GET_FEATUREIDS_OF_SELECTED_TASK, ExtractGeometry = extractGeometry };
            if (!string.IsNullOrEmpty(queryName))
            {
                GetQueryObjectIdsCommandResult ids;
                // Passing -1 as the query's "not running" code lets the next line tell that case
                // apart and report it as -2, the same code the feature send below uses.
                int queryCode = GetQueryIds(taskGuid, queryName, -1, out ids);
                if (queryCode != 0)
                    return queryCode == -1 ? -2 : queryCode == -2 ? -5 : queryCode == -3 ? -6 : queryCode;
                command.Mode = GetFeatureCommand.MODE_GET_FEATURE_WITH_RENDERING_INFO;
                // Each id is parsed as an invariant int, and a non-numeric id throws
                // FormatException. An empty id list sends an empty array.
                command.ObjectIds = ids.ObjectIdList.Select(id => int.Parse(id, CultureInfo.InvariantCulture)).ToArray();
            }
            GetFeatureCommandResult result;
            int code = Send(command, -2, out result);
            // ToList copies the list, so the caller owns its own list. On an early return from the
            // query branch the caller's list is left as it was passed.
            features = result.FeatureInfoList.ToList();
            return code;
        }

        public int GetClippedFeaturesFromTaskQuery(Guid taskGuid, string queryName, LocationQuery clippingRegions, ref List<GetFeatureCommandResult.FeatureInfo> features)
        {
            GetClippedFeaturesFromTaskQueryCommandResult result;
            // Clipping happens in the server command. The caller's list is replaced by the
            // result's list.
            int code = Send(new GetClippedFeaturesFromTaskQueryCommand { TaskGuid = taskGuid, QueryName = queryName, ClippingRegions = clippingRegions }, -2, out result);
            features = result.FeatureInfoList;
            return code;
        }

        public int GetTaskSurfaces(string taskId, string queryName, System.Enum mode, ref List<GetTaskSurfacesCommandResult.FeatureInfo> features)
        {
            GetTaskSurfacesCommandResult result;
            // Convert.ToInt32 takes the enum's numeric value, so any enum type is accepted. A
            // value outside the int range throws OverflowException.
            int code = Send(new GetTaskSurfacesCommand { TaskGUID = TaskGuid(taskId), QueryName = queryName, ClippingMode = Convert.ToInt32(mode) }, -1, out result);
            features = result.FeatureInfoList;
            return code;
        }

        public int GetQuantities(List<string> featureIds, out List<QuantityValue> quantities)
        {
            // Asks for totals. The overload below sends the same command in location mode, with a
            // location attached.
            return GetQuantities(new GetQuantitiesCommand { Mode = GetQuantitiesCommand.MODE_TOTAL, FeatureIds = featureIds }, out quantities);
        }

        public int GetQuantities(List<string> featureIds, LocationQuery location, out List<QuantityValue> quantities)
        {
            return GetQuantities(new GetQuantitiesCommand { Mode = GetQuantitiesCommand.MODE_LOCATION, FeatureIds = featureIds, Location = location }, out quantities);
        }

        /// <summary>
        /// Both public GetQuantities overloads come here, so "not running" is -2 for both.
        /// </summary>
        private int GetQuantities(GetQuantitiesCommand command, out List<QuantityValue> quantities)
        {
            GetQuantitiesCommandResult result;
            int code = Send(command, -2, out result);
            quantities = result.Quantities;
            return code;
        }

        public int GetTaskQuantities(string taskId, string queryName, out List<QuantityValue> quantities)
        {
            // The task-level counterpart of GetQuantities. It sends the task and query in total
            // mode.
            return GetTaskQuantities(new TaskQuantitiesCommand { Mode = TaskQuantitiesCommand.MODE_TOTAL, TaskGUID = TaskGuid(taskId), QueryName = queryName }, out quantities);
        }

        /// <summary>
        /// The same command in clipped mode, with the location as the clip.
        /// </summary>
        public int GetClippedQuatitiesFromTaskQuery(string taskId, string queryName, LocationQuery location, out List<QuantityValue> quantities)
        {
            return GetTaskQuantities(new TaskQuantitiesCommand { Mode = TaskQuantitiesCommand.MODE_CLIPPED, TaskGUID = TaskGuid(taskId), QueryName = queryName, Location = location }, out quantities);
        }

        private int GetTaskQuantities(TaskQuantitiesCommand command, out List<QuantityValue> quantities)
        {
            TaskQuantitiesCommandResult result;
            int code = Send(command, -2, out result);
            quantities = result.Quantities;
            return code;
        }

        /// <summary>
        /// The caller's ref is replaced with the result's list of feature and attribute tuples.
        /// </summary>
        public int GetLocationalAttributes(List<FeatureId> featureIds, ref List<Tuple<FeatureId, List<LocationalAttributeBase>>> result)
        {
            GetLocationalAttributesCommandResult commandResult;
            int code = Send(new GetLocationalAttributesCommand { FeatureIds = featureIds }, -2, out commandResult);
            result = commandResult.LocationalAttributes;
            return code;
        }

        public int SetLocationalAttributes(List<Tuple<FeatureId, List<LocationalAttributeBase>>> attributes)
        {
            ICommandResult result;
            // TResult is ICommandResult itself, so the cast in Send only needs the result to
            // implement the interface.
            return Send(new SetLocationalAttributesCommand { LocationalAttributes = attributes }, -1, out result);
        }

        public int GetLocationQuery(Guid taskGuid, string queryName, ref LocationQuery location)
        {
            LocationQueryCommandResult result;
            // Get and update share one command type and differ in CommandMode. location is
            // overwritten on every return.
            int code = Send(new LocationQueryCommand { CommandMode = LocationQueryCommand.Mode.MODE_GET, TaskGuid = taskGuid, QueryName = queryName }, -1, out result);
            location = result.LocationQuery;
            return code;
        }

        public int SetLocationQuery(Guid taskGuid, string queryName, LocationQuery location)
        {
            LocationQueryCommandResult result;
            // Sends the caller's location query in update mode under the given query name.
            return Send(new LocationQueryCommand { CommandMode = LocationQueryCommand.Mode.MODE_UPDATE, TaskGuid = taskGuid, QueryName = queryName, LocationQuery = location }, -1, out result);
        }

        #endregion

        #region Alignments

        public int GetAlignmentPolyline(string taskId, System.Enum option, double optionValue, GetAlignmentPolylineCommand.GeomertryResultType resultType, ref List<KeyValuePair<double, Point>> polyline)
        {
            // The caller's enum is converted to CalcOption by its numeric value, so the enum must
            // use the same numbers. The cast does not validate, and any int becomes a CalcOption
            // value.
            GetAlignmentPolylineCommand command = new GetAlignmentPolylineCommand { TaskGUID = TaskGuid(taskId), Option = (GetAlignmentPolylineCommand.CalcOption)Convert.ToInt32(option), OptionValue = optionValue, ResultType = resultType };
            GetAlignmentPolylineCommandResult result;
            int code = Send(command, -2, out result);
            polyline = result.Polyline;
            return code;
        }

        /// <summary>
        /// The command reports success as 1; it is returned as 0.
        /// </summary>
        public int GetAlignmentCompleteInfo(string taskId, ref string name, ref string objectId, ref int refLinkId, ref List<HorizontalAlignmentElement> horizontal, ref List<VerticalAlignmentElement> vertical, ref List<VerticalAlignmentPIElement> verticalPI, ref int alignmentType)
        {
            GetAlignmentCompleteInfoCommandResult result;
            int code = GetAlignmentCompleteInfo(taskId, out result);
            name = result.Name;
            objectId = result.ObjectId;
            refLinkId = result.RefLinkId;
            horizontal = result.Horizontal;
            vertical = result.Vertical;
            verticalPI = result.VerticalPI;
            alignmentType = result.AlignmentType;
            return code;
        }

        /// <summary>
        /// Fetches the full alignment info just to read RefLinkId.
        /// </summary>
        public int GetReflinkFromAlignment(string taskId, out int linkSequenceId)
        {
            GetAlignmentCompleteInfoCommandResult result;
            int code = GetAlignmentCompleteInfo(taskId, out result);
            linkSequenceId = result.RefLinkId;
            return code;
        }

        private int GetAlignmentCompleteInfo(string taskId, out GetAlignmentCompleteInfoCommandResult result)
        {
            int code = Send(new GetAlignmentCompleteInfoCommand { TaskGUID = TaskGuid(taskId) }, -2, out result);
            // A code of 1 or 0 both read as 0. Every other code, including -2 for "not running",
            // passes through.
            return code == 1 ? 0 : code;
        }

        public int CreateReferencedAlignment(string name, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentElement> vertical, List<VerticalAlignmentPIElement> verticalPI, ref string createdName, ref string taskId, int alignmentType, int updateMode, string taskParent)
        {
            // UseVerticalPI is set exactly when vertical is null, so passing null for vertical
            // makes the server use the PI list.
            CreateReferencedAlignmentCommand command = new CreateReferencedAlignmentCommand { TaskName = name, Horizontal = horizontal, Vertical = vertical, VerticalPI = verticalPI, UseVerticalPI = vertical == null, AlignmentType = alignmentType, UpdateMode = updateMode, TaskDefinitionParent = taskParent };
            CreateReferencedAlignmentCommandResult result;
            int code = Send(command, -2, out result);
            // The new alignment's GUID is returned in base64 form. The code does not need to be 0
            // for this assignment to happen.
            taskId = TaskId(result.AlignmentTaskGUID);
            return code;
        }

        public int UpdateReferencedAlignment(string taskId, string name, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentElement> vertical, int alignmentType, int updateMode)
        {
            // Overload resolution on the list type chooses the vertical form. This one sends plain
            // vertical elements with UseVerticalPI false.
            return UpdateReferencedAlignment(new UpdateReferencedAlignmentCommand { Vertical = vertical, UseVerticalPI = false }, taskId, name, horizontal, alignmentType, updateMode);
        }

        public int UpdateReferencedAlignment(string taskId, string name, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentPIElement> verticalPI, int alignmentType, int updateMode)
        {
            // Sends PI elements with UseVerticalPI true.
            return UpdateReferencedAlignment(new UpdateReferencedAlignmentCommand { VerticalPI = verticalPI, UseVerticalPI = true }, taskId, name, horizontal, alignmentType, updateMode);
        }

        /// <summary>
        /// Fills in the fields both overloads share on the pre-filled command, then sends it with
        /// -2 for "not running".
        /// </summary>
        private int UpdateReferencedAlignment(UpdateReferencedAlignmentCommand command, string taskId, string name, List<HorizontalAlignmentElement> horizontal, int alignmentType, int updateMode)
        {
            command.AlignmentTaskGUID = TaskGuid(taskId);
            command.TaskName = name;
            command.Horizontal = horizontal;
            command.AlignmentType = alignmentType;
            command.UpdateMode = updateMode;
            UpdateReferencedAlignmentCommandResult result;
            return Send(command, -2, out result);
        }

        public int CreateNonReferencedAlignment(string ownerTaskId, string name, List<KeyValuePair<string, string>> attributes, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentElement> vertical, ref string createdName, ref string taskId, int updateMode, string taskParent)
        {
            // The owner task id is decoded first, so a malformed id throws before anything is
            // sent.
            CreateNonReferencedAlignmentCommand command = new CreateNonReferencedAlignmentCommand { OwnerTaskGUID = TaskGuid(ownerTaskId), TaskName = name, Attributes = attributes, Horizontal = horizontal, Vertical = vertical, UpdateMode = updateMode, TaskDefinitionParent = taskParent };
            CreateNonReferencedAlignmentCommandResult result;
            int code = Send(command, -2, out result);
            createdName = result.TaskName;
            // The name and id the server assigned are returned. The id is encoded in base64 even
            // when the code is nonzero.
            taskId = TaskId(result.AlignmentTaskGUID);
            return code;
        }

        #endregion

        #region Geometry and elevations

        public int TesselateExtrusion(NDAPI_ExtrusionSolid extrusion, double chordHeight, bool fillEnds, out TriangleSet triangles)
        {
            TessellateExtrusionCommandResult result;
            // chordHeight and fillEnds are passed unchanged. triangles comes from the result on
            // every return.
            int code = Send(new TessellateExtrusionCommand { Extrusion = extrusion, ChordHeight = chordHeight, FillEnds = fillEnds }, -1, out result);
            triangles = result.Triangles;
            return code;
        }

        public int TriangulateBoundedSurface(NDAPI_BoundedSurface surface, out TriangleSet triangles)
        {
            TriangulateBoundedSurfaceCommandResult result;
            int code = Send(new TriangulateBoundedSurfaceCommand { Surface = surface }, -1, out result);
            triangles = result.Triangles;
            return code;
        }

        public int ComputeStationNumbers(Guid alignmentTaskGuid, AlignmentGeometryDescription geometry, double tolerance, NDAPI_LineString lineString, out List<KeyValuePair<double, Point>> stations)
        {
            // The alignment is identified both by its task GUID and by a geometry description.
            // tolerance is passed to the server unchanged.
            ComputeStationNumbersCommand command = new ComputeStationNumbersCommand { AlignmentTaskGUID = alignmentTaskGuid, AlignmentGeometry = geometry, Tolerance = tolerance, LineString = lineString };
            ComputeStationNumbersCommandResult result;
            int code = Send(command, -1, out result);
            stations = result.Stations;
            return code;
        }

        /// <summary>
        /// Computed here, in the X-Y plane of the points (X station, Y elevation). The three points
        /// are the control polygon of the parabola; collinear points give -5 and leave the refs.
        /// </summary>
        public int GetParabolaParameters(Point start, Point pi, Point end, ref double focalLength, ref bool convex)
        {
            // a and b are the two tangent legs, start to PI and PI to end. d = b - a is the second
            // difference, and c is the cross product of the legs, twice the signed area of the
            // triangle.
            double ax = pi.X - start.X, ay = pi.Y - start.Y;
            double bx = end.X - pi.X, by = end.Y - pi.Y;
            double dx = bx - ax, dy = by - ay;
            double c = ax * by - ay * bx;
            // Equal legs force d = 0 and then c = 0 as well, so this check also guards the
            // division below. The test is exact, so nearly collinear points give a very large
            // focal length.
            if (c == 0)
                return -5;
            // The focal length is c² / |d|³. For example, start (0,0), PI (1,1), end (2,0) give a
            // = (1,1), b = (1,-1), d = (0,-2), c = -2, so the focal length is 4 / 8 = 0.5. That
            // matches y = x - x²/2, whose 1/(4f) is 1/2.
            focalLength = c * c / Math.Pow(Math.Sqrt(dx * dx + dy * dy), 3);
            // True when the second difference in elevation is negative, as in the example, where
            // the grade runs from +1 to -1.
            convex = dy < 0;
            return 0;
        }

        /// <summary>
        /// The radius of curvature at the parabola's vertex, twice its focal length.
        /// </summary>
        public int GetRadiusOfParabola(Point start, Point pi, Point end, ref double radius)
        {
            double focalLength = 0.0;
            bool convex = true;
            // Passes local copies, so on failure the caller's radius is left as it was. The
            // example above gives a radius of 1.0.
            int code = GetParabolaParameters(start, pi, end, ref focalLength, ref convex);
            if (code == 0)
                radius = 2 * focalLength;
            return code;
        }

        public int ComputeElevation(Guid taskGuid, System.Enum mode, Point point, out List<HeightInfo> heights)
        {
            GetHeightCommandResult result;
            // Convert.ToUInt32 takes the enum's numeric value. A negative value throws
            // OverflowException.
            int code = Send(new GetHeightCommand { TaskGUID = taskGuid, HeightMode = Convert.ToUInt32(mode), Point = point }, -1, out result);
            heights = result.Heights;
            return code;
        }

        /// <summary>
        /// One height command per point, in order; 0 when each reported 1, else the first other code.
        /// </summary>
        public int ComputeElevations(Guid taskGuid, System.Enum mode, List<Point> points, out List<KeyValuePair<Point, List<HeightInfo>>> heights)
        {
            heights = new List<KeyValuePair<Point, List<HeightInfo>>>();
            int code = 0;
            // Each point gets its own round trip, and its own reconnect attempt if the server is
            // down. An empty list returns 0 with an empty result.
            foreach (Point point in points)
            {
                List<HeightInfo> pointHeights;
                int pointCode = ComputeElevation(taskGuid, mode, point, out pointHeights);
                // A point's heights are added even when its command failed, so the output stays
                // aligned with the input points.
                heights.Add(new KeyValuePair<Point, List<HeightInfo>>(point, pointHeights));
                // Only the first code other than 1 is kept. For example, codes 1, -4, -6 give -4.
                if (pointCode != 1 && code == 0)
                    code = pointCode;
            }
            return code;
        }

        #endregion

        #region Model, units, versions, textures, toggles

        public int GetModelInfo(out ModelInfo info)
        {
            GetModelInfoCommandResult result;
            // Reports "not running" as -2. info is copied from the result on every return.
            int code = Send(new GetModelInfoCommand(), -2, out result);
            info = result.ModelInfo;
            return code;
        }

        public int GetUnitSystem(out UnitSystemQuadri units)
        {
            UnitSystemCommandResult result;
            int code = Send(new UnitSystemCommand(), -1, out result);
            // The unit system is built only when the code is 0. Otherwise units is null.
            units = code == 0 ? new UnitSystemQuadri { UnitSystem = result.UnitSystem, FootType = result.FootType, DistanceType = result.DistanceType } : null;
            return code;
        }

        public int ConvertUnits(DistanceType fromUnit, DistanceType toUnit, List<double> values, out List<double> converted)
        {
            UnitSystemCommandResult result;
            // The same command as GetUnitSystem, this time carrying the conversion fields.
            // converted is null on any nonzero code.
            int code = Send(new UnitSystemCommand { FromType = fromUnit, ToType = toUnit, ValuesForConversion = values }, -1, out result);
            converted = code == 0 ? result.ValuesConverted : null;
            return code;
        }

        public int VersionNumber(out Version mainApplicationVersion, out Version taskConnectorVersion)
        {
            VersionNumberCommandResult result;
            // Both versions are copied from the result on every return.
            int code = Send(new VersionNumberCommand(), -1, out result);
            mainApplicationVersion = result.MainApplicationVersion;
            taskConnectorVersion = result.TaskConnectorVersion;
            return code;
        }

        public int VersionNumberQuadriDll(out Version quadriDllVersion, out Version taskConnectorVersion)
        {
            VersionNumberQuadriDllCommandResult result;
            // On a fresh connection with checking on, CheckVersions sends this same query first,
            // and a mismatch returns -22 or -23 before this one is sent.
            int code = Send(new VersionNumberQuadriDllCommand(), -1, out result);
            quadriDllVersion = result.QuadriDllVersion;
            taskConnectorVersion = result.TaskConnectorVersion;
            return code;
        }

        public int CreateTextureTask(Guid parentGuid, string taskName, List<string> textureFiles, out Guid taskGuid, out Dictionary<string, string> textureUris)
        {
            // parentGuid goes in TaskGuid as the parent. The new texture task's GUID is read back
            // from the result.
            TextureTaskCommand command = new TextureTaskCommand { Mode = TextureTaskCommand.MODE_CREATE, TaskGuid = parentGuid, TaskName = taskName };
            TextureTaskCommandResult result;
            int code = SendTextureCommand(command, textureFiles, out result, out textureUris);
            taskGuid = result.TaskGuid;
            return code;
        }

        public int FindTextureTask(Guid parentGuid, out TaskType taskType)
        {
            TextureTaskCommandResult result;
            Dictionary<string, string> textureUris;
            // null is passed for the file list, so nothing is added to the command before sending.
            int code = SendTextureCommand(new TextureTaskCommand { Mode = TextureTaskCommand.MODE_FIND_TASK, TaskGuid = parentGuid }, null, out result, out textureUris);
            taskType = result.ResultTaskType;
            return code;
        }

        public int GetTextureUris(Guid taskGuid, List<string> textureFiles, out Dictionary<string, string> textureUris)
        {
            TextureTaskCommandResult result;
            // Sends the given files in task-info mode and returns the URIs the server reports for
            // them.
            return SendTextureCommand(new TextureTaskCommand { Mode = TextureTaskCommand.MODE_GET_TASK_INFOR, TaskGuid = taskGuid }, textureFiles, out result, out textureUris);
        }

        public int UpdateTextureFiles(Guid taskGuid, List<string> textureFiles, out Dictionary<string, string> textureUris)
        {
            TextureTaskCommandResult result;
            // The same shape as GetTextureUris, but in update mode.
            return SendTextureCommand(new TextureTaskCommand { Mode = TextureTaskCommand.MODE_UPDATE, TaskGuid = taskGuid }, textureFiles, out result, out textureUris);
        }

        private int SendTextureCommand(TextureTaskCommand command, List<string> textureFiles, out TextureTaskCommandResult result, out Dictionary<string, string> textureUris)
        {
            // Files are appended to the command's own TextureFiles list. A null list adds nothing.
            if (textureFiles != null)
                command.TextureFiles.AddRange(textureFiles);
            int code = Send(command, -1, out result);
            // textureUris is taken from the result's TextureUrls on every return, whatever the
            // code.
            textureUris = result.TextureUrls;
            return code;
        }

        public int GetFeatureTogglesValue(string key, out bool value)
        {
            GetFeatureTogglesValueCommandResult result;
            // value is copied from the result even when the code is nonzero, so it is meaningful
            // only when the code is 0.
            int code = Send(new GetFeatureTogglesValueCommand { Key = key }, -1, out result);
            value = result.Value;
            return code;
        }

        #endregion
    }
}
