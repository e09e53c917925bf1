using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.LocationalAttributes;

namespace Beldalio.Service.TaskConnector
{
    /// <summary>
    /// Turns NDAPI results into FeatureSets and maps NDAPI return ints to coded Exceptions. Each
    /// NDAPI call has its own int-to-code table.
    /// </summary>
    internal class Utilities
    {
        /// <summary>
        /// The callback fills the container through its closure, and this method returns the same
        /// instance. Null features yields the container unchanged. Only each key is decoded; the
        /// List&lt;int&gt; values are ignored.
        /// </summary>
        public static T ConvertFeatureInfoList<T>(
            T featureSet,
            IReadOnlyCollection<KeyValuePair<string, List<int>>> features,
            Action<int, int, short> AddToContainerFunc)
        {
            if (features == null)
                return featureSet;

            // Reused across iterations because DecodeFeatureId writes them by ref. Each Feature is
            // built from the values at the time of the call.
            short version = 0;
            int typeId = 0;
            int id = 0;

            foreach (var item in features)
            {
                DCM_NDAPI.DecodeFeatureId(item.Key, ref typeId, ref id, ref version);
                AddToContainerFunc(typeId, id, version);
            }

            return featureSet;
        }

        public static FeatureSet ConvertToFeatureSet(IReadOnlyCollection<KeyValuePair<string, List<int>>> features)
        {
            var featureSet = new FeatureSet();

            return ConvertFeatureInfoList(featureSet, features, (typeId, id, version) =>
            {
                featureSet.Add(new Feature(typeId, id, version));
            });
        }

        /// <summary>
        /// Keyed by Id alone. Dictionary.Add throws ArgumentException when two keys decode to the
        /// same Id, even if the type or version differs.
        /// </summary>
        public static Dictionary<int, Feature> ConvertToFeatureIdsList(IReadOnlyCollection<KeyValuePair<string, List<int>>> features)
        {
            var ids = new Dictionary<int, Feature>();

            return ConvertFeatureInfoList(ids, features, (typeId, id, version) =>
            {
                ids.Add(id, new Feature(typeId, id, version));
            });
        }

        /// <summary>
        /// Every entry is added to the set, duplicates included. A null featureInfos throws in the
        /// foreach. Locational attributes are fetched afterwards in one batched call, and a failure
        /// there throws, losing the whole set.
        /// </summary>
        public static FeatureSet ConvertToFeatureSet(IReadOnlyCollection<GetFeatureCommandResult.FeatureInfo> featureInfos)
        {
            short version = 0;
            int typeId = 0;
            int id = 0;

            var coreFeatures = new List<FeatureId>();
            var featureDico = new Dictionary<int, Feature>();
            var featureSet = new FeatureSet();

            // Read all features
            foreach (var info in featureInfos)
            {
                DCM_NDAPI.DecodeFeatureId(info.EncodedObjectId, ref typeId, ref id, ref version);
                Feature feature = new Feature
                {
                    Id = id,
                    TypeId = typeId,
                    VersionId = version
                };

                // The first feature per Id wins. Later features with the same Id stay in the set
                // but never receive locational attributes.
                if (!featureDico.ContainsKey(id)) featureDico.Add(id, feature);

                // Appends to the feature's existing Attributes list, and only when there is
                // something to add.
                if (info.Attributes != null && info.Attributes.Count > 0)
                    feature.Attributes.AddRange(info.Attributes);

                // Copied as-is. This can be null when geometry was not requested.
                feature.Geometry = info.Geom;
                featureSet.Add(feature);
                coreFeatures.Add(new FeatureId {Id = id, TypeId = typeId, VersionId = version });
            }

            // Query core for locational attributes
            SetLocationalAttributesToFeatures(coreFeatures, featureDico);

            return featureSet;
        }

        /// <summary>
        /// Results are matched back by Id only. Ids missing from featureDico are skipped, and null
        /// or empty lists leave the feature untouched.
        /// </summary>
        private static void SetLocationalAttributesToFeatures(List<FeatureId> featureIds, Dictionary<int, Feature> featureDico)
        {
            // Query core for locational attributes
            var attributesList = GetLocationalAttributes(featureIds);
            foreach (var item in attributesList)
            {
                if (!featureDico.ContainsKey(item.Item1.Id))
                    continue;

                var attributes = item.Item2;
                if (attributes != null && attributes.Count > 0)
                    featureDico[item.Item1.Id].LocationalAttributes = attributes;
            }
        }

