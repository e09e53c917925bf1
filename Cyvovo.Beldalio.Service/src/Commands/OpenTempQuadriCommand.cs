using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Opens a temporary database that features are written to before they are converted into a
    /// task. Only the header goes before the result.
    /// </summary>
    public class OpenTempQuadriCommand : BeldalioCommandBase
    {
        private readonly OpenTempQuadriCommandResult m_result = new OpenTempQuadriCommandResult();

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
            get { return CommandIds.OPEN_TEMP_QUADRI; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            m_result.Decode(stream);
        }
    }

    /// <summary>
    /// The GUID of the opened database, after the error code.
    /// </summary>
    public class OpenTempQuadriCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(TempDbGuid.ToString());
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            stream.Read(out string tempDbGuidText);
            TempDbGuid = new Guid(tempDbGuidText);
        }

        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public Guid TempDbGuid { get; set; }
    }
}
