/*
 * Looks up a task definition by name and tag. Encode writes the base fields, the name, the tag and
 * then the result. Decode reads the same order into the existing fields and the readonly result.
 * Invoke hands the command to the strategy.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskDefinitionIDbyNameCommand : BeldalioCommandBase
    {
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.m_taskDefinitionName);
            // The tag follows the name; swapping them here or in Decode misaligns every later
            // value.
            stream.Write(this.m_taskTag);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out m_taskDefinitionName);
            stream.Read(out m_taskTag);
            m_result.Decode(stream);
        }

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
            get { return CommandIds.GET_TASKDEFINITION_BY_NAME; }
        }

        #region input

        public string TaskDefinitionName
        {
            get { return m_taskDefinitionName; }
            set { m_taskDefinitionName = value; }
        }

        public string TaskTag
        {
            get { return m_taskTag; }
            set { m_taskTag = value; }
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        private string m_taskDefinitionName = "";
        private string m_taskTag = "";
        /// <summary>
        /// Readonly, so Decode fills this result in place.
        /// </summary>
        private readonly GetTaskDefinitionIDbyNameCommandResult m_result = new GetTaskDefinitionIDbyNameCommandResult();
        #endregion

    }
}
