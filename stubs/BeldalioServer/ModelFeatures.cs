// Stand-in for the modelling server application: not the real server, just enough of one for the
// SDK to run from end to end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.LocationalAttributes;
using Cyvovo.Beldalio.Service.Streaming;

namespace BeldalioServer
{
    /// <summary>
    /// Temporary databases, result features, queries, quantities and locational attributes.
    /// </summary>
    public partial class Model
    {
        private readonly Dictionary<Guid, List<Feature>> m_tempDbs = new Dictionary<Guid, List<Feature>>();
        private int m_lastFeatureId;

        private class Feature
        {
            public int Id;
            public int TypeId;
            public short VersionId = 1;
            public string ExternalId;
            public List<KeyValuePair<string, string>> Attributes;
            public Geometry Geometry;
            public List<LocationalAttributeBase> Locational = new List<LocationalAttributeBase>();

            public string EncodedId
            {
                get { return string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}", TypeId, Id, VersionId); }
            }

            public GetFeatureCommandResult.FeatureInfo Info(bool withGeometry)
            {
                return Fill(new GetFeatureCommandResult.FeatureInfo(), withGeometry);
            }

            public T Fill<T>(T info, bool withGeometry) where T : GetFeatureCommandResult.FeatureInfo
            {
                info.ObjectId = Id;
                info.EncodedObjectId = EncodedId;
                info.Attributes = Attributes;
                info.Geom = withGeometry ? Geometry : null;
                return info;
            }
        }

        private IEnumerable<Feature> AllFeatures
        {
            get { return m_tasks.Where(t => !t.Deleted).SelectMany(t => t.Features); }
        }

        /// <summary>
        /// The features a task's query names: its own result for "" or "RESULT", else the objects of
        /// the named query; null for a query the task does not have.
        /// </summary>
        private List<Feature> QueryFeatures(TaskRecord task, string queryName)
        {
            if (string.IsNullOrEmpty(queryName) || queryName == "RESULT")
                return task.Features;
            Query query;
            if (!task.Queries.TryGetValue(queryName, out query))
                return null;
            return AllFeatures.Where(f => query.ObjectIds.Contains(f.Id.ToString(CultureInfo.InvariantCulture))).ToList();
        }

        private void Handle(OpenTempQuadriCommand command)
        {
            OpenTempQuadriCommandResult result = (OpenTempQuadriCommandResult)command.Result;
            result.TempDbGuid = Guid.NewGuid();
            m_tempDbs[result.TempDbGuid] = new List<Feature>();
            result.ErrorCode = 0;
        }

        private void Handle(CloseTempQuadriCommand command)
        {
            command.Result.ErrorCode = m_tempDbs.Remove(command.TempDbGuid) ? 0 : -1;
        }

