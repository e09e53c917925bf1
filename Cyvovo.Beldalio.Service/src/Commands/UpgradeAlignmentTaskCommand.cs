/*
 * Serializes a request that holds only a task GUID, written as text after the base fields and
 * followed by its result, and hands itself to an invoker strategy. Decode reads the GUID text and
 * then the result, in the same order.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;

    public class UpgradeAlignmentTaskCommand : BeldalioCommandBase
    {    
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            stream.Write(m_taskGUID.ToString());
            
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            string strGUID;
            stream.Read(out strGUID);
            // If the text is not a valid GUID, the Guid constructor throws before the result is
            // decoded.
            m_taskGUID = new System.Guid(strGUID);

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
            get
            {
                return CommandIds.UPGRADE_ALIGNMENT_TASK;
            }
        }

        public System.Guid TaskGUID
        {
            get
            {
                return m_taskGUID;
            }
            set
            {
                m_taskGUID = value;
            }
        }

        private System.Guid m_taskGUID = System.Guid.Empty;
        /// <summary>
        /// Created once with the command, and Result returns this instance, which Decode fills in
        /// place.
        /// </summary>
        private UpgradeAlignmentTaskCommandResult m_result = new UpgradeAlignmentTaskCommandResult();
    }
}
