/*
 * Carries a request to close one temporary database, and its reply, through a single BinaryStream.
 * Encode writes the common header, the database GUID as text and then the result, and Decode reads
 * them back in that same order. Decode fills the one result object that Result returns.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Closes a temporary database and drops what it still holds. Wire order: header, database GUID
    /// string, then the result.
    /// </summary>
    public class CloseTempQuadriCommand : BeldalioCommandBase
    {
        private readonly CloseTempQuadriCommandResult m_result = new CloseTempQuadriCommandResult();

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
            get { return CommandIds.CLOSE_TEMP_QUADRI; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TempDbGuid.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // new Guid parses the text that ToString wrote; text that is not a GUID makes the
            // constructor throw before the result is read.
            stream.Read(out string tempDbGuidText);
            TempDbGuid = new Guid(tempDbGuidText);
            m_result.Decode(stream);
        }

        public Guid TempDbGuid { get; set; }
    }

    public class CloseTempQuadriCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Stays ERROR (-1) until a decode or the handler sets it.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
    }
}
