/*
 * Wraps one model task: the held TaskType supplies the identity fields, and most other members
 * call DCM_NDAPI.Instance with the task's GUID, usually as a string from Utilities.GuidToString. A
 * non-success integer code is turned into an Exception carrying an ErrorCode, using a code table
 * local to each member. The constructors build a tree of ChildTasks from TaskType.ChildTaskTypes,
 * choosing a category-specific subclass for some children. New result features are written into a
 * temporary store, either opened here or owned by a Session, before they are committed. Properties
 * are read as a whole list and written back whole, and alignments and sections come from command
 * objects run through ExecuteCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Client;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.NDAPI;
using System.IO;

namespace Beldalio.Service.TaskConnector
{
    /// <summary>
    /// A task in the model, with access to its properties, queries and result features
    /// </summary>
    public class Task
    {
        /// <summary>
        /// Modes for the Task.Delete function
        /// </summary>
        public enum DeleteMode : uint
        {
            /// <summary>
            /// Delete sends these values to DeleteTask as their integers 1 to 4; UnDelete passes 2
            /// directly instead of a member of this enum.
            /// </summary>
            DeleteLastResultFeatures = 1,
            DeleteLastTaskExecution = 2,
            DeleteTaskDefinition = 3,
            DeleteTaskDefinitionAndResultFeatures = 4
        }

        /// <summary>
        /// Task elevation modes for use with Task.ComputeElevation(s).
        /// </summary>
        public enum HeightMode : uint
        {
            /// <summary>
            /// Return all levels.
            /// </summary>
            AllLevels = 0,

            /// <summary>
            /// The members are 0, 3 and 4, and ComputeElevation(s) passes the value on without
            /// checking it.
            /// </summary>
            TerrainSurfaceSorted = 3,

            ComposedSurfaceSorted = 0x04
        }

        /// <summary>
        /// Types of clipping modes for use with Task.GetClippedFeaturesFromInputQuery
        /// </summary>
        public enum ClippingMode : int
        {
            /// <summary>
            /// No clipping, the entire query input will be returned.
            /// </summary>
            NO_CLIPPING = 0,
            
            /// <summary>
            /// Clip input with the bounding box of all query objects ("location objects").
            /// </summary>
            LOCATION_QUERY = 1,
            
            /// <summary>
            /// Clip input with polygon connecting all query objects ("location objects" must be alignments)
            /// </summary>
            LOCATION_QUERY_POLYGON = 2,
            
            /// <summary>
            /// Clip input from as section, using query objects as reference
            /// </summary>
            LOCATION_QUERY_REFLINK_SECTION = 3
        }


        /// <summary>
        /// Different type of tasks
        /// </summary>
        public enum TypeOfTask : uint
        {
            /// <summary>
            /// With no explicit values these take 0, 1 and 2 in declaration order, which the
            /// TaskType property's numeric cast depends on.
            /// </summary>
            COMPOSED,
            SINGLE,
            COMPOSITE
        }

        /// <summary>
        /// Task category
        /// </summary>
        public virtual DCM_NDAPI.TaskCategories Category { get; internal set; } = DCM_NDAPI.TaskCategories.Unspecified;

        /// <summary>
        /// Source for Name, GUID, ID, TaskType, Time, Status, VersionState and ToolType; being
        /// readonly it is set only in constructors, and the parameterless constructor leaves it
        /// null.
        /// </summary>
        protected readonly TaskType m_taskType;

        public string Name { get { return m_taskType.Name; } }

        public Guid GUID { get { return m_taskType.GUID; } }

        public long ID { get { return m_taskType.ID; } }

        /// <summary>
        /// The stored Type is cast by number, so 1 reads as SINGLE, and a number outside 0–2 gives
        /// an unnamed enum value rather than an exception.
        /// </summary>
        public TypeOfTask TaskType { get { return (TypeOfTask)m_taskType.Type; } }

        public DateTime Time { get { return m_taskType.Time; } }

        public TaskType.ReservationStatus Status { get { return m_taskType.Status; } }

        public TaskType.TaskVersionState VersionState { get { return m_taskType.VersionState; } }

        /// <summary>
        /// Filled during construction by AddTaskTypeChildren; there is no setter, but the returned
        /// List itself can still be changed by callers.
        /// </summary>
        public List<Task> ChildTasks { get; }
        /// <summary>
        /// Query name used by Quantities and ComputeQuantities.
        /// </summary>
        private const string PROPERTY_RESULT = "RESULT";
        /// <summary>
        /// Query name behind CalculationBasis, CalculationBasisQuery and therefore
        /// GetClippedFeaturesFromInputQuery.
        /// </summary>
        private const string PROPERTY_CALCBASIS = "CALCBASIS";
        /// <summary>
        /// Query name behind IllustrationObjects and IllustrationObjectsQuery.
        /// </summary>
        private const string PROPERTY_ILLUSTRATIONOBJECTS = "ILLUSTRATIONOBJECTS";

        public string ToolType { get { return m_taskType.ToolType; } }

        /// <summary>
        /// Fetched from DCM_NDAPI on every read, not cached; code 0 returns the version, -2, -3, -4
        /// and 103 map to named ErrorCodes, and any other code becomes UnknownError.
        /// </summary>
        public Version Version
        {
            get
            {
                Version version;
                int errorCode = DCM_NDAPI.Instance.GetTaskDefinitionVersion(Utilities.GuidToString(GUID), out version);
                if (errorCode == 0)
                {
                    return version;
                }
                else
                {
                    ErrorCode error;
                    switch (errorCode)
                    {
                        case -2:
                            error = ErrorCode.QuadriIsNotRunning;
                            break;

                        case -3:
                            error = ErrorCode.NoCurrentBinder;
                            break;

                        case -4:
                            error = ErrorCode.NoActiveModel;
                            break;

                        case 103:
                            error = ErrorCode.FeatureNotFound;
                            break;

                        default:
                            error = ErrorCode.UnknownError;
                            break;
                    }
                    throw new Exception(error);
                }
            }
        }

        /// <summary>
        /// Same code table as Version, but reads the version of the task type definition keyed by
        /// this task's GUID.
        /// </summary>
        public Version TaskTypeDefinitionVersion
        {
            get
            {
                Version version;
                int errorCode = DCM_NDAPI.Instance.GetTaskTypeDefinitionVersion(Utilities.GuidToString(GUID), out version);
                if (errorCode == 0)
                {
                    return version;
                }
                else
                {
                    ErrorCode error;
                    switch (errorCode)
                    {
                        case -2:
                            error = ErrorCode.QuadriIsNotRunning;
                            break;

                        case -3:
                            error = ErrorCode.NoCurrentBinder;
                            break;

                        case -4:
                            error = ErrorCode.NoActiveModel;
                            break;

                        case 103:
                            error = ErrorCode.FeatureNotFound;
                            break;

                        default:
                            error = ErrorCode.UnknownError;
                            break;
                    }
                    throw new Exception(error);
                }
            }
        }

        /// <summary>
        /// Sends the mode's integer, so DeleteTaskDefinition becomes 3, with the flag set to true;
        /// -5 and -6 both map to TaskCouldNotBeDeleted, and -7 reports that the task has
        /// successors.
        /// </summary>
        public void Delete(DeleteMode mode)
        {
            int errorCode = DCM_NDAPI.Instance.DeleteTask(Utilities.GuidToString(GUID), (int)mode, true);
            if (errorCode == 0)
                return;

            ErrorCode error;
            switch (errorCode)
            {
                case -2:
                    error = ErrorCode.TaskNotFound;
                    break;

                case -3:
                    error = ErrorCode.TaskIsReadOnly;
                    break;

                case -6:
                case -5:
                    error = ErrorCode.TaskCouldNotBeDeleted;
                    break;

                case -7:
                    error = ErrorCode.CannotDeleteTaskWithSuccessors;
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
        /// Calls the same DeleteTask entry with mode 2 and the flag false; its code table differs
        /// from Delete's, with -4 meaning TaskCouldNotBeUnDeleted.
        /// </summary>
        public void UnDelete()
        {
            int errorCode = DCM_NDAPI.Instance.DeleteTask(Utilities.GuidToString(GUID), 2, false);
            if (errorCode == 0)
                return;

            ErrorCode error;
            switch (errorCode)
            {
                case -2:
                    error = ErrorCode.TaskNotFound;
                    break;

                case -3:
                    error = ErrorCode.TaskIsReadOnly;
                    break;

                case -4:
                    error = ErrorCode.TaskCouldNotBeUnDeleted;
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
        /// Creates only the empty child list and leaves m_taskType null, so the wrapper properties
        /// have no definition to read from.
        /// </summary>
        internal Task()
        {
            ChildTasks = new List<Task>();
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal Task(TaskType taskType)
        {
            // No children are built here, so ChildTasks stays empty even when taskType has child
            // types.
            m_taskType = taskType;
            ChildTasks = new List<Task>();
        }

        /// <summary>
        /// Internal constructor
        /// </summary>
        internal Task(TaskType taskType, DCM_NDAPI.TaskCategories category)
        {
            m_taskType = taskType;
            ChildTasks = new List<Task>();

            // The default predicate lets a category-specific subclass be chosen only for leaf
            // child types (no children of their own) with a non-empty ToolType; any other child
            // becomes a plain Task that recurses into its own children.
            AddTaskTypeChildren(taskType, category, childTask => (childTask.ChildTaskTypes.Count == 0) && !String.IsNullOrEmpty(childTask.ToolType));
        }

        /// <summary>
        /// Like the constructor above but with a caller-supplied predicate, which is passed down
        /// unchanged to every level of the child tree.
        /// </summary>
        internal Task(TaskType taskType, DCM_NDAPI.TaskCategories category, Func<TaskType, bool> useCategoryFunc)
		{
			m_taskType = taskType;
			ChildTasks = new List<Task>();

            AddTaskTypeChildren(taskType, category, useCategoryFunc);
        }

        /// <summary>
        /// Returns without adding anything when taskType or its child list is null; otherwise
        /// appends one Task per child type, in the order of that list.
        /// </summary>
        protected void AddTaskTypeChildren(TaskType taskType, DCM_NDAPI.TaskCategories category, Func<TaskType, bool> useCategoryFunc)
        {
            if ((taskType == null) || (taskType.ChildTaskTypes == null))
                return;

            foreach (var child in taskType.ChildTaskTypes)
            {
                ChildTasks.Add(CreateChildTask(child, category, useCategoryFunc));
            }
        }

        /// <summary>
        /// Returns a new task for a given child task type if one can be found otherwise new default task
        /// </summary>
        internal Task CreateChildTask(TaskType childType, DCM_NDAPI.TaskCategories category, Func<TaskType, bool> useCategoryFunc)
        {
            // When the predicate rejects the child, a plain Task is built with the same category
            // and predicate, so the recursion continues below it.
            if (!useCategoryFunc(childType))
            {
                return new Task(childType, category, useCategoryFunc);
            }

            // Example: with the default predicate, category Collection and a leaf child that has a
            // ToolType yields a CollectionTask; these subclasses get only the child type, so
            // category and predicate go no further down that branch. Any other category falls back
            // to a recursive plain Task.
            switch (category)
            {
                case DCM_NDAPI.TaskCategories.Collection:
                    return new CollectionTask(childType);

                case DCM_NDAPI.TaskCategories.Classification:
                    return new ClassificationTask(childType);

                case DCM_NDAPI.TaskCategories.ClassificationSet:
                    return new ClassificationSetTask(childType);

                case DCM_NDAPI.TaskCategories.GeneralDesign:
                    return new GeneralDesignTask(childType);

                default:
                    return new Task(childType, category, useCategoryFunc);
            }
        }

        /// <summary>
        /// Reads and writes the attachment list named "MiscProjectFiles"; the getter passes index
        /// 0, and both directions map -2 to TaskNotFound and 101 to NvdbError.
        /// </summary>
        public List<string> MiscProjectFiles
        {
            get
            {
                List<string> filenames;
                int errorCode = DCM_NDAPI.Instance.GetTaskAttachments(Utilities.GuidToString(GUID), "MiscProjectFiles", 0, out filenames);
                if (errorCode == 0)
                {
                    return filenames;
                }
                else
                {
                    ErrorCode error;
                    switch (errorCode)
                    {
                        case -2:
                            error = ErrorCode.TaskNotFound;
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
            }
            set
            {
                // The whole list goes in one call, so after success the stored attachments are the
                // given list.
                int errorCode = DCM_NDAPI.Instance.SetTaskAttachments(Utilities.GuidToString(GUID), "MiscProjectFiles", value);
                if (errorCode == 0)
                    return;

                ErrorCode error;
                switch (errorCode)
                {
                    case -2:
                        error = ErrorCode.TaskNotFound;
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
        }

        /// <summary>
        /// A single attachment held under the named property "MainProjectFile".
        /// </summary>
        public string MainProjectFile
        {
            get
            {
                string filename;
                int errorCode = DCM_NDAPI.Instance.GetTaskAttachmentFromNamedProperty(Utilities.GuidToString(GUID), "MainProjectFile", 0, out filename);
                if (errorCode == 0)
                {
                    return filename;
                }
                else
                {
                    // Code -3 is treated as no file being set and returns null instead of
                    // throwing, so callers must handle a null name.
                    if (errorCode == -3)
                    {
                        return null;
                    }
                    ErrorCode error;
                    switch (errorCode)
                    {
                        // In this getter -2 maps to NoActiveModel, while the setter below maps -2
                        // to TaskNotFound.
                        case -2:
                            error = ErrorCode.NoActiveModel;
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
            }
            set
            {
                // Both checks throw ArgumentException for "value" before DCM_NDAPI is reached:
                // first for null, empty or whitespace, then for a path where File.Exists is false.
                if (string.IsNullOrWhiteSpace(value))
                    throw new ArgumentException(ErrorMessages.TaskSetMainProjectFile_FileCannotBeNullOrEmpty, "value");

                if (!File.Exists(value))
                    throw new ArgumentException(ErrorMessages.TaskSetMainProjectFile_FileDoesNotExist, "value");

                int errorCode = DCM_NDAPI.Instance.SetTaskAttachment(Utilities.GuidToString(GUID), "MainProjectFile", value);
                if (errorCode == 0)
                    return;

                ErrorCode error;
                switch (errorCode)
                {
                    case -2:
                        error = ErrorCode.TaskNotFound;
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
        }

        public List<KeyValuePair<string, string>> Properties
        {
            get
            {
                List<KeyValuePair<string, string>> properties = new List<KeyValuePair<string, string>>();
                // Mode 0 reads the definition's full property list into the fresh list passed by
                // ref, so each read is a new call and a new list.
                int errorCode = DCM_NDAPI.Instance.TaskDefinitionProperties(0, // Read task properies
                                                                            Utilities.GuidToString(GUID),
                                                                            ref properties,
                                                                            0);
                ErrorCode error;
                switch (errorCode)
                {
                    case 0:
                        return properties;

                    // -7 yields null rather than an empty list; SetProperty and GetProperty both
                    // treat that null as having no properties.
                    case -7:
                        return null;

                    case -2:
                        error = ErrorCode.QuadriIsNotRunning;
                        break;

                    case -3:
                        error = ErrorCode.NoCurrentBinder;
                        break;

                    case -4:
                        error = ErrorCode.NoActiveModel;
                        break;

                    case -6:
                        error = ErrorCode.InvalidParam;
                        break;

                    default:
                        error = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Read-modify-write of the whole list: it fetches Properties, replaces the entry with an
        /// exactly matching (case-sensitive) key or appends one, then writes everything back.
        /// Example: [("A","1")] with SetProperty("A","2") becomes [("A","2")]; SetProperty("B","3")
        /// then gives [("A","2"),("B","3")].
        /// </summary>
        public void SetProperty(string name, string value)
        {
            List<KeyValuePair<string, string>> properties = Properties;
            if (properties == null)
                properties = new List<KeyValuePair<string, string>>();

            // FindIndex stops at the first match, so with duplicate stored keys only the first one
            // is replaced.
            int nameIndex = properties.FindIndex(x => x.Key == name);
            if (nameIndex == -1)
            {
                properties.Add(new KeyValuePair<string, string>(name, value));
            }
            else
            {
                properties[nameIndex] = new KeyValuePair<string, string>(name, value);
            }
            // Mode 2 writes the list; a failure throws.
            TaskConnectionManager.GiveExceptionBasedOnError(DCM_NDAPI.Instance.TaskDefinitionProperties(2, Utilities.GuidToString(GUID), ref properties, 0));
        }

        /// <summary>
        /// Fetches the whole list on each call and returns null in three cases a caller cannot tell
        /// apart: no list, no matching key, or a stored null value.
        /// </summary>
        public string GetProperty(string name)
        {
            List<KeyValuePair<string, string>> properties = Properties;
            if (properties == null)
                return null;

            int nameIndex = properties.FindIndex(x => x.Key == name);
            return nameIndex == -1 ? null : properties[nameIndex].Value;
        }

        /// <summary>
        /// Returns the object IDs held in the named task query; here -1 means QuadriIsNotRunning,
        /// whereas Version uses -2 for that.
        /// </summary>
        public List<string> GetTaskQueryObjectIDs(string queryName)
        {
            List<string> IDs;
            int errorCode = DCM_NDAPI.Instance.GetTaskQueryObjectIDs(Utilities.GuidToString(GUID), queryName, out IDs);
            if (errorCode == 0)
                return IDs;

            ErrorCode error;

            switch (errorCode)
            {
                case -1:
                    error = ErrorCode.QuadriIsNotRunning;
                    break;

                case -2:
                    error = ErrorCode.TaskNotFound;
                    break;

                case -3:
                    error = ErrorCode.QueryIsNotValid;
                    break;

                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }

        /// <summary>
        /// Returns true on success and throws otherwise, so it never returns false.
        /// </summary>
        public bool SetTaskQueryObjectIDs(string queryName, List<string> IDs)
        {
            int errorCode = DCM_NDAPI.Instance.SetTaskQueryObjectIDs(Utilities.GuidToString(GUID), queryName, IDs);
            if (errorCode == 0)
                return true;

            ErrorCode error;

            switch (errorCode)
            {
                case -1:
                    error = ErrorCode.QuadriIsNotRunning;
                    break;

                case -2:
                    error = ErrorCode.TaskNotFound;
                    break;

                case -3:
                    error = ErrorCode.QueryIsNotValid;
                    break;

                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }

        /// <summary>
        /// Get and set go straight to the PROPERTY_CALCBASIS query on every access; the setter
        /// discards SetTaskQueryObjectIDs' bool.
        /// </summary>
        public List<string> CalculationBasis
        {
            get { return GetTaskQueryObjectIDs(PROPERTY_CALCBASIS); }
            set { SetTaskQueryObjectIDs(PROPERTY_CALCBASIS, value); }
        }

        /// <summary>
        /// Each read creates a new Query wrapping this task.
        /// </summary>
        public Query CalculationBasisQuery { get { return new Query(this, PROPERTY_CALCBASIS); } }

        /// <summary>
        /// Same pattern as CalculationBasis, applied to the illustration-objects query.
        /// </summary>
        public List<string> IllustrationObjects
        {
            get { return GetTaskQueryObjectIDs(PROPERTY_ILLUSTRATIONOBJECTS); }
            set { SetTaskQueryObjectIDs(PROPERTY_ILLUSTRATIONOBJECTS, value); }
        }

        public Query IllustrationObjectsQuery { get { return new Query(this, PROPERTY_ILLUSTRATIONOBJECTS); } }

        public FeatureSet GetClippedFeaturesFromInputQuery()
        {
            // LOCATION_QUERY is the default clipping mode.
            return GetClippedFeaturesFromInputQuery(ClippingMode.LOCATION_QUERY);
        }

        public FeatureSet GetClippedFeaturesFromInputQuery(ClippingMode mode)
        {
            // Delegates to a freshly created CalculationBasisQuery.
            return CalculationBasisQuery.GetClippedFeatures(mode);
        }

        /// <summary>
        /// Each document comes back as a name and a Base64 string; the value is decoded to bytes
        /// (every four Base64 characters give up to three bytes), and a null value stays null. A
        /// value that is not valid Base64 makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public List<KeyValuePair<string, byte[]>> Documents
        {
            get
            {
                List<KeyValuePair<string, string>> docs = null;
                // docs starts as null and is filled through ref; on code 0 it is iterated without
                // a null check.
                int errorCode = DCM_NDAPI.Instance.GetTaskDocuments(Utilities.GuidToString(GUID), ref docs);
                if (errorCode == 0)
                {
                    List<KeyValuePair<string, byte[]>> returnDocs = new List<KeyValuePair<string, byte[]>>();
                    foreach (KeyValuePair<string, string> doc in docs)
                    {
                        KeyValuePair<string, byte[]> returnDoc = new KeyValuePair<string, byte[]>(doc.Key, doc.Value != null ? Convert.FromBase64String(doc.Value) : null);
                        returnDocs.Add(returnDoc);
                    }
                    return returnDocs;
                }
                else
                {
                    ErrorCode error;
                    switch (errorCode)
                    {
                        case -1:
                            error = ErrorCode.QuadriIsNotRunning;
                            break;

                        // Here -3 maps to TaskNotFound, a different table from the one
                        // MiscProjectFiles uses.
                        case -3:
                            error = ErrorCode.TaskNotFound;
                            break;

                        default:
                            error = ErrorCode.UnknownError;
                            break;
                    }
                    throw new Exception(error);
                }
            }
        }

        /// <summary>
        /// Success is code 1 here, while ComputeElevations below treats 0 as success; every other
        /// code, 0 included, throws. The GUID is passed as a Guid, not a string.
        /// </summary>
        public List<HeightInfo> ComputeElevation(HeightMode mode, Point point)
        {
            List<HeightInfo> elevations;
            int errorCode = DCM_NDAPI.Instance.ComputeElevation(GUID, mode, point, out elevations);
            if (errorCode == 1)
                return elevations;

            ErrorCode error;
            switch (errorCode)
            {
                case 101:
                    error = ErrorCode.NvdbError;
                    break;

                case -1:
                    error = ErrorCode.QuadriIsNotRunning;
                    break;

                case -103:
                    error = ErrorCode.NoActiveModel;
                    break;

                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }

        public List<KeyValuePair<Point, List<HeightInfo>>> ComputeElevations(HeightMode mode, List<Point> points)
        {
            List<KeyValuePair<Point, List<HeightInfo>>> elevations;
            int errorCode = DCM_NDAPI.Instance.ComputeElevations(GUID, mode, points, out elevations);
            // Success is code 0 here; the error table is the same as ComputeElevation's.
            if (errorCode == 0)
                return elevations;

            ErrorCode error;
            switch (errorCode)
            {
                case 101:
                    error = ErrorCode.NvdbError;
                    break;

                case -1:
                    error = ErrorCode.QuadriIsNotRunning;
                    break;

                case -103:
                    error = ErrorCode.NoActiveModel;
                    break;

                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }

        /// <summary>
        /// Quantities of the result query, fetched on each access; here -5 means TaskNotFound.
        /// </summary>
        public List<QuantityValue> Quantities
        {
            get
            {
                List<QuantityValue> quantities;
                int errorCode = DCM_NDAPI.Instance.GetTaskQuantities(Utilities.GuidToString(GUID), PROPERTY_RESULT, out quantities);
                if (errorCode == 0)
                    return quantities;

                ErrorCode error;
                switch (errorCode)
                {
                    case -2:
                        error = ErrorCode.QuadriIsNotRunning;
                        break;

                    case -3:
                        error = ErrorCode.NoCurrentBinder;
                        break;

                    case -4:
                        error = ErrorCode.NoActiveModel;
                        break;

                    case -5:
                        error = ErrorCode.TaskNotFound;
                        break;

                    default:
                        error = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Compute the quantities from the calculation basis of a task.
        /// </summary>
        public List<QuantityValue> ComputeQuantities(LocationQuery location)
        {
            List<QuantityValue> quantities;
            // Reads the result query's quantities clipped by location and uses the same code table
            // as Quantities.
            int errorCode = DCM_NDAPI.Instance.GetClippedQuatitiesFromTaskQuery(Utilities.GuidToString(GUID), PROPERTY_RESULT, location, out quantities);
            if (errorCode == 0)
                return quantities;

            ErrorCode error;
            switch (errorCode)
            {
                case -2:
                    error = ErrorCode.QuadriIsNotRunning;
                    break;

                case -3:
                    error = ErrorCode.NoCurrentBinder;
                    break;

                case -4:
                    error = ErrorCode.NoActiveModel;
                    break;

                case -5:
                    error = ErrorCode.TaskNotFound;
                    break;

                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }

        public FeatureSet GetResultFeatures()
        {
            // Delegates to Utilities with this task and an empty query name; GetResultFeatureIds
            // does the same through the ID-only helper.
            return Utilities.GetCompleteFeaturesResultOfQuery(this, "");
        }

        public FeatureSet GetResultFeatureIds()
        {
            return Utilities.GetFeatureIdsResultOfQuery(this, "");
        }

        public void DeleteTaskResultFeature(List<Guid> externalIds)
        {
            // Guid.ToString() gives the default hyphenated 36-character form, which
            // DeleteTaskResultFeaturesByExternalId receives; an empty list still makes the call.
            List<string> eIds = new List<string>();
            foreach (Guid id in externalIds)
                eIds.Add(id.ToString());

            int nErrorCode = DCM_NDAPI.Instance.DeleteTaskResultFeaturesByExternalId(GUID, eIds);

            if (nErrorCode == 0)
            {
                return;
            }
            else
            {
                // Every non-zero code is handed to GiveExceptionBasedOnError.
                TaskConnectionManager.GiveExceptionBasedOnError(nErrorCode);
            }
        }

        /// <summary>
        /// Create a new task result feature and set the Id of the given feature to the created feature.
        /// </summary>
        public void CreateFeature(Feature feature)
        {
            // Commits one feature at once: it is written into a temporary store, then a
            // FeatureCommand asks the client to process that store for this task, and the new
            // feature ID is copied back to the caller's object.
            string tmpQuadri;

            int nQuadriTmpRetCode = DCM_NDAPI.Instance.OpenTempQuadri(out tmpQuadri);

            if (nQuadriTmpRetCode != 0)
            {
                // If the temporary store cannot be opened, nothing else runs and NvdbError is
                // thrown; the finally block below is never entered, so there is no close.
                throw new Exception(ErrorCode.NvdbError);
            }
            else
            {
                try
                {
                    List<KeyValuePair<string, string>> attributes = feature.Attributes;
                    // attributes is passed by ref, so SetFeature may replace the local list; that
                    // replacement is not written back to feature.
                    int nErrorCode = DCM_NDAPI.Instance.SetFeature(GUID, tmpQuadri, ref attributes, feature.Geometry);
                    if (nErrorCode != 0)
                    {
                        // Error!
                        ErrorCode error;
                        switch (nErrorCode)
                        {
                            // In this table -101 is NvdbError, whereas most other members map
                            // positive 101 to it.
                            case -101:
                                error = ErrorCode.NvdbError;
                                break;

                            case -3:
                                error = ErrorCode.NoCurrentBinder;
                                break;

                            case -4:
                                error = ErrorCode.NoActiveModel;
                                break;

                            case -5:
                                error = ErrorCode.InvalidParam;
                                break;

                            case -6:
                                error = ErrorCode.NoTemplate;
                                break;

                            default:
                                error = ErrorCode.UnknownError;
                                break;
                        }
                        throw new Exception(error);
                    }
                    else
                    {
                        Cyvovo.Beldalio.Service.Commands.FeatureCommand command = new Cyvovo.Beldalio.Service.Commands.FeatureCommand();
                        // The mode is fixed at 4; TempDbGuid is parsed from the string
                        // OpenTempQuadri returned, so a string that is not a GUID throws
                        // FormatException here.
                        command.Mode = 4;
                        command.TaskGuid = GUID;
                        command.TempDbGuid = new System.Guid(tmpQuadri);

                        // command.Result is cast to FeatureCommandResult once ProcessCommand
                        // returns; a result of another type throws InvalidCastException.
                        BeldalioClient.Instance.ProcessCommand(command);

                        Cyvovo.Beldalio.Service.Commands.FeatureCommandResult result = (Cyvovo.Beldalio.Service.Commands.FeatureCommandResult)command.Result;
                        nErrorCode = result.ErrorCode;
                        // For this command the default result value means success; any other value
                        // is an error, with -9, -10 and -12 mapped to named codes.
                        if (nErrorCode != (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE)
                        {
                            //error
                            ErrorCode error;
                            switch (nErrorCode)
                            {
                                case -10:
                                    error = ErrorCode.TaskNotFound;
                                    break;

                                case -12:
                                    error = ErrorCode.TemplateFolderDoesNotExist;
                                    break;

                                case -9:
                                    error = ErrorCode.TaskParentCouldNotBeCreated;
                                    break;

                                default:
                                    error = ErrorCode.UnknownError;
                                    break;
                            }
                            throw new Exception(error);

                        }
                        else
                        {
                            // When the pair list is present, only its first entry is used and its
                            // Key is parsed as an int for feature.Id, which throws on a
                            // non-numeric key; without a list, feature.Id keeps its old value.
                            if (result.FeatureIDRealWorldObjectIdPairList != null)
                            {
                                System.Diagnostics.Debug.Assert(result.FeatureIDRealWorldObjectIdPairList.Count == 1, "TSC: Command result feature result is not 1", "CreateFeature debug");

                                feature.Id = Int32.Parse(result.FeatureIDRealWorldObjectIdPairList[0].Key);
                            }

                            // Flush the cache so can get a new result feature
                            DCM_NDAPI.Instance.MarkTaskAsUpdated(DCM_NDAPI.EncodeBase64GUID(GUID.ToString()));
                        }
                    }
                }
                finally
                {
                    // Runs on success and on any exception thrown after the store was opened, so
                    // an opened temporary store is closed on every path out of the try.
                    DCM_NDAPI.Instance.CloseTempQuadri(tmpQuadri);
                }
            }
        }
        /// <summary>
        /// Create new task result feature(s).
        /// </summary>
        public void CreateFeature(Session session, Feature feature)
        {
            // Writes the feature into the session's temporary store under a new external ID and
            // records it in session.FeatureList; nothing is committed here, and unlike the
            // overload below the session is not validated first.
            Guid externalId = System.Guid.NewGuid();

            List<KeyValuePair<string, string>> attributes = feature.Attributes;
            int nErrorCode = DCM_NDAPI.Instance.SetFeature(GUID, session.TempDbGuid, ref attributes, feature.Geometry, externalId.ToString());

            if (nErrorCode == 0)
            {
                // The key is the external ID string, the same form UpdateFeature uses to replace
                // the entry.
                session.FeatureList.Add(externalId.ToString(), feature);
            }
            else
            {
                ErrorCode error;
                switch (nErrorCode)
                {
                    case -10:
                        error = ErrorCode.TaskNotFound;
                        break;

                    case -11:
                        error = ErrorCode.ConversionFilenameIsEmpty;
                        break;

                    case -12:
                        error = ErrorCode.TemplateFolderDoesNotExist;
                        break;

                    case -9:
                        error = ErrorCode.TaskParentCouldNotBeCreated;
                        break;

                    default:
                        error = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Like the overload above, but it checks the session first and hands the new external ID
        /// back, which UpdateFeature needs later; errors go through GiveExceptionBasedOnError.
        /// </summary>
        public void CreateFeature(Session session, Feature feature, out Guid externalId)
        {
            if ((session == null) || (!session.IsValidSession()))
            {
                throw new Exception(ErrorCode.InvalidSession);
            }

            externalId = System.Guid.NewGuid();

            List<KeyValuePair<string, string>> attributes = feature.Attributes;
            int nErrorCode = DCM_NDAPI.Instance.SetFeature(GUID, session.TempDbGuid, ref attributes, feature.Geometry, externalId.ToString());

            if (nErrorCode == 0)
            {
                session.FeatureList.Add(externalId.ToString(), feature);
            }
            else
            {
                TaskConnectionManager.GiveExceptionBasedOnError(nErrorCode);
            }
        }

        public void UpdateFeature(Session session, Feature feature, Guid externalId)
        {

            // feature.Attributes is read before the session check, so a null feature fails before
            // an invalid session is reported.
            List<KeyValuePair<string, string>> attributes = feature.Attributes;
            if ((session == null) || (!session.IsValidSession()))
            {
                throw new Exception(ErrorCode.InvalidSession);
            }

            // Reuses the caller's external ID, so SetFeature targets the entry CreateFeature made,
            // and the session list entry under that key is then replaced.
            int nErrorCode = DCM_NDAPI.Instance.SetFeature(GUID, session.TempDbGuid, ref attributes, feature.Geometry, externalId.ToString());

            if (nErrorCode == 0)
            {
                session.FeatureList[externalId.ToString()] = feature;
            }
            else
            {
                TaskConnectionManager.GiveExceptionBasedOnError(nErrorCode);
            }
        }

        /// <summary>
        /// Writes all features through one Session bound to this task, giving each a new external
        /// ID. EndSession is called only after the last write succeeds, and an empty list still
        /// starts and ends a session.
        /// </summary>
        public void CreateMultiFeatures(List<Feature> listFeature)
        {
            Session session = new Session();
            session.StartSession(this);

            foreach (Feature feature in listFeature)
            {
                Guid externalId = System.Guid.NewGuid();

                List<KeyValuePair<string, string>> attributes = feature.Attributes;
                int nErrorCode = DCM_NDAPI.Instance.SetFeature(GUID, session.TempDbGuid, ref attributes, feature.Geometry, externalId.ToString());

                if (nErrorCode == 0)
                {
                    session.FeatureList.Add(externalId.ToString(), feature);
                }
                else
                {
                    // Error!
                    ErrorCode error;
                    switch (nErrorCode)
                    {
                        // Here -5 maps to CouldNotFindSuitableFeatureType, while the
                        // single-feature CreateFeature maps the same code to InvalidParam.
                        case -101:
                            error = ErrorCode.NvdbError;
                            break;

                        case -3:
                            error = ErrorCode.NoCurrentBinder;
                            break;

                        case -4:
                            error = ErrorCode.NoActiveModel;
                            break;

                        case -5:
                            error = ErrorCode.CouldNotFindSuitableFeatureType;
                            break;

                        case -6:
                            error = ErrorCode.NoTemplate;
                            break;

                        default:
                            error = ErrorCode.UnknownError;
                            break;
                    }
                    // Abort is called before throwing, so a failed run ends with Abort rather than
                    // EndSession.
                    session.Abort();
                    throw new Exception(error);
                }
            }

            // Reached only when every feature was written; the first failure aborts the session
            // and throws out of the loop before this call.
            session.EndSession();
        }

        /// <summary>
        /// format and version default to empty strings; the method returns true on 0, false on -7
        /// or -8, and throws for every other code.
        /// </summary>
        public bool ImportFile(string filename, string format = "", string version = "")
        {
            int nErrorCode = DCM_NDAPI.Instance.ImportFile(GUID, filename, format, version);

            if (nErrorCode == 0)
            {
                return true;
            }
            else
            {
                ErrorCode error;
                switch (nErrorCode)
                {
                    case -3:
                        error = ErrorCode.NoCurrentBinder;
                        break;

                    case -4:
                        error = ErrorCode.NoActiveModel;
                        break;

                    case -5:
                        error = ErrorCode.TaskNotFound;
                        break;

                    case -6:
                        error = ErrorCode.ConversionFilenameIsEmpty;
                        break;

                    case -7:
                        return false;

                    case -8:
                        return false;

                    default:
                        error = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Get the alignment result of an alignment task
        /// </summary>
        public Alignment GetAlignment()
        {
            // The complete-info command supplies horizontal, vertical PI and vertical element
            // lists; result code 1 means success.
            GetAlignmentCompleteInfoCommand cmd = new GetAlignmentCompleteInfoCommand();
            cmd.TaskGUID = GUID;

            GetAlignmentCompleteInfoCommandResult cmd_result = (GetAlignmentCompleteInfoCommandResult)DCM_NDAPI.Instance.ExecuteCommand(cmd);
            if (cmd_result == null)
            {
                // A null result passes the cast above and is turned into UnknownError here; a
                // result of another type would already have thrown InvalidCastException.
                throw new Exception(ErrorCode.UnknownError);
            }
            if (cmd_result.ErrorCode == 1)
            {
                return new Alignment
                {
                    TaskGUID = GUID,
                    Name = cmd_result.Name,
                    AlignmentType = (AlignmentType)cmd_result.AlignmentType,
                    HorizontalAlignmentElementList = cmd_result.Horizontal,
                    VerticalAlignmentPIElementList = cmd_result.VerticalPI,
                    VerticalAlignmentElementList = cmd_result.Vertical
                };
            }
            else
            {
                ErrorCode error;
                switch (cmd_result.ErrorCode)
                {
                    // When the result still holds the default value, GetAlignmentOld is tried
                    // instead of throwing, and its outcome is returned as-is.
                    case (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE: // Fall back to the old alignment command
                        return GetAlignmentOld();

                    case 101:
                        error = ErrorCode.NvdbError;
                        break;

                    case 103:
                        error = ErrorCode.FeatureNotFound;
                        break;

                    default:
                        error = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Internal, only used by GetAlignment as a fallback
        /// </summary>
        internal Alignment GetAlignmentOld()
        {
            // Asks for both horizontal and vertical data; this result has no separate vertical
            // element list, so VerticalElements fills the PI list and VerticalAlignmentElementList
            // is left unset.
            GetAlignmentCommand cmd = new GetAlignmentCommand();
            cmd.IsHorizontal = true;
            cmd.IsVertical = true;
            cmd.AlignmentTaskGUID = GUID;

            GetAlignmentCommandResult cmd_result = (GetAlignmentCommandResult)DCM_NDAPI.Instance.ExecuteCommand(cmd);

            if (cmd_result == null)
            {
                throw new Exception(ErrorCode.UnknownError);
            }

            if (cmd_result.ErrorCode == 1)
            {
                return new Alignment
                {
                    TaskGUID = GUID,
                    Name = cmd_result.AlignmentName,
                    AlignmentType = (AlignmentType)cmd_result.AlignmentType,
                    HorizontalAlignmentElementList = cmd_result.HorizontalElements,
                    VerticalAlignmentPIElementList = cmd_result.VerticalElements
                };
            }
            else
            {
                ErrorCode error;
                switch (cmd_result.ErrorCode)
                {
                    case 101:
                        error = ErrorCode.NvdbError;
                        break;

                    case 103:
                        error = ErrorCode.FeatureNotFound;
                        break;

                    default:
                        error = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(error);
            }
        }

        /// <summary>
        /// Compute sections of task based on the specification options
        /// </summary>
        public List<Section> GetSection(GetSectionOptions options, List<HorizontalAlignmentElement> elements)
        {
            // Construct the command
            GetSectionCommand cmd = new GetSectionCommand();
            // Each option is copied onto the command; Method, ComputationMode and ComposedSection
            // are cast by numeric value to the command's own enum types.
            cmd.FromStation = options.FromStation;
            cmd.ToStation = options.ToStation;
            cmd.LeftSectionWidth = options.LeftSectionWidth;
            cmd.RightSectionWidth = options.RightSectionWidth;
            cmd.Step = options.Step;
            cmd.Offset = options.Offset;
            cmd.Method = (GetSectionCommand.OperatingMethod)options.Method;
            cmd.IgnoreIllustrationObjects = options.IgnoreIllustrationObjects;
            cmd.SectionComputationMode = (GetSectionCommand.ComputationMode)options.ComputationMode;
            cmd.ComposedSectionFlags = (GetSectionCommand.ComposedSection)options.ComposedSection;
            cmd.TaskGUID = GUID;

            // The base line is extended only when elements is non-null and non-empty; otherwise
            // cmd.BaseLine keeps what the new command starts with.
            if (elements != null && elements.Count > 0)
                cmd.BaseLine.AddRange(elements);

            // A null result passes this cast and is rejected just below with UnknownError.
            GetSectionCommandResult cmd_result = (GetSectionCommandResult)DCM_NDAPI.Instance.ExecuteCommand(cmd);

            if (cmd_result == null)
            {
                throw new Exception(ErrorCode.UnknownError);
            }

            int resultCode = cmd_result.ErrorCode;

            // Code 1 is success; 101 maps to NvdbError and every other code, 0 included, to
            // UnknownError.
            if (resultCode == 1)
                return cmd_result.Sections;

            ErrorCode error;
            switch (cmd_result.ErrorCode)
            {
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
        /// Compute sections from result of task based on the specification options
        /// </summary>
        public List<Section> GetSectionFromResult(GetSectionOptions options, List<HorizontalAlignmentElement> elements)
        {
            // Construct the command
            GetSectionFromResultCommand cmd = new GetSectionFromResultCommand();
            // Same option copying as GetSection but for the result-based command, still casting to
            // GetSectionCommand's enum types.
            cmd.FromStation = options.FromStation;
            cmd.ToStation = options.ToStation;
            cmd.LeftSectionWidth = options.LeftSectionWidth;
            cmd.RightSectionWidth = options.RightSectionWidth;
            cmd.Step = options.Step;
            cmd.Offset = options.Offset;
            cmd.Method = (GetSectionCommand.OperatingMethod)options.Method;
            cmd.IgnoreIllustrationObjects = options.IgnoreIllustrationObjects;
            cmd.SectionComputationMode = (GetSectionCommand.ComputationMode)options.ComputationMode;
            cmd.ComposedSectionFlags = (GetSectionCommand.ComposedSection)options.ComposedSection;
            cmd.TaskGUID = GUID;

            if (elements != null && elements.Count > 0)
                cmd.BaseLine.AddRange(elements);

            GetSectionFromResultCommandResult cmd_result = (GetSectionFromResultCommandResult)DCM_NDAPI.Instance.ExecuteCommand(cmd);

            if (cmd_result == null)
            {
                throw new Exception(ErrorCode.UnknownError);
            }

            int resultCode = cmd_result.ErrorCode;

            // Success and error handling match GetSection: code 1 returns the sections, 101 is
            // NvdbError and anything else is UnknownError.
            if (resultCode == 1)
                return cmd_result.Sections;

            ErrorCode error;
            switch (cmd_result.ErrorCode)
            {
                case 101:
                    error = ErrorCode.NvdbError;
                    break;

                default:
                    error = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(error);
        }
    }
}
