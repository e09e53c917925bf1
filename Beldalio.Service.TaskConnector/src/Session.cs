/*
 * Collects feature edits for one Task in a temporary Quadri store and then commits them.
 * StartSession opens the store and records its GUID, which IsValidSession checks. Features are
 * gathered in FeatureList. EndSession runs a feature command on the task and the store, closes the
 * store, gives the gathered features the ids returned by the command, and writes their locational
 * attributes inside a transaction. Abort closes the store without running the command. EndSession
 * always clears TempDbGuid, while Abort clears it only when closing succeeds.
 */
using Cyvovo.Beldalio.NDAPI;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Commands;
using System;
using System.Diagnostics;
using Cyvovo.Beldalio.Service.LocationalAttributes;

namespace Beldalio.Service.TaskConnector
{
    public class Session
    {
        /// <summary>
        /// Set by StartSession even when opening the store fails; EndSession and
        /// ShowConversionRuleEditor read it.
        /// </summary>
        private Task m_Task = null;
        public Session()
        {
        }
        internal string TempDbGuid { get; private set; } = "";
        /// <summary>
        /// PostProcessConversionResult looks entries up by the Value of each id pair in the command
        /// result; the list is cleared on a successful start and after a successful commit.
        /// </summary>
        internal Dictionary<string, Feature> FeatureList { get; } = new Dictionary<string, Feature>();
        public bool IsValidSession()
        {
            return !string.IsNullOrEmpty(TempDbGuid);
        }

        public bool StartSession(Task task)
        {
            m_Task = task;
            string guidTempDb;
            int errorCode = DCM_NDAPI.Instance.OpenTempQuadri(out guidTempDb);
            if (errorCode != 0)
            {
                TempDbGuid = string.Empty;
                return false;
            }
            TempDbGuid = guidTempDb;
            FeatureList.Clear();
            return true;
        }

        public bool Abort()
        {
            // When closing fails, TempDbGuid is kept, so the session still counts as valid and
            // Abort can be called again.
            int errorCode = DCM_NDAPI.Instance.CloseTempQuadri(TempDbGuid);
            if (errorCode == 0)
                TempDbGuid = "";
            return errorCode == 0;
        }

        public bool EndSession()
        {
            try
            {
                FeatureCommand command = new Cyvovo.Beldalio.Service.Commands.FeatureCommand();
                command.Mode = 4;
                command.TaskGuid = m_Task.GUID;
                // new Guid throws a FormatException when TempDbGuid is empty, so StartSession must
                // have succeeded first; the finally block clears the GUID either way.
                command.TempDbGuid = new Guid(TempDbGuid);
                ICommandResult commandResult = DCM_NDAPI.Instance.ExecuteCommand(command);
                FeatureCommandResult featureCommandResult = (FeatureCommandResult)commandResult;

                // The store is closed before the command's error code is checked, so both the
                // error branch and the success branch close it.
                int closeResult = DCM_NDAPI.Instance.CloseTempQuadri(TempDbGuid);
                // On a command error the task is still marked as updated before the method returns
                // false.
                if (featureCommandResult.ErrorCode != (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE)
                {
                    DCM_NDAPI.Instance.MarkTaskAsUpdated(DCM_NDAPI.EncodeBase64GUID(m_Task.GUID.ToString()));
                    return false;
                }

                var locationalAttributesList = PostProcessConversionResult(featureCommandResult);
                SetLocationalAttributes(locationalAttributesList);

                FeatureList.Clear();
                DCM_NDAPI.Instance.MarkTaskAsUpdated(DCM_NDAPI.EncodeBase64GUID(m_Task.GUID.ToString()));
                return closeResult == 0;
            }
            finally
            {
                TempDbGuid = "";
            }
        }

        private List<Tuple<FeatureId, List<LocationalAttributeBase>>> PostProcessConversionResult(FeatureCommandResult resultCmd)
        {
            var locationalAttributesList = new List<Tuple<FeatureId, List<LocationalAttributeBase>>>();
            var idList = resultCmd.FeatureIDRealWorldObjectIdPairList;

            foreach (var idPair in idList)
            {
                Feature feature;
                if (!FeatureList.TryGetValue(idPair.Value, out feature))
                {
                    Debug.Assert(false, "could not find worldobjectid in feature list from command result");
                    continue;
                }
                // int.Parse throws on a non-numeric key. Features without locational attributes
                // still get their id but are not added to the list.
                feature.Id = int.Parse(idPair.Key);
                if (feature.LocationalAttributes == null || feature.LocationalAttributes.Count == 0)
                    continue;
                locationalAttributesList.Add(new Tuple<FeatureId, List<LocationalAttributeBase>>(feature.FeatureId, feature.LocationalAttributes));
            }
            return locationalAttributesList;
        }

        private static void SetLocationalAttributes(List<Tuple<FeatureId, List<LocationalAttributeBase>>> locationalAttributesList)
        {
            // An empty list skips the transaction entirely.
            if (locationalAttributesList.Count <= 0)
                return;

            // EndTransaction runs in the finally block, so the transaction is ended even if the
            // native write throws.
            TaskConnectionManager.StartTransaction();
            try
            {
                DCM_NDAPI.Instance.SetLocationalAttributes(locationalAttributesList);
            }
            finally
            {
                TaskConnectionManager.EndTransaction();
            }
        }

        public void ShowConversionRuleEditor()
        {
            // Does nothing unless a task is set and a temporary store is open.
            if (m_Task == null || string.IsNullOrEmpty(TempDbGuid))
                return;
            DCM_NDAPI.Instance.ShowConversionRuleEditor(m_Task.GUID, TempDbGuid, false, false);
        }
    }
}
