/*
 * Serializes a GET_TMGREG3 request for a task identified by an int type and a Guid. Encode writes
 * the base header, the task type, the Guid in string form and then the embedded result. Decode
 * reads the same fields in the same order and parses the Guid text back.
 */
using System;
using System.Runtime.InteropServices;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTMGReg3Command : BeldalioCommandBase
    {
        private int m_taskType;
        private Guid m_taskGuid = Guid.Empty;

        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private GetTMGReg3CommandResult m_result = new GetTMGReg3CommandResult();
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
                return CommandIds.GET_TMGREG3;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(m_taskType);
            // The Guid travels as text. Decode rebuilds it with new Guid(string), which throws
            // FormatException when the text is not a Guid form, and that stops the rest of the
            // decode.
            stream.Write(m_taskGuid.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out m_taskType);
            string tempTaskGuid;
            stream.Read(out tempTaskGuid);
            m_taskGuid = new Guid(tempTaskGuid);
            m_result.Decode(stream);
        }

        public int TaskType
        {
            get
            {
                return m_taskType;
            }
            set
            {
                m_taskType = value;
            }
        }

        public Guid TaskGuid
        {
            get
            {
                return m_taskGuid;
            }
            set
            {
                m_taskGuid = value;
            }
        }

    }
}