        /// <summary>
        /// Create writes a feature to a temporary database; convert moves them into the task's
        /// result under new ids, replacing features of the same external id; delete-all clears the
        /// task's result. Success is -100.
        /// </summary>
        private void Handle(FeatureCommand command)
        {
            FeatureCommandResult result = (FeatureCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGuid);
            List<Feature> tempDb;
            m_tempDbs.TryGetValue(command.TempDbGuid, out tempDb);
            uint mode = command.Mode & FeatureCommand.MODE_MASK;
            result.ErrorCode = (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE;
            if (task == null)
                result.ErrorCode = -10;
            else if (mode == FeatureCommand.MODE_CREATE)
            {
                bool empty = command.SpatialAttribute == null && (command.Attributes == null || command.Attributes.Count == 0);
                if (tempDb == null || empty)
                    result.ErrorCode = -5;
                else
                {
                    string externalId = string.IsNullOrEmpty(command.RealWorlObjId) ? Guid.NewGuid().ToString() : command.RealWorlObjId;
                    tempDb.RemoveAll(f => f.ExternalId == externalId);
                    tempDb.Add(new Feature { ExternalId = externalId, Attributes = command.Attributes, Geometry = command.SpatialAttribute, TypeId = command.SpatialAttribute == null ? 0 : (int)command.SpatialAttribute.Type });
                }
            }
            else if (mode == FeatureCommand.MODE_CONVERT || mode == FeatureCommand.MODE_EDIT_CONVERSION_FILE_AND_CONVERT)
            {
                if (tempDb == null)
                    result.ErrorCode = -5;
                else
                {
                    result.FeatureIDRealWorldObjectIdPairList = tempDb.Select(f => MoveToResult(task, f)).ToList();
                    tempDb.Clear();
                }
            }
            else if (mode == FeatureCommand.MODE_DELETE_ALL_TASK_RESULT_FEATURES)
                task.Features.Clear();
            else if (mode == FeatureCommand.MODEL_DELETE_FEATURE_BY_EXTERNALIDS)
                task.Features.RemoveAll(f => command.RealWorldObjIds2Del?.Contains(f.ExternalId) == true);
        }

        private KeyValuePair<string, string> MoveToResult(TaskRecord task, Feature feature)
        {
            task.Features.RemoveAll(f => f.ExternalId == feature.ExternalId);
            feature.Id = ++m_lastFeatureId;
            task.Features.Add(feature);
            return new KeyValuePair<string, string>(feature.Id.ToString(CultureInfo.InvariantCulture), feature.ExternalId);
        }

        private void Handle(GetFeatureCommand command)
        {
            GetFeatureCommandResult result = (GetFeatureCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            IEnumerable<Feature> features;
            if (command.Mode == GetFeatureCommand.MODE_GET_FEATURE_WITH_RENDERING_INFO || command.Mode == GetFeatureCommand.MODE_GET_ALL_FEATURE_WITH_RENDERING_INFO)
                features = AllFeatures.Where(f => command.ObjectIds.Contains(f.Id) || command.EncodedObjectIds.Contains(f.EncodedId));
            else if (task == null)
            {
                result.ErrorCode = -5;
                return;
            }
            else
                features = task.Features;
            result.FeatureInfoList.AddRange(features.Select(f => f.Info(command.ExtractGeometry)));
            result.ErrorCode = 0;
        }

        private void Handle(GetClippedFeaturesFromTaskQueryCommand command)
        {
            GetClippedFeaturesFromTaskQueryCommandResult result = (GetClippedFeaturesFromTaskQueryCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGuid);
            List<Feature> features = task == null ? null : QueryFeatures(task, command.QueryName);
            result.ErrorCode = task == null ? -5 : features == null ? -6 : 0;
            if (features != null)
                result.FeatureInfoList.AddRange(features.Where(f => Shapes.Meets(f.Geometry, command.ClippingRegions)).Select(f => f.Info(true)));
        }

        /// <summary>
        /// The objects of a task's query, clipped by the query's location box unless the mode is 0.
        /// Success is 1.
        /// </summary>
        private void Handle(GetTaskSurfacesCommand command)
        {
            GetTaskSurfacesCommandResult result = (GetTaskSurfacesCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            List<Feature> features = task == null ? null : QueryFeatures(task, command.QueryName);
            result.ErrorCode = task == null ? -3 : features == null ? -2 : 1;
            if (features == null)
                return;
            Query query;
            task.Queries.TryGetValue(command.QueryName, out query);
            result.FeatureInfoList = features
                .Where(f => command.ClippingMode == 0 || query == null || Shapes.Meets(f.Geometry, query.Location))
                .Select(f => f.Fill(new GetTaskSurfacesCommandResult.FeatureInfo(), true)).ToList();
        }

        /// <summary>
        /// A query's task ids are the ones written with it, else the tasks whose result holds its
        /// objects.
        /// </summary>
        private void Handle(GetQueryObjectIdsCommand command)
        {
            GetQueryObjectIdsCommandResult result = (GetQueryObjectIdsCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            Query query = null;
            result.ErrorCode = task == null ? -2 : !task.Queries.TryGetValue(command.QueryName, out query) ? -3 : 0;
            if (query == null)
                return;
            result.ObjectIdList = query.ObjectIds.ToList();
            result.TaskIdList = query.TaskIds.Count > 0 ? query.TaskIds.ToList() : m_tasks
                .Where(t => !t.Deleted && t.Features.Any(f => query.ObjectIds.Contains(f.Id.ToString(CultureInfo.InvariantCulture))))
                .Select(t => t.Info.GUID.ToString()).ToList();
        }

        private void Handle(SetQueryObjectIdsCommand command)
        {
            TaskRecord task = FindLive(command.TaskGUID);
            command.Result.ErrorCode = task == null ? -2 : 0;
            if (task == null)
                return;
            Query query = QueryOf(task, command.QueryName);
            query.ObjectIds = command.ObjectIdList ?? new List<string>();
            query.TaskIds = command.TaskIdList ?? new List<string>();
        }

        private static Query QueryOf(TaskRecord task, string queryName)
        {
            Query query;
            if (!task.Queries.TryGetValue(queryName, out query))
                task.Queries[queryName] = query = new Query();
            return query;
        }

        private void Handle(LocationQueryCommand command)
        {
            LocationQueryCommandResult result = (LocationQueryCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGuid);
            result.ErrorCode = task == null ? -2 : 0;
            if (task == null)
                return;
            Query query = QueryOf(task, command.QueryName);
            if (command.CommandMode == LocationQueryCommand.Mode.MODE_UPDATE)
                query.Location = command.LocationQuery;
            else if (command.CommandMode == LocationQueryCommand.Mode.MODE_DELETE)
                query.Location = new LocationQuery();
            result.LocationQuery = query.Location;
        }

        private void Handle(GetQuantitiesCommand command)
        {
            GetQuantitiesCommandResult result = (GetQuantitiesCommandResult)command.Result;
            LocationQuery box = command.Mode == GetQuantitiesCommand.MODE_LOCATION ? command.Location : null;
            // Features are named by the id part of the encoded ids, which the client may hold
            // without its type and version.
            result.Quantities = command.FeatureIds
                .Select(id => new { id, feature = AllFeatures.FirstOrDefault(f => f.Id == int.Parse(id.Split(':')[1], CultureInfo.InvariantCulture)) })
                .Where(x => x.feature != null)
                .Select(x => Shapes.Quantities(x.id, x.feature.Geometry, box)).ToList();
            result.ErrorCode = 0;
        }

        private void Handle(TaskQuantitiesCommand command)
        {
            TaskQuantitiesCommandResult result = (TaskQuantitiesCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            List<Feature> features = task == null ? null : QueryFeatures(task, command.QueryName);
            result.ErrorCode = task == null ? -5 : features == null ? -6 : 0;
            LocationQuery box = command.Mode == TaskQuantitiesCommand.MODE_CLIPPED ? command.Location : null;
            if (features != null)
                result.Quantities = features.Select(f => Shapes.Quantities(f.EncodedId, f.Geometry, box)).ToList();
        }

        private void Handle(GetLocationalAttributesCommand command)
        {
            GetLocationalAttributesCommandResult result = (GetLocationalAttributesCommandResult)command.Result;
            List<Feature> features = command.FeatureIds.Select(id => AllFeatures.FirstOrDefault(f => f.Id == id.Id)).ToList();
            result.ErrorCode = features.Contains(null) ? -6 : 0;
            if (result.ErrorCode == 0)
                result.LocationalAttributes = features.Select(f => Tuple.Create(new FeatureId { Id = f.Id, TypeId = f.TypeId, VersionId = f.VersionId }, f.Locational)).ToList();
        }

        private void Handle(SetLocationalAttributesCommand command)
        {
            command.Result.ErrorCode = 0;
            foreach (Tuple<FeatureId, List<LocationalAttributeBase>> item in command.LocationalAttributes)
            {
                Feature feature = AllFeatures.FirstOrDefault(f => f.Id == item.Item1.Id);
                if (feature == null)
                    command.Result.ErrorCode = -6;
                else
                    feature.Locational = item.Item2;
            }
        }

        private void Handle(BatchUpdateCommand command)
        {
            BatchUpdateCommandResult result = (BatchUpdateCommandResult)command.Result;
            result.IsBegin = command.IsBegin;
            result.ErrorCode = 0;
        }

        private void Handle(TaskExecutionTimeStampCommand command)
        {
            TaskExecutionTimeStampCommandResult result = (TaskExecutionTimeStampCommandResult)command.Result;
            TaskRecord task = FindLive(command.TaskGUID);
            result.ErrorCode = task == null ? -5 : 0;
            if (task == null)
                return;
            if (command.SetTimeStamp)
                task.Executed = command.TimeStamp;
            result.TimeStamp = task.Executed;
        }

        private static bool HasTag(TaskRecord task, string tag)
        {
            return string.IsNullOrEmpty(tag) || task.Info.ToolType == tag;
        }

        private void Handle(GetTaskWithObjectIdAsResultCommand command)
        {
            GetTaskWithObjectIdAsResultCommandResult result = (GetTaskWithObjectIdAsResultCommandResult)command.Result;
            TaskRecord task = m_tasks.FirstOrDefault(t => !t.Deleted && HasTag(t, command.TAG) && t.Features.Any(f => f.Id == command.ObjectId));
            result.ErrorCode = 0;
            if (task == null)
                return;
            BinaryStream stream = new BinaryStream();
            Describe(task, false).Encode(stream);
            stream.Seek(0, SeekOrigin.Begin);
            result.TaskTypeFound.Decode(stream);
        }

        private void Handle(GetTasksByNetElementIdCommand command)
        {
            GetTasksByNetElementIdCommandResult result = (GetTasksByNetElementIdCommandResult)command.Result;
            result.TaskTypes = m_tasks.Where(t => !t.Deleted && HasTag(t, command.TAG) && t.Alignment != null && t.Alignment.RefLinkId == command.RefLinkId)
                .Select(t => Describe(t, false)).ToList();
            result.ErrorCode = 0;
        }
    }
}
