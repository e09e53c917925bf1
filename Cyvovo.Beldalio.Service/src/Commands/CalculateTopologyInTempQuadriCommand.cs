/*
 * Defines a command whose only own field is a GUID held as a string; the stream carries the base
 * fields, that string and then the result, and Decode reads them in the same order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class CalculateTopologyInTempQuadriCommand : BeldalioCommandBase
    {
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result
        {
            get { return m_result; }
        }

        public override CommandIds CommandId
        {
            get { return CommandIds.CALCULATE_TOPOLOGY_TEMP_QUADRI; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_GUID);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string str;
            stream.Read(out str);
            // The string is stored as read; it is not parsed as a Guid here.
            m_GUID = str;
            m_result.Decode(stream);
        }

        public string GUID
        {
            get { return m_GUID; }
            set { m_GUID = value; }
        }

        /// <summary>
        /// Starts as an empty string, so Encode always has a non-null value unless the setter is
        /// given null.
        /// </summary>
        private string m_GUID = string.Empty;
        private CalculateTopologyInTempQuadriCommandResult m_result = new CalculateTopologyInTempQuadriCommandResult();
    }
}
