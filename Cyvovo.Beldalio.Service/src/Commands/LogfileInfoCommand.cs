/*
 * Carries a text message with an info type taken from ProcessInfoCommand.ProcessInfoType, to be
 * passed to a strategy and serialized. Encode writes the base part, the message, the type as a
 * uint and then the result's error code. Decode reads them back in that order into the same
 * objects. The result starts with error code -100 until it is decoded or set.
 */
#region Imports

using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

#endregion

namespace Cyvovo.Beldalio.Service.Commands
{
    public class LogfileInfoCommand : BeldalioCommandBase
    {
        #region Fields
        private LogfileInfoCommandResult m_result;
        #endregion

        #region API/SPI
        public LogfileInfoCommand()
        {
            // Message and InfoType start at an empty string and Inf, so a freshly built command
            // has a non-null message to write.
            Message = "";
            InfoType = ProcessInfoCommand.ProcessInfoType.Inf;
            m_result = new LogfileInfoCommandResult();
        }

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
            get
            {
                return CommandIds.LOGFILE_INFO;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Message);
            stream.Write((uint) InfoType);   
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string str;
            stream.Read(out str);
            Message = str;

            uint i = 0;
            stream.Read(out i);
            // The uint is cast back without a range check, so a number outside the enum's members
            // is kept as that raw value.
            InfoType = (ProcessInfoCommand.ProcessInfoType)i;

            m_result.Decode(stream);
        }

        public string Message { get; set; }

        public ProcessInfoCommand.ProcessInfoType InfoType { get; set; }

        #endregion
    }

    public class LogfileInfoCommandResult : ICommandResult
    {
        #region SPI

        public LogfileInfoCommandResult()
        {
            ErrorCode = -100;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int i;
            stream.Read(out i);
            ErrorCode = i;
        }

        /// <summary>
        /// The <see cref="ErrorCodes"/> result of the command execution.
        /// </summary>
        public int ErrorCode { get; set; }
        #endregion
    }
}
