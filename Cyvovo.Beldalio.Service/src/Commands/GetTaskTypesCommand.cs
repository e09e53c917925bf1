/*
 * Requests task types using a tool type string and a flag. Encode writes the base fields, the
 * string, the flag and then the embedded result. Decode reads them in the same order into the
 * existing fields and the readonly result.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetTaskTypesCommand : BeldalioCommandBase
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
            get { return CommandIds.GET_TASKTYPES; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            stream.Write(m_toolType);
            // The flag follows the string, and Decode must read them in this order.
            stream.Write(m_onlyReserved);

            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            stream.Read(out m_toolType);
            stream.Read(out m_onlyReserved);

            m_result.Decode(stream);
        }

        #region Input

        public string ToolType
        {
            get { return m_toolType; }
            set { m_toolType = value; }
        }

        public bool OnlyReserved
        {
            get { return m_onlyReserved; }
            set { m_onlyReserved = value; }
        }

        #endregion

        #region Private Fields

        private string m_toolType = "";
        /// <summary>
        /// False unless set or decoded.
        /// </summary>
        private bool m_onlyReserved;
        /// <summary>
        /// Readonly, so Decode fills this instance in place.
        /// </summary>
        private readonly GetTaskTypesCommandResult m_result = new GetTaskTypesCommandResult();

        #endregion
    }
}
