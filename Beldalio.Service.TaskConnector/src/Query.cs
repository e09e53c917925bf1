/*
 * Gives access to a named query owned by a Task, reading its state through the DCM_NDAPI
 * singleton. SelectedTasks resolves the query's task IDs into new Task objects. The result-feature
 * members hand off to Utilities, and the per-task variants group those results by SelectedTasks.
 * Clipped features, clipped per-task features and quantities come from native calls whose failure
 * codes are mapped to ErrorCode values and thrown as Exception. The owner GUID is passed in
 * different forms depending on the call: Base64-encoded, as a string from Utilities.GuidToString,
 * or as a Guid.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service;
 


namespace Beldalio.Service.TaskConnector
{
    public class Query
    {
        /// <summary>
        /// Internal, so queries are created only within this assembly; Name and Owner cannot change
        /// after construction.
        /// </summary>
        internal Query(Task owner, string name)
        {
            Owner = owner;
            Name = name;
        }

        public string Name { get; }
        public Task Owner { get; }

        /// <summary>
        /// Each read makes fresh native calls and builds new Task instances, so two reads never
        /// return the same objects.
        /// </summary>
        public List<Task> SelectedTasks
        {
            get
            {
                List<Task> taskList = new List<Task>();
                List<string> idlist;
                DCM_NDAPI.Instance.GetTaskQueryTaskIDs(DCM_NDAPI.EncodeBase64GUID(this.Owner.GUID.ToString()), this.Name, out idlist);
                TaskType taskType;
                string taskName = null;
                System.Enum category = null;
                foreach (string qID in idlist)
                {
                    DCM_NDAPI.Instance.GetTaskFromId(qID, out taskType);
                    DCM_NDAPI.Instance.GetTaskNameByID(qID, ref taskName, ref category);

                    // category arrives as System.Enum and is cast to DCM_NDAPI.TaskCategories; if
                    // the native call leaves it null, this cast throws.
                    Task task = new Task(taskType)  { Category = (DCM_NDAPI.TaskCategories)category };
                    taskList.Add(task);
                }
                return taskList;
            }
        }
        /// <summary>
        /// Unlike the other native calls here, this one signals success with 1 rather than 0, and
        /// an empty successful result yields null rather than an empty FeatureSet.
        /// </summary>
        public FeatureSet GetClippedFeatures(Task.ClippingMode mode)
        {
            List<GetTaskSurfacesCommandResult.FeatureInfo> features = new List<GetTaskSurfacesCommandResult.FeatureInfo>();
            int errorCode = DCM_NDAPI.Instance.GetTaskSurfaces(DCM_NDAPI.EncodeBase64GUID(this.Owner.GUID.ToString()), Name, mode, ref features);
            if (errorCode == 1)
            {
                if (features.Count <= 0)
                    return null;
                FeatureSet  returnFeatures = new FeatureSet();
                foreach (GetTaskSurfacesCommandResult.FeatureInfo featureinfo in features)
                {
                    Feature feature = new Feature();
                    if (featureinfo.Attributes != null && featureinfo.Attributes.Count > 0)
                        feature.Attributes.AddRange(featureinfo.Attributes);
                    int id = 0;
                    int typeId = 0;
                    short versionId = 0;
                    DCM_NDAPI.DecodeFeatureId(featureinfo.EncodedObjectId, ref typeId, ref id, ref versionId);
                    // Id comes from ObjectId, not from the decoded id; only the decoded typeId and
                    // versionId are used.
                    feature.Id = (int)featureinfo.ObjectId;
                    feature.TypeId = typeId;
                    feature.VersionId = versionId;
                    feature.Geometry = featureinfo.Geom;
                    returnFeatures.Add(feature);
                }
                return returnFeatures;
            }
            ErrorCode e;
            switch (errorCode)
            {
                // This call maps its codes differently from the others in this class: -3 means
                // TaskNotFound here, and -1 means QuadriIsNotRunning.
                case -3:
                    e = ErrorCode.TaskNotFound;
                    break;
                case -1:
                    e = ErrorCode.QuadriIsNotRunning;
                    break;
                default:
                    e = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(e);
        }
        /// <summary>
        /// Each access queries again through Utilities, so a caller that reads the result several
        /// times should keep it in a local.
        /// </summary>
        public FeatureSet ResultFeatures => Utilities.GetCompleteFeaturesResultOfQuery(this.Owner, this.Name);
        /// <summary>
        /// Same as GetResultFeatures(true, false, false): conversion on, with attributes and
        /// geometry kept.
        /// </summary>
        public FeatureSet ConvertedResultFeatures => Utilities.GetFeaturesContent(this.Owner, this.Name, true, false, false);

        public FeatureSet GetResultFeatures(bool useConversion, bool ignoreAttributes, bool ignoreGeometry)
        {
            return Utilities.GetFeaturesContent(this.Owner, this.Name, useConversion, ignoreAttributes, ignoreGeometry);
        }
        public FeatureSet GetResultFeaturesWithAttributesAsStrings()
        {
            return Utilities.GetFeaturesWithAttributesAsStrings(this.Owner, this.Name);
        }
        /// <summary>
        /// Returns an empty list when no tasks are selected; otherwise ResultFeatures is grouped
        /// per selected task by Utilities.GetFeaturesByTasks.
        /// </summary>
        public List<KeyValuePair<Task, FeatureSet>> ResultFeaturesBySelectedTask
        {
            get
            {
                List<KeyValuePair<Task, FeatureSet>> empty = new List<KeyValuePair<Task, FeatureSet>>{};
                List<Task> SelectList = SelectedTasks;
                return SelectList.Count == 0 ? empty : Utilities.GetFeaturesByTasks(SelectedTasks, ResultFeatures);
            }
        }
        /// <summary>
        /// Fetches the whole ResultFeatures on every call and then filters it down to task.
        /// </summary>
        public FeatureSet GetResultFeaturesForSelectedTask(Task task)
        {
            return Utilities.GetFeaturesInQueryResultForTask(task, ResultFeatures);
        }


        /// <summary>
        /// Id-only counterpart of ResultFeatures; the members below mirror the feature versions but
        /// work on these ids.
        /// </summary>
        public FeatureSet ResultFeatureIds => Utilities.GetFeatureIdsResultOfQuery(this.Owner, this.Name);
        public List<KeyValuePair<Task, FeatureSet>> ResultFeatureIdsBySelectedTask
        {
            get
            {
                List<KeyValuePair<Task, FeatureSet>> empty = new List<KeyValuePair<Task, FeatureSet>> { };
                List<Task> SelectList = SelectedTasks;
                return SelectList.Count == 0 ? empty : Utilities.GetFeaturesByTasks(SelectedTasks, ResultFeatureIds);
            }
        }
        public FeatureSet GetResultFeatureIdsForSelectedTask(Task task)
        {
            return Utilities.GetFeaturesInQueryResultForTask(task, ResultFeatureIds);
        }

        /// <summary>
        /// Get fills a newly constructed LocationQuery by ref, and set forwards the value; both
        /// pass the owner GUID as a Guid.
        /// </summary>
        public LocationQuery LocationQuery
        {
            get
            {
                LocationQuery location = new LocationQuery();
                DCM_NDAPI.Instance.GetLocationQuery(this.Owner.GUID, this.Name, ref location);
                return location;
            }
            set
            {
               DCM_NDAPI.Instance.SetLocationQuery(this.Owner.GUID, this.Name, value);
            }
        }
        /// <summary>
        /// clippingRegions limits the features. On success they are converted to a FeatureSet and
        /// grouped per selected task, or an empty list is returned when no tasks are selected.
        /// </summary>
        public List<KeyValuePair<Task, FeatureSet>> GetClippedFeaturesBySelectedTask(LocationQuery clippingRegions)
        {
            List<GetFeatureCommandResult.FeatureInfo> featureinfos = new List<GetFeatureCommandResult.FeatureInfo>();

            var hr = DCM_NDAPI.Instance.GetClippedFeaturesFromTaskQuery(Owner.GUID, Name, clippingRegions, ref featureinfos);
            if (hr == 0)
            {
                List<KeyValuePair<Task, FeatureSet>> empty = new List<KeyValuePair<Task, FeatureSet>> { };
                List<Task> SelectList = SelectedTasks;
                return SelectList.Count == 0 ? empty : Utilities.GetFeaturesByTasks(SelectedTasks, Utilities.ConvertToFeatureSet(featureinfos));
            }
            ErrorCode errorCode;
            switch (hr)
            {
                case -4:
                    errorCode = ErrorCode.NoActiveModel;
                    break;
                case -3:
                    errorCode = ErrorCode.NoCurrentBinder;
                    break;
                case -2:
                    errorCode = ErrorCode.QuadriIsNotRunning;
                    break;
                case -5:
                    errorCode = ErrorCode.TaskNotFound;
                    break;
                case -6:
                    errorCode = ErrorCode.FeatureNotFound;
                    break;
                // 101 is the only positive failure code this class handles.
                case 101:
                    errorCode = ErrorCode.NvdbError;
                    break;
                default:
                    errorCode = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(errorCode);
        }

        // quantities

        public List<QuantityValue> Quantities
        {
            // Quantities for the whole query; the codes -5 to -2 map the same way as in
            // ComputeQuantities.
            get
            {
                List<QuantityValue> valueArray;
                int errorCode = DCM_NDAPI.Instance.GetTaskQuantities(Utilities.GuidToString(this.Owner.GUID), this.Name, out valueArray);
                if (errorCode == 0)
                    return valueArray;
                ErrorCode hr;
                switch (errorCode)
                {
                    case -5:
                        hr = ErrorCode.TaskNotFound;
                        break;
                    case -4:
                        hr = ErrorCode.NoActiveModel;
                        break;
                    case -3:
                        hr = ErrorCode.NoCurrentBinder;
                        break;
                    case -2:
                        hr = ErrorCode.QuadriIsNotRunning;
                        break;
                    default:
                        hr = ErrorCode.UnknownError;
                        break;
                }
                throw new Exception(hr);
            }
        }

        /// <summary>
        /// Same code mapping as Quantities, but the quantities are restricted to location.
        /// </summary>
        public List<QuantityValue> ComputeQuantities(LocationQuery location)
        {
            List<QuantityValue> valueArray;
            int errorCode = DCM_NDAPI.Instance.GetClippedQuatitiesFromTaskQuery(Utilities.GuidToString(this.Owner.GUID), this.Name, location, out valueArray);
            if (errorCode == 0)
                return valueArray;
            ErrorCode hr;
            switch (errorCode)
            {
                case -5:
                    hr = ErrorCode.TaskNotFound;
                    break;
                case -4:
                    hr = ErrorCode.NoActiveModel;
                    break;
                case -3:
                    hr = ErrorCode.NoCurrentBinder;
                    break;
                case -2:
                    hr = ErrorCode.QuadriIsNotRunning;
                    break;
                default:
                    hr = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(hr);
        }
    }
}
