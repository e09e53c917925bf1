/*
 * Sends a task GUID as text after the base fields, followed by the embedded result. Decode reads
 * both back in that order into the existing fields. Invoke hands the command to the strategy with
 * its concrete type.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Get the feature type id defined in the task definition
    /// </summary>
    public class GetTaskDefinitionFeatureTypeIdCommand : BeldalioCommandBase
    {
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.GET_TASKDEFINITION_FEATURTYPE_ID; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.m_TaskGUID.ToString());
            // The result travels with the command, so the returning stream fills m_result in
            // place.
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpGuidString;
            stream.Read(out tmpGuidString);
            // Throws FormatException on text that is not in GUID format, leaving the result
            // undecoded.
            this.m_TaskGUID = new Guid(tmpGuidString);
            m_result.Decode(stream);
        }

        #region Input

        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        #endregion

        #region Private Fields

        private Guid m_TaskGUID = Guid.Empty;
        private GetTaskDefinitionFeatureTypeIdCommandResult m_result = new GetTaskDefinitionFeatureTypeIdCommandResult();

        #endregion

    }
}