        /// <summary>
        /// The NDAPI codes differ from ErrorCode values. For example, result -2 means
        /// QuadriIsNotRunning (-1), not ErrorCode -2 (NvdbError). So the int must not be cast
        /// directly. A result of -1 falls to UnknownError here.
        /// </summary>
        internal static List<Tuple<FeatureId, List<LocationalAttributeBase>>> GetLocationalAttributes(List<FeatureId> featureIds)
        {
            var locationalAttributes = new List<Tuple<FeatureId, List<LocationalAttributeBase>>>();
            var result = DCM_NDAPI.Instance.GetLocationalAttributes(featureIds, ref locationalAttributes);
            if (result == 0)
                return locationalAttributes;

            ErrorCode code;
            switch (result)
            {
                case -2:
                    code = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3:
                    code = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    code = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    code = ErrorCode.TaskNotFound;
                    break;
                case -6:
                    code = ErrorCode.FeatureNotFound;
                    break;
                case 101:
                    code = ErrorCode.NvdbError;
                    break;
                default:
                    code = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(code);
        }

        /// <summary>
        /// Returns the result of the specified query for the specified task
        /// The returned data also includes Geometry and Attributes.
        /// </summary>
        /// <remarks>
        /// Note that fetching geometry can be slow when large geometries are involved
        /// Also note that if the task has not produced the result already, this call will make it
        /// do that, which can also be slow.
        /// </remarks>
        public static FeatureSet GetCompleteFeaturesResultOfQuery(Task task, string queryName)
        {
            // Passes useConversion, ignoreAttributes and ignoreGeometry all false, so attributes
            // and geometry are both requested.
            return GetFeaturesContent(task, queryName, false, false, false);
        }

        /// <summary>
        /// Returns the list of feature IDs, encoded with major version id, and geometry type
        /// for the specified task/query
        /// This is the recommended method to use since it does not return attributes or geometry
        /// </summary>
        /// <remarks>
        /// Note that this call may take a while if this task has not produced the result already, 
        /// since the result is produced on-demand.
        /// </remarks>
        public static FeatureSet GetFeatureIdsResultOfQuery(Task task, string queryName)
        {
            List<KeyValuePair<string, List<int>>> result;

            var retVal = DCM_NDAPI.Instance.GetTaskResultFeatureIdsAndGeometryTypes(task.GUID, out result, queryName);

            // The KeyValuePair overload only decodes ids. No attributes, geometry or locational
            // attributes are set, and a null result gives an empty set.
            if (retVal == 0)
                return ConvertToFeatureSet(result);
            ErrorCode code;
            switch (retVal)
            {
                case -2:
                    code = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3:
                    code = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    code = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    code = ErrorCode.TaskNotFound;
                    break;
                // Here -6 means FeatureNotFound. In the two GetFeaturesContent wrappers, -6 maps
                // to QueryIsNotValid instead.
                case -6:
                    code = ErrorCode.FeatureNotFound;
                    break;
                case 101:
                    code = ErrorCode.NvdbError;
                    break;
                default:
                    code = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(code);
        }

        /// <summary>
        /// Returns the result of the given query execution for a specific task in the form of a FeatureSet.
        /// Only IDs and types are set per default.
        /// Attributes are not fetched by default unless ignoreAttributes is set to false.
        /// Geometry is not fetched by default unless ignoreGeometry is set to false.
        /// </summary>
        /// <remarks>
        /// Note that fetching geometry can be slow when large geometries are involved
        /// Also note that if the useConversion option is specified and the task is a point set task
        /// the task might generate a point cloud line string7 which can also take some time
        /// </remarks>
        /// <param name="task">The task who's results to fetch. This must be a task with a non-empty guid set which is the unique task identifier</param>
        /// <param name="queryName">The name of the query to fetch results from. It is assumed for a task to have a query name</param>
        /// <param name="useConversion">If the result is a point cloud shapefiles or LineString7 you can set this flag to true to
        /// generate temporary linestring 2000 (gml) file in target temp folder and fetch this result instead.
        /// This will lead to significantly less data needing to be returned over the wire, but since the generation of this
        /// line string file has to be done first, you may also see slow performance.</param>
        /// <param name="ignoreAttributes">Set to true to ignore attributes with the result(default)</param>
        /// <param name="ignoreGeometry">Set to true to ignore geometry with the result(default)</param>
        public static FeatureSet GetFeaturesContent(Task task, string queryName, bool useConversion, bool ignoreAttributes, bool ignoreGeometry)
        {
            // Initialised because it is passed by ref.
            List<GetFeatureCommandResult.FeatureInfo> result = new List<GetFeatureCommandResult.FeatureInfo>();

            var retVal = DCM_NDAPI.Instance.GetFeaturesContent(task.GUID, queryName, useConversion, ignoreAttributes,
                ignoreGeometry, ref result);
            // Success still triggers the locational-attribute lookup, which can throw using its
            // own code table, for example 101 becomes NvdbError.
            if (retVal == 0)
                return ConvertToFeatureSet(result);
            ErrorCode code;
            switch (retVal)
            {
                // Both -1 and -2 end as QuadriIsNotRunning. There is no case for 101, so it
                // becomes UnknownError here.
                case -1:
                    throw new Exception(ErrorCode.QuadriIsNotRunning);
                case -2:
                    code = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3:
                    code = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    code = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    code = ErrorCode.TaskNotFound;
                    break;
                case -6:
                    code = ErrorCode.QueryIsNotValid;
                    break;
                default:
                    code = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(code);
        }

        /// <summary>
        /// Returns the result of the given query execution for a specific task in the form of a FeatureSet.
        /// Like GetFeaturesContent, but all attributes casted to string, and always including geometry and attributes.
        /// </summary>
        /// <remarks>
        /// Note that fetching geometry can be slow when large geometries are involved
        /// Also note that if the useConversion option is specified and the task is a point set task
        /// the task might generate a point cloud line string7 which can also take some time
        /// </remarks>
        /// <param name="task">The task who's results to fetch. This must be a task with a non-empty guid set which is the unique task identifier</param>
        /// <param name="queryName">The name of the query to fetch results from. It is assumed for a task to have a query name</param>
        public static FeatureSet GetFeaturesWithAttributesAsStrings(Task task, string queryName)
        {
            List<GetFeatureCommandResult.FeatureInfo> result = new List<GetFeatureCommandResult.FeatureInfo>();

            // Calls a longer GetFeaturesContent overload than the method above, but maps return
            // codes the same way.
            var retVal = DCM_NDAPI.Instance.GetFeaturesContent(task.GUID, queryName, false, false, true, true, ref result);
            if (retVal == 0)
                return ConvertToFeatureSet(result);
            ErrorCode code;
            switch (retVal)
            {
                case -1:
                    throw new Exception(ErrorCode.QuadriIsNotRunning);
                case -2:
                    code = ErrorCode.QuadriIsNotRunning;
                    break;
                case -3:
                    code = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    code = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    code = ErrorCode.TaskNotFound;
                    break;
                case -6:
                    code = ErrorCode.QueryIsNotValid;
                    break;
                default:
                    code = ErrorCode.UnknownError;
                    break;
            }

            throw new Exception(code);
        }

        /// <summary>
        /// Output order follows selectedTasks, and every task gets an entry, even an empty set. A
        /// feature in several task results appears under each of them. A null selectedTasks throws.
        /// </summary>
        public static List<KeyValuePair<Task, FeatureSet>> GetFeaturesByTasks(List<Task> selectedTasks, FeatureSet queryResult)
        {
            var tasksWithFeatures = new List<KeyValuePair<Task, FeatureSet>>();

            if (selectedTasks.Count == 0)
                return tasksWithFeatures;

            FeatureComparer comparer = new FeatureComparer();

            foreach (var task in selectedTasks)
            {
                var filteredFeatures = GetFeaturesInQueryResultForTask(queryResult, task, comparer);
                tasksWithFeatures.Add(new KeyValuePair<Task, FeatureSet>(task, filteredFeatures));
            }

            return tasksWithFeatures;
        }
        /// <summary>
        /// Public entry with task first. It builds a fresh comparer per call, while
        /// GetFeaturesByTasks shares one.
        /// </summary>
        public static FeatureSet GetFeaturesInQueryResultForTask(Task task, FeatureSet queryResult)
        {
            FeatureComparer comparer = new FeatureComparer();
            return GetFeaturesInQueryResultForTask(queryResult, task, comparer);
        }

        private static FeatureSet GetFeaturesInQueryResultForTask(FeatureSet queryResult, Task task, FeatureComparer comparer)
        {
            var taskResult = task.GetResultFeatureIds();

            // Matching uses FeatureComparer on Id, TypeId and VersionId, not reference equality.
            // Output keeps the queryResult order.
            var result = queryResult.Where(f => taskResult.Contains(f, comparer));

            FeatureSet featureSet = new FeatureSet();
            featureSet.AddRange(result);

            return featureSet;
        }

        /// <summary>
        /// Equality is the full (Id, TypeId, VersionId) triple, and two nulls count as equal. The
        /// XOR hash collides often, for example Id 5, TypeId 3, Version 0 gives 6, as does Id 6,
        /// TypeId 0, Version 0. Equals decides between them.
        /// </summary>
        internal class FeatureComparer : EqualityComparer<Feature>
        {
            public override bool Equals(Feature f1, Feature f2)
            {
                if (f1 == null && f2 == null)
                    return true;

                if (f1 == null || f2 == null)
                    return false;

                return (f1.Id == f2.Id && f1.TypeId == f2.TypeId && f1.VersionId == f2.VersionId);
            }

            public override int GetHashCode(Feature f)
            {
                if (f == null)
                    return 0;

                return (f.Id ^ f.TypeId ^ f.VersionId).GetHashCode();
            }
        }

        internal static string GuidToString(Guid guid)
        {
            // Guid.ToString() uses the default hyphenated lowercase "D" format before NDAPI
            // encodes it.
            return DCM_NDAPI.EncodeBase64GUID(guid.ToString());
        }
    }
}
