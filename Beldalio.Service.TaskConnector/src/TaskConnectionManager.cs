using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service;

namespace Beldalio.Service.TaskConnector {
    /// <summary>
    /// Static facade over DCM_NDAPI.Instance that turns integer status codes into an Exception
    /// carrying an ErrorCode. The success value differs by call: most use 0, but GetTasks and
    /// CreateGeneralDesignTask report success as 1. Task ids are passed Base64-encoded to most
    /// calls, but the texture calls take a raw Guid and folders take their numeric Id as a string.
    /// </summary>
    public class TaskConnectionManager {
        /// <summary>
        /// Get general design task with external system tag
        /// </summary>
        /// <param name="externalSystemTag"></param>
        /// <param name="onlyReserved"></param>
        /// <returns></returns>
        public static Task GetGeneralDesignTasks(string externalSystemTag, bool onlyReserved) {
            TaskType type;
            int errCode = DCM_NDAPI.Instance.GetTasks(DCM_NDAPI.TaskCategories.GeneralDesign, externalSystemTag, out type, onlyReserved);
            // Success here is 1, not 0. A status of 0 is not treated as an error by
            // GiveExceptionBasedOnError, so it falls through and yields null instead of throwing.
            if (errCode == 1)
                return new Task(type, DCM_NDAPI.TaskCategories.GeneralDesign);
            else {
                // 103 becomes -4 so that it maps to NoActiveModel in the shared mapping.
                if (errCode == 103)
                    errCode = -4;
                GiveExceptionBasedOnError(errCode);
                return null;
            }
        }

        /// <summary>
        /// Gets a task based on the GUID
        /// </summary>
        /// <param name="taskGuid"></param>
        /// <returns>A new instance of Task object with task data</returns>
        public static Task GetTaskByGUID(Guid taskGuid) {
            return GetTaskByGUID(taskGuid, false);
        }

        /// <summary>
        /// Gets a task with children tasks based on the GUID
        /// </summary>
        /// <param name="taskGuid"></param>
        /// <param name="getChildren"></param>
        /// <returns>A new instance of Task object with task data</returns>
        public static Task GetTaskByGUID(Guid taskGuid, bool getChildren) {
            // Asking for children builds the Task with category All. Without children the category
            // is left to the single-argument constructor.
            if (getChildren)
                return new Task(GetTaskTypeByGUID(taskGuid, getChildren), DCM_NDAPI.TaskCategories.All);
            else
                return new Task(GetTaskTypeByGUID(taskGuid, getChildren));
        }

        internal static TaskType GetTaskTypeByGUID(Guid taskGuid, bool getChildren) {
            TaskType type;
            int errCode = DCM_NDAPI.Instance.GetTaskFromId(DCM_NDAPI.EncodeBase64GUID(taskGuid.ToString()), out type, getChildren);
            // -6 is taken as "no task" and gives null without throwing. GetTaskByGUID hands that
            // null straight to the Task constructor.
            if (errCode == 0)
                return type;
            else if (errCode == -6)
                return null;
            else {
                GiveExceptionBasedOnError(errCode);
                return null;
            }
        }

        /// <summary>
        /// Gets a list of all the tasks with the given features ID, returns empty list if no tasks are found
        /// </summary>
        /// <param name="featureId"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static List<Task> GetTasksWithObjectIdAsResult(int featureId, DCM_NDAPI.TaskCategories category) {
            List<TaskType> taskType = new List<TaskType>();

            // The list is passed by ref and may be replaced by the call. Errors throw before any
            // Task is built, and no match gives an empty list.
            int errorCode = DCM_NDAPI.Instance.GetTasksWithObjectIdAsResult(featureId, ref taskType, category);
            GiveExceptionBasedOnError(errorCode);

            List<Task> ls = new List<Task>();
            foreach (var item in taskType) {
                ls.Add(new Task(item));
            }

            return ls;
        }

        internal static List<TaskType> GetTaskTypesWithObjectIdAsResult(int featureId, DCM_NDAPI.TaskCategories category) {
            List<TaskType> taskType = new List<TaskType>();

            int errorCode = DCM_NDAPI.Instance.GetTasksWithObjectIdAsResult(featureId, ref taskType, category);
            GiveExceptionBasedOnError(errorCode);

            return taskType;
        }

