/*
 * Serializes a request to run a task definition identified by a Guid together with an int verb.
 * Encode writes the header, the Guid as a string, the verb and then the embedded result. Decode
 * reads them back in the same order.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class RunTaskDefinitionCommand : BeldalioCommandBase
    {
        private Guid m_TaskGUID = Guid.Empty;
        public RunTaskDefinitionCommand()
        {
            this.TaskPerformerVerb = 0;
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_TaskGUID.ToString());     
            stream.Write(this.TaskPerformerVerb);

            m_result.Encode(stream);
        }
        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string tempTaskGuid;
            stream.Read(out tempTaskGuid);
            // new Guid(string) throws if the received text is not a Guid, so Decode stops before
            // reading the verb or the result.
            m_TaskGUID = new Guid(tempTaskGuid);      
            int tempTaskType;
            // Reads into a local first because a property cannot be passed as an out argument.
            stream.Read(out tempTaskType);
            TaskPerformerVerb = tempTaskType;

            m_result.Decode(stream);
        }

        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        RunTaskDefinitionCommandResult m_result = new RunTaskDefinitionCommandResult();
        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.RUN_TASKDEFINITION;
            }
        }

        #region Properties

        public Guid TaskGUID
        { 
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        /// <summary>
        /// An auto-property set to 0 by the constructor; its value is written as an int right after
        /// the Guid.
        /// </summary>
        public int TaskPerformerVerb
        {
            get;
            set;
        }
        #endregion

    }
}