        /// <summary>
        /// Gets the first task with the given feature ID, returns null if no task is found
        /// </summary>
        /// <param name="featureId"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static Task GetTaskWithObjectIdAsResult(int featureId, DCM_NDAPI.TaskCategories category) {
            // The result is wrapped in a new Task whenever the lookup returns, without a null
            // check.
            TaskType taskType = GetTaskTypeWithObjectIdAsResult(featureId, category);
            return new Task(taskType);
        }

        /// <summary>
        /// The TaskType is created up front as COMPOSED and passed by ref, so the call can fill it
        /// or replace it. On success it is returned as the call left it.
        /// </summary>
        internal static TaskType GetTaskTypeWithObjectIdAsResult(int featureId, DCM_NDAPI.TaskCategories category) {
            TaskType taskType = new TaskType(TaskType.TaskType_Type.COMPOSED);

            int errorCode = DCM_NDAPI.Instance.GetTaskWithObjectIdAsResult(featureId, ref taskType, category);
            if (errorCode == 0)
                return taskType;

            GiveExceptionBasedOnError(errorCode);
            return null;
        }

        /// <summary>
        /// Gets a list of all the tasks with the given feature ID in the net element property
        /// </summary>
        /// <param name="refLinkId"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static List<Task> GetTasksByNetElementId(int refLinkId, DCM_NDAPI.TaskCategories category) {
            List<TaskType> taskType = new List<TaskType>();

            // The list is passed by ref and may be replaced. A nonzero status throws before the
            // wrapping loop runs.
            int errorCode = DCM_NDAPI.Instance.GetTasksByNetElementId(refLinkId, ref taskType, category);
            GiveExceptionBasedOnError(errorCode);

            List<Task> ls = new List<Task>();
            foreach (var item in taskType) {
                ls.Add(new Task(item));
            }

            return ls;
        }

        public static List<TaskType> GetTaskTypesByNetElementId(int refLinkId, DCM_NDAPI.TaskCategories category) {
            List<TaskType> taskType = new List<TaskType>();

            int errorCode = DCM_NDAPI.Instance.GetTasksByNetElementId(refLinkId, ref taskType, category);
            GiveExceptionBasedOnError(errorCode);

            return taskType;
        }

        public static GeneralDesignTask CreateGeneralDesignTask(string name, string taskTemplate, Guid parentTask) {
            TaskType task;
            // The parent id is sent as a plain Guid string, not Base64-encoded as in most other
            // calls here.
            int errCode = DCM_NDAPI.Instance.CreateGeneralDesignTask(name, taskTemplate, out task, parentTask.ToString());

            // Success is 1. A null TaskType on success gives null rather than an exception.
            if (errCode == 1)
                return task != null ? new GeneralDesignTask(task) : null;

            ErrorCode error;

            // This mapping is local and does not use GiveExceptionBasedOnError, so -1 never
            // triggers the process check. Both -1 and -2 read as NoTemplate.
            switch (errCode) {
                case -2:
                case -1:
                    error = ErrorCode.NoTemplate;
                    break;
                case 103:
                    error = ErrorCode.NoActiveModel;
                    break;
                case -3:
                    error = ErrorCode.TaskCouldNotBeCreated;
                    break;
                case 101:
                    error = ErrorCode.NvdbError;
                    break;
                default:
                    error = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(error);
        }

        public static GeneralDesignTask CreateGeneralDesignTask(string name, string taskTemplate, TaskFolder parentFolder) {
            // A null folder sends an empty parent id.
            string guid = parentFolder?.Id.ToString() ?? string.Empty;

            TaskType task;
            int errCode = DCM_NDAPI.Instance.CreateGeneralDesignTask(name, taskTemplate, out task, guid);

            if (errCode == 1)
                return task != null ? new GeneralDesignTask(task) : null;

            ErrorCode error;

            switch (errCode) {
                case -2:
                case -1:
                    error = ErrorCode.NoTemplate;
                    break;
                case 103:
                    error = ErrorCode.NoActiveModel;
                    break;
                case -3:
                    error = ErrorCode.TaskCouldNotBeCreated;
                    break;
                case 101:
                    error = ErrorCode.NvdbError;
                    break;
                default:
                    error = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(error);
        }

        /// <summary>
        /// Create a new task folder
        /// </summary>
        /// <param name="taskFolderName"></param>
        /// <param name="taskFolderParent"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static TaskFolder CreateTaskFolder(string taskFolderName, TaskFolder taskFolderParent) {
            int taskFolderId;
            // A null parent sends folder id 0.
            int errorCode = DCM_NDAPI.Instance.CreateTaskFolder(taskFolderName, out taskFolderId, taskFolderParent?.Id ?? 0);
            if (errorCode != 0) {
                ErrorCode errorCodeToShow;

                switch (errorCode) {
                    case -2:
                        errorCodeToShow = ErrorCode.QuadriIsNotRunning;
                        break;
                    case -3:
                        errorCodeToShow = ErrorCode.NoCurrentBinder;
                        break;
                    case -4:
                        errorCodeToShow = ErrorCode.NoActiveModel;
                        break;
                    case -5:
                        errorCodeToShow = ErrorCode.TaskParentNotFound;
                        break;
                    case -6:
                        errorCodeToShow = ErrorCode.TaskParentCouldNotBeCreated;
                        break;
                    case 101:
                        errorCodeToShow = ErrorCode.NvdbError;
                        break;
                    default:
                        errorCodeToShow = ErrorCode.UnknownError;
                        break;
                }

                throw new Exception(errorCodeToShow);
            }

            // The folder already exists once the first call succeeds. If this name lookup fails,
            // the exception is thrown with no TaskFolder returned for the folder just made.
            string returnFolderName;
            errorCode = DCM_NDAPI.Instance.GetTaskFolderNameFromId(taskFolderId, out returnFolderName);
            if (errorCode == 0)
                return new TaskFolder(taskFolderId, returnFolderName);
            else {
                ErrorCode errorCodeToShow;

                switch (errorCode) {
                    case -2:
                        errorCodeToShow = ErrorCode.QuadriIsNotRunning;
                        break;
                    case -3:
                        errorCodeToShow = ErrorCode.NoCurrentBinder;
                        break;
                    case -4:
                        errorCodeToShow = ErrorCode.NoActiveModel;
                        break;
                    // Here -5 means the new folder itself was not found, whereas in the creation
                    // step it means the parent was not found.
                    case -5:
                        errorCodeToShow = ErrorCode.TaskNotFound;
                        break;
                    case 101:
                        errorCodeToShow = ErrorCode.NvdbError;
                        break;
                    default:
                        errorCodeToShow = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(errorCodeToShow);
            }
        }

        public static Task CreateNonReferencedAlignmentTask(Task conversionFileTaskOwner, Alignment alignment, List<KeyValuePair<string, string>> attributes, Guid taskParentGuid) {
            // The Guid overload Base64-encodes the parent id; the folder overload sends the folder
            // Id unencoded.
            return CreateNonReferencedAlignmentTask(conversionFileTaskOwner, alignment, attributes,
                DCM_NDAPI.EncodeBase64GUID(taskParentGuid.ToString()));
        }

        public static Task CreateNonReferencedAlignmentTask(Task conversionFileTaskOwner, Alignment alignment, List<KeyValuePair<string, string>> attributes, TaskFolder taskParentFolder) {
            // taskParentFolder must not be null; its Id is sent as a decimal string rather than an
            // encoded Guid.
            return CreateNonReferencedAlignmentTask(conversionFileTaskOwner, alignment, attributes, taskParentFolder.Id.ToString());
        }

        internal static Task CreateNonReferencedAlignmentTask(Task conversionFileTaskOwner, Alignment alignment, List<KeyValuePair<string, string>> attributes, string taskParent) {
            if (alignment == null)
                throw new Exception(ErrorCode.InvalidParam);

            string name = "";
            string guid = "";

            // conversionFileTaskOwner must not be null, since its GUID is read here. The call
            // returns the new task's id through guid in Base64 form.
            int createStatus = DCM_NDAPI.Instance.CreateNonReferencedAlignment(
                    DCM_NDAPI.EncodeBase64GUID(conversionFileTaskOwner.GUID.ToString()),
                    alignment.Name,
                    attributes,
                    alignment.HorizontalAlignmentElementList,
                    alignment.VerticalAlignmentElementList,
                    ref name, ref guid,
                    1, taskParent);

            // The new task is read back by its decoded id without children, so the returned Task
            // reflects what Quadri stored.
            if (createStatus == 0)
                return GetTaskByGUID(new Guid(DCM_NDAPI.DecodeBase64GUID(guid)));
            else {
                ErrorCode errorCode;
                // Local mapping: -2 is QuadriIsNotRunning and -5 is NoProject, unlike the shared
                // mapping, where -2 is NvdbError.
                switch (createStatus) {
                    case -2:
                        errorCode = ErrorCode.QuadriIsNotRunning;
                        break;
                    case -3:
                        errorCode = ErrorCode.NoCurrentBinder;
                        break;
                    case -4:
                        errorCode = ErrorCode.NoActiveModel;
                        break;
                    case -5:
                        errorCode = ErrorCode.NoProject;
                        break;
                    case 101:
                        errorCode = ErrorCode.NvdbError;
                        break;
                    default:
                        errorCode = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(errorCode);
            }
        }

        public static Task CreateReferencedAlignmentTask(Task conversionFileTaskOwner, Alignment alignment, AlignmentType alignmentType, Guid taskParentGuid) {
            return CreateReferencedAlignmentTask(conversionFileTaskOwner, alignment, alignmentType, DCM_NDAPI.EncodeBase64GUID(taskParentGuid.ToString()));
        }

        public static Task CreateReferencedAlignmentTask(Task conversionFileTaskOwner, Alignment alignment, AlignmentType alignmentType, TaskFolder taskParentFolder) {
            // taskParentFolder must not be null; its Id is sent unencoded as a decimal string.
            return CreateReferencedAlignmentTask(conversionFileTaskOwner, alignment, alignmentType, taskParentFolder.Id.ToString());
        }

        internal static Task CreateReferencedAlignmentTask(Task conversionFileTaskOwner, Alignment alignment, AlignmentType alignmentType, string taskParent) {
            if (alignment == null)
                throw new Exception(ErrorCode.InvalidParam);

            string name = "";
            string guid = "";

            int createStatus = 0;
            // A non-empty list of vertical elements wins, and the PI list is then ignored.
            // Otherwise the PI list is sent as it is, even when null or empty.
            if (alignment.VerticalAlignmentElementList != null && alignment.VerticalAlignmentElementList.Count > 0)
                createStatus = DCM_NDAPI.Instance.CreateReferencedAlignment(alignment.Name, alignment.HorizontalAlignmentElementList, alignment.VerticalAlignmentElementList, null, ref name, ref guid, (int)alignmentType, 1, taskParent);
            else
                createStatus = DCM_NDAPI.Instance.CreateReferencedAlignment(alignment.Name, alignment.HorizontalAlignmentElementList, null, alignment.VerticalAlignmentPIElementList, ref name, ref guid, (int)alignmentType, 1, taskParent);

            if (createStatus == 0)
                return GetTaskByGUID(new Guid(DCM_NDAPI.DecodeBase64GUID(guid)));
            else {
                // -2 becomes -1 so that the shared mapping runs the process check instead of
                // reporting NvdbError.
                if (createStatus == -2)
                    createStatus = -1;
                GiveExceptionBasedOnError(createStatus);
                return null;
            }
        }

        public static void UpdateReferencedAlignmentTask(Guid taskGuid, Alignment alignment, AlignmentType alignmentType) {
            if (alignment == null)
                throw new Exception(ErrorCode.InvalidParam);

            UpdateReferencedAlignmentTask(taskGuid, alignment.Name, alignment.HorizontalAlignmentElementList,
                    alignment.VerticalAlignmentElementList, alignment.VerticalAlignmentPIElementList, alignmentType);
        }

        /// <summary>
        /// Sends null for the PI list, so only the vertical elements are used.
        /// </summary>
        public static void UpdateReferencedAlignmentTask(Guid taskGuid, string taskName, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentElement> vertical, AlignmentType alignmentType) {
            UpdateReferencedAlignmentTask(taskGuid, taskName, horizontal, vertical, null, alignmentType);
        }

        /// <summary>
        /// Sends null for the vertical list, so the PI list is used.
        /// </summary>
        public static void UpdateReferencedAlignmentTask(Guid taskGuid, string taskName, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentPIElement> verticalPI, AlignmentType alignmentType) {
            UpdateReferencedAlignmentTask(taskGuid, taskName, horizontal, null, verticalPI, alignmentType);
        }

        internal static void UpdateReferencedAlignmentTask(Guid taskGuid, string taskName, List<HorizontalAlignmentElement> horizontal, List<VerticalAlignmentElement> vertical, List<VerticalAlignmentPIElement> verticalPI, AlignmentType alignmentType) {
            int updateStatus = 0;
            // Same rule as creation: non-empty vertical elements take precedence over the PI list.
            if (vertical != null && vertical.Count > 0)
                updateStatus = DCM_NDAPI.Instance.UpdateReferencedAlignment(DCM_NDAPI.EncodeBase64GUID(taskGuid.ToString()), taskName, horizontal, vertical, (int)alignmentType, 1);
            else
                updateStatus = DCM_NDAPI.Instance.UpdateReferencedAlignment(DCM_NDAPI.EncodeBase64GUID(taskGuid.ToString()), taskName, horizontal, verticalPI, (int)alignmentType, 1);

            if (updateStatus == 0)
                return;

            // -2 becomes -1 so that it reads as a connection or process problem rather than
            // NvdbError.
            if (updateStatus == -2)
                updateStatus = -1;

            GiveExceptionBasedOnError(updateStatus);
        }

        public static void GetAlignmentCompleteInfo(Guid taskGuid, out string taskName, out string objectId,
                                                    out int refLinkId,
                                                    out List<HorizontalAlignmentElement> horizontal,
                                                    out List<VerticalAlignmentElement> vertical,
                                                    out List<VerticalAlignmentPIElement> verticalPI,
                                                    out AlignmentType alignmentType) {

            // Every out value is set before the call because they are passed by ref, and gives
            // defined results if the call leaves them untouched.
            int temp = 0;
            alignmentType = AlignmentType.Other;
            int alignmentTypeReturned = 0;
            refLinkId = 0;
            taskName = "";
            objectId = "";
            horizontal = new List<HorizontalAlignmentElement>();
            vertical = new List<VerticalAlignmentElement>();
            verticalPI = new List<VerticalAlignmentPIElement>();

            temp = DCM_NDAPI.Instance.GetAlignmentCompleteInfo(DCM_NDAPI.EncodeBase64GUID(taskGuid.ToString()), ref taskName, ref objectId, ref refLinkId, ref horizontal, ref vertical, ref verticalPI, ref alignmentTypeReturned);
            // Only a positive value overrides the default Other. The cast is not checked against
            // the enum, so an undefined positive value passes through.
            if (alignmentTypeReturned > 0)
                alignmentType = (AlignmentType)alignmentTypeReturned;

            if (temp == 0)
                return;

            // -2 becomes -1 for the process check, as in the other alignment calls.
            if (temp == -2)
                temp = -1;

            GiveExceptionBasedOnError(temp);
        }


        /// <summary>
        /// Starts a batch update, so that many small changes are applied together.
        /// It will also improve performance if a larger number of alignments are changed.
        /// </summary>
        public static  void StartTransaction() {
            // This only forwards to BeginBatchUpdate. Nothing here counts nesting or makes sure
            // EndTransaction is called, so callers must pair the two themselves, for example in a
            // finally block.
            DCM_NDAPI.Instance.BeginBatchUpdate();
        }

        /// <summary>
        /// Ends a batch update started with StartTransaction.
        /// </summary>
        public static  void EndTransaction() {
            // Must follow a StartTransaction; this only forwards to EndBatchUpdate.
            DCM_NDAPI.Instance.EndBatchUpdate();
        }

        /// <summary>
        /// Every nonzero code throws, so this only ever returns 0. Callers that return the result
        /// as an int therefore never return anything but 0, and a "return null" after a call here
        /// only satisfies the compiler. Status codes are not uniform across calls: in this mapping
        /// -2 means NvdbError, so callers whose call uses -2 for a missing Quadri process rewrite
        /// it to -1 first.
        /// </summary>
        internal static int GiveExceptionBasedOnError(int errorCode) {
            if (errorCode == 0)
                return 0;
            ErrorCode code;
            switch (errorCode) {
                // -1 is split by a process check, so the same status reads as
                // ConnectionToQuadriFailed while Quadri runs and QuadriIsNotRunning otherwise.
                case -1:
                    bool processRunning = IsQuadriProcessRunning;
                    if (processRunning)
                        code = ErrorCode.ConnectionToQuadriFailed;
                    else
                        code = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3:
                    code = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    code = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    code = ErrorCode.NoProject;
                    break;
                case -12:
                    code = ErrorCode.TemplateFolderDoesNotExist;
                    break;
                case -22:
                    code = ErrorCode.IncompatibleMajorVersions;
                    break;
                case -23:
                    code = ErrorCode.IncompatibleMinorVersions;
                    break;
                case -24:
                    code = ErrorCode.NDAPINotActive;
                    break;
                case -100:
                    code = ErrorCode.CommandDidNotRun;
                    break;
                case -2:
                case 101:
                    code = ErrorCode.NvdbError;
                    break;
                default:
                    // Any other code, including the ones rewritten by the texture and template
                    // callers, is kept when ErrorCode defines that value and becomes UnknownError
                    // when it does not.
                    if (Enum.IsDefined(typeof(ErrorCode), errorCode))
                        code = (ErrorCode)errorCode;
                    else
                        code = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(code);
        }

        /// <summary>
        /// Compares the process name exactly and case-sensitively. Any failure while listing
        /// processes is swallowed and reported as false, which turns a -1 status into
        /// QuadriIsNotRunning.
        /// </summary>
        internal static bool IsQuadriProcessRunning {
            get {
                try {
                    System.Diagnostics.Process[] procs = System.Diagnostics.Process.GetProcesses();

                    foreach (System.Diagnostics.Process proc in procs) {
                        if (proc.ProcessName == "Quadri")
                            return true;
                    }
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// Register a Beldalio design task template
        ///
        /// With which the user can create new tasks through triggering
        /// </summary>
        /// <param name="configName">Which exists in &lt;exe path&gt;/config/[CONFIG NAME]</param>
        /// <param name="templateFolderName">The folder name after the template, this must not exist in
        /// &lt;exe path&gt;/config/[CONFIG NAME]/TaskTemplates/
        /// (Which will look something like c:/MyProject/NameOfTemplateFolder/
        /// </param>
        /// <param name="templateSourceFolder">
        /// Source path of the custom template, the folder itself will not be copied
        /// only the folders inside it, if folders exists in the destination,
        /// it will replace the destination folder.
        /// </param>
        /// <returns>An error code integer, see ErrorCode.cs</returns>
        public static int RegisterGeneralDesignTaskTemplate(string configName, string templateFolderName, string templateSourceFolder) {
            int retVal = DCM_NDAPI.Instance.RegisterTaskTemplate(
                   DCM_NDAPI.TaskCategories.GeneralDesign,
                   configName, templateFolderName, templateSourceFolder);

            if (retVal == 0)
                return 0;
            else {
                // -3 becomes -12, which maps to TemplateFolderDoesNotExist. Any failure throws, so
                // the returned value is always 0.
                if (retVal == -3)
                    retVal = -12;
                return GiveExceptionBasedOnError(retVal);
            }
        }

        /// <summary>
        /// Unregister a Beldalio design task template from the default folder structure.
        /// 
        /// NOTE Existing custom templates in the default folder structure can not be unregistered.
        /// Only templates created in the custom folder structure can be unregistered.
        /// 
        /// </summary>
        /// <param name="configName">Which exists in &lt;exe path&gt;/config/[CONFIG NAME]</param>
        /// <param name="templateFolderName">
        /// The folder name of an existing sub folder of the template folder in 
        /// &lt;exe path&gt;/config/[CONFIG NAME]/TaskTemplates/
        /// </param>
        /// <returns>An error code integer, see ErrorCode.cs</returns>
        public static int UnregisterGeneralDesignTaskTemplate(string configName, string templateFolderName) {
            int retVal = DCM_NDAPI.Instance.UnregisterTaskTemplate(
                   DCM_NDAPI.TaskCategories.GeneralDesign,
                   configName,
                   templateFolderName);

            if (retVal == 0)
                return 0;
            else {
                // -3 becomes -12, which maps to TemplateFolderDoesNotExist. Only 0 is ever
                // returned; every other status throws.
                if (retVal == -3)
                    retVal = -12;
                return GiveExceptionBasedOnError(retVal);
            }
        }

        /// <summary>
        /// Check if a tasktemplate is registered with RegisterGeneralDesignTaskTemplate
        /// </summary>
        /// <param name="configName">The config name in BeldaLio to check, (config/[configName]/)</param>
        /// <param name="templateFolderName">Template folder, (config/[configName]/TaskTemplates/[templateFolderName])</param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static bool IsRegisterGeneralDesignTaskTemplate(string configName, string templateFolderName) {
            bool registered;
            int errorCode = DCM_NDAPI.Instance.IsTaskTemplateRegistered(
                DCM_NDAPI.TaskCategories.GeneralDesign,
                configName, templateFolderName, out registered);

            if (errorCode == 0)
                return registered;
            else {
                // -3 becomes -12, which maps to TemplateFolderDoesNotExist.
                if (errorCode == -3)
                    errorCode = -12;
                GiveExceptionBasedOnError(errorCode);
                return false;
            }
        }

        /// <summary>
        /// Returns the active task in quadri, if there is one. If an item in in edit mode, that item is returned. If not, one single item in select mode is returned
        /// </summary>
        /// <param name="category">The category of the task, as an option to filter out all category != category. All category will be found when category == All</param>
        /// <param name="onlyReserved">if true only return reserved tasks</param>
        /// <returns>the active task, if any. null is returned if no task is found</returns>
        /// <exception cref="Exception">If more than a single task is selected, with an error code with enum SELECTED_TASKS_AMOUNT </exception>
        public static Task GetTasks(DCM_NDAPI.TaskCategories category, bool onlyReserved) {
            TaskType activeTask;
            int errCode = DCM_NDAPI.Instance.GetTasks(category, out activeTask, onlyReserved);
            // Success is 1. A status of 0 reaches GiveExceptionBasedOnError without throwing, so
            // the method returns null.
            if (errCode == 1) {
                return new Task(activeTask, category);
            } else {
                // 103 becomes -4 so that it maps to NoActiveModel.
                if (errCode == 103)
                    errCode = -4;
                GiveExceptionBasedOnError(errCode);
                return null;
            }
        }

        /// <summary>
        /// Creates a classification task folder in quadri
        /// </summary>
        /// <param name="name">Name of the new task</param>
        /// <param name="parentTask">The guid of the parent task</param>
        /// <returns>a ClassificationSetTask instance</returns>
        /// <exception cref="Exception">If task could not be created, with an error code with enum </exception>
        public static ClassificationSetTask CreateClassificationSetTask(string name, Guid parentTask) {
            string guid;
            // Guid.Empty sends an empty parent id. Any other parent is Base64-encoded.
            int errorCode = DCM_NDAPI.Instance.CreateTask(DCM_NDAPI.TaskCategories.ClassificationSet, name, out guid, parentTask == Guid.Empty ? "" : DCM_NDAPI.EncodeBase64GUID(parentTask.ToString()), true);
            if (errorCode == 0) {
                TaskType taskType;
                // The id returned by CreateTask is passed on as it is, with no encoding step.
                errorCode = DCM_NDAPI.Instance.GetTaskFromId(guid, out taskType, true);
                if (errorCode == 0) {
                    return new ClassificationSetTask(taskType);
                }
            }
            // Failures from either call end here, so a failed read-back throws even though the
            // task was already created. Only 101 keeps its meaning; everything else becomes
            // UnknownError.
            ErrorCode error;
            switch (errorCode) {
                case 101:
                    error = ErrorCode.NvdbError;
                    break;
                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }

        /// <summary>
        /// Get the current version number of QpEmbedded.exe and the TaskConnector
        /// </summary>
        /// <param name="mainApplicationVersion">BeldaLio version QpEmbedded.exe</param>
        /// <param name="taskConnectorVersion">Version of the dll</param>
        /// <returns>An error code integer, see ErrorCode.cs</returns>
        public static int VersionNumber(out System.Version mainApplicationVersion, out System.Version taskConnectorVersion) {
            int errorCode = DCM_NDAPI.Instance.VersionNumber(out mainApplicationVersion, out taskConnectorVersion);
            if (errorCode == 0)
                return 0;
            else
                return GiveExceptionBasedOnError(errorCode);
        }

        /// <summary>
        /// Get the current version number of the quadri dll and the TaskConnector.
        /// This method throws ErrorCode.CommandDidNotRun if the client's binder does not support GetTaskConnectorAndQuadriVersions.
        /// </summary>
        /// <param name="quadriDllVersion">Quadri dll version</param>
        /// <param name="taskConnectorVersion">TaskConnector dll version</param>
        /// <returns>An error code integer, see ErrorCode.cs</returns>
        public static int VersionNumberQuadriDll(out System.Version quadriDllVersion, out System.Version taskConnectorVersion) {
            int errorCode = DCM_NDAPI.Instance.VersionNumberQuadriDll(out quadriDllVersion, out taskConnectorVersion);
            if (errorCode == 0)
                return 0;
            else
                return GiveExceptionBasedOnError(errorCode);
        }

        /// <summary>
        /// Get the lowest version of Quadri and TaskConnector;
        /// May throw COMMAND_DID_NOT_RUN
        /// </summary>
        /// <param name="apiVersionNumber">The lowest Quadri or TaskConnector version</param>
        /// <returns></returns>
        public static int LowestApiVersionNumber(out System.Version apiVersionNumber) {
            // Set to 0.0 first so the out value is assigned on every path.
            apiVersionNumber = new System.Version();

            System.Version quadriVersion, taskConnectorVersion;
            int errorCode = VersionNumberQuadriDll(out quadriVersion, out taskConnectorVersion);
            if (errorCode == 0) {
                // System.Version compares component by component as numbers, so 2.3 against 2.10
                // gives 2.3 as the lower version.
                apiVersionNumber = quadriVersion < taskConnectorVersion ? quadriVersion : taskConnectorVersion;
                return 0;
            }

            return GiveExceptionBasedOnError(errorCode);
        }

        /// <summary>
        /// Sets whether the versions are checked
        /// </summary>
        /// <param name="checkVersions"></param>
        public static void VersionNumberCheckFlag(bool checkVersions) {
            DCM_NDAPI.Instance.VersionNumberCheckFlag(checkVersions);
        }

        /// <summary>
        /// Disconnects from quadri
        /// </summary>
        public static void Disconnect() {
            DCM_NDAPI.Instance.Disconnect();
        }


        /// <summary>
        /// Returns the active object can return an exception based on these codes:
        /// -2 QuadriNotRunning,
        /// -3 NoCurrentBinder,
        /// -4 NoActiveModel,
        /// 101 NVDB_ERROR
        /// </summary>
        public static ModelInfo ActiveModelInfo {
            get {
                ModelInfo modelInfo;
                // This getter maps codes locally. -2 reads as QuadriIsNotRunning here, and -1 gets
                // no process check.
                int errorCode = DCM_NDAPI.Instance.GetModelInfo(out modelInfo);
                if (errorCode == 0)
                    return modelInfo;
                else {
                    ErrorCode errorCodeToShow;

                    switch (errorCode) {
                        case -2:
                            errorCodeToShow = ErrorCode.QuadriIsNotRunning;
                            break;
                        case -3:
                            errorCodeToShow = ErrorCode.NoCurrentBinder;
                            break;
                        case -4:
                            errorCodeToShow = ErrorCode.NoActiveModel;
                            break;
                        case 101:
                            errorCodeToShow = ErrorCode.NvdbError;
                            break;
                        default:
                            errorCodeToShow = ErrorCode.UnknownError;
                            break;
                    }

                    throw new Exception(errorCodeToShow);
                }

            }
        }

        /// <summary>
        /// Gets the unit system from quadri
        /// </summary>
        /// <param name="units">Returns the unit system, this will be null if the function returns an error</param>
        /// <returns>An error code integer, see ErrorCode.cs</returns>
        public static int GetUnitSystem(out UnitSystemQuadri units) {
            // units comes straight from the call; only a zero status returns normally.
            int errorCode = DCM_NDAPI.Instance.GetUnitSystem(out units);
            if (errorCode != 0) {
                return GiveExceptionBasedOnError(errorCode);
            }
            return 0;
        }

        /// <summary>
        /// Converts units with the conversion from quadri
        /// Current conversions that are applied
        /// Length/height to length/height
        /// </summary>
        /// <param name="fromUnit">The current unit of the input values</param>
        /// <param name="toUnit">The desired unit of the output values</param>
        /// <param name="inValues">The list of input values to convert</param>
        /// <param name="outValues">A list of all the output values , this will be null if the function returns an error</param>
        /// <returns></returns>
        public static int ConvertUnits(DistanceType fromUnit, DistanceType toUnit, List<double> inValues, out List<double> outValues) {
            int retVal = DCM_NDAPI.Instance.ConvertUnits(fromUnit, toUnit, inValues, out outValues);

            if (retVal == 0) {
                return 0;
            }
            return GiveExceptionBasedOnError(retVal);
        }

        /// <summary>
        /// Converts units with the conversion from quadri
        /// Current conversions that are applied
        /// Length/height to length/height
        /// </summary>
        /// <param name="fromUnit">The current unit of the input value</param>
        /// <param name="toUnit">The desired unit of the output value</param>
        /// <param name="inValue">The input value to convert</param>
        /// <param name="outValue">The converted value, this is set to 0 in the function if an error occurs</param>
        /// <returns></returns>
        public static int ConvertUnits(DistanceType fromUnit, DistanceType toUnit, double inValue, out double outValue) {
            // Wraps the single value in a one-element list for the list-based call.
            List<double> inValues = new List<double> { inValue };
            outValue = 0;

            int retVal;
            retVal = DCM_NDAPI.Instance.ConvertUnits(fromUnit, toUnit, inValues, out List<double> outValues);
            // The first output value is copied before the status check. On failure the method
            // throws, so callers see it only through the out parameter.
            if (outValues != null && outValues.Count > 0) {
                outValue = outValues[0];
            }

            if (retVal == 0) {
                return 0;
            }
            return GiveExceptionBasedOnError(retVal);
        }

        /// <summary>
        /// Creates a new texture task, that is used to store and set textures in quadri.
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="taskName"></param>
        /// <param name="textureFiles"></param>
        /// <param name="taskGuid"></param>
        /// <param name="textureUris"></param>
        /// <returns></returns>
        public static int CreateTextureTask(Guid parentGuid, string taskName, List<string> textureFiles, out Guid taskGuid, out Dictionary<string, string> textureUris) {
            // The parent is passed as a raw Guid, not Base64-encoded. Only 0 is ever returned;
            // failures throw.
            int retVal = DCM_NDAPI.Instance.CreateTextureTask(
                parentGuid, taskName, textureFiles,
                out taskGuid, out textureUris);

            if (retVal != 0)
                return GiveExceptionBasedOnError(retVal);
            else
                return 0;
        }

        /// <summary>
        /// Find the texture task with a given parent
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public static Task FindTextureTask(Guid parentGuid) {
            TaskType taskType;

            // Any nonzero status throws. The found task is built with category All.
            int errorCode = DCM_NDAPI.Instance.FindTextureTask(parentGuid, out taskType);
            if (errorCode == 0)
                return new Task(taskType, DCM_NDAPI.TaskCategories.All);
            else {
                GiveExceptionBasedOnError(errorCode);
                return null;
            }
        }

        /// <summary>
        /// Returns the fully qualified URIs for the given texture files
        /// </summary>
        /// <param name="taskGuid"></param>
        /// <param name="textureFiles"></param>
        /// <param name="textureUris"></param>
        /// <returns></returns>
        public static int GetTextureUris(Guid taskGuid, List<string> textureFiles,
            out Dictionary<string, string> textureUris) {
            int retVal = DCM_NDAPI.Instance.GetTextureUris(
                taskGuid, textureFiles, out textureUris);

            if (retVal != 0)
                return GiveExceptionBasedOnError(retVal);
            else
                return 0;
        }

        /// <summary>
        /// Update the textures in a texture task (will remove old and add new)
        /// </summary>
        /// <param name="taskGuid"></param>
        /// <param name="textureFiles"></param>
        /// <param name="textureUris"></param>
        /// <returns></returns>
        public static int UpdateTextureFiles(Guid taskGuid, List<string> textureFiles,
            out Dictionary<string, string> textureUris) {
            // Whether old textures are removed is left to the call itself; this method only maps
            // its status.
            int retVal = DCM_NDAPI.Instance.UpdateTextureFiles(
                taskGuid, textureFiles, out textureUris);

            if (retVal != 0) {
                // These statuses are rewritten to other codes before the shared mapping. Each one
                // then keeps its meaning only if ErrorCode defines the new value and becomes
                // UnknownError otherwise.
                if (retVal == -5)
                    retVal = -10;
                else if (retVal == -6)
                    retVal = -26;
                else if (retVal == -7)
                    retVal = -27;
                else if(retVal == -99)
                    retVal = -1000;
                return GiveExceptionBasedOnError(retVal);
            } else
                return 0;
        }

        /// <summary>
        /// Gets the boolean value of a default or custom setting. 
        /// The settings can be published in QpEmbedded.exe as a well-formed JSON object.
        /// Adding these toggles to the binder is optional.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool GetFeatureTogglesValue(string key) {
            // false is the default in case the call leaves the value unset. Any nonzero status
            // throws, so a missing or failing toggle never silently reads as false.
            bool value = false;
            int returnStatus = DCM_NDAPI.Instance.GetFeatureTogglesValue(key, out value);
            GiveExceptionBasedOnError(returnStatus);
            return value;
        }
    }
}
