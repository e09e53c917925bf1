/*
 * Defines an auto-save request that carries one SaveAndBackup flag, plus a result holding only an
 * error code. Encode writes the base header, the flag, then the result, and Decode reads them back
 * in the same order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    #region AutoSaveCommand

    public class AutoSaveCommand : BeldalioCommandBase
    {
        public AutoSaveCommand()
        {
            SaveAndBackup = false;
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        public override ICommandResult Result => m_result;

        public override CommandIds CommandId => CommandIds.AUTO_SAVE;

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Written as a plain bool, unlike the Int16 flags used by the annotation command.
            stream.Write(SaveAndBackup);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            bool val;
            stream.Read(out val);
            SaveAndBackup = val;
            m_result.Decode(stream);
        }

        /// <summary>
        /// Created along with the command, so Result and the codec always have an instance.
        /// </summary>
        private AutoSaveCommandResult m_result = new AutoSaveCommandResult();

        public bool SaveAndBackup { get; set; }
    }
    #endregion

    #region AutoSaveCommandResult

    public class AutoSaveCommandResult : ICommandResult
    {
        public AutoSaveCommandResult()
        {
            // Starts at 0 until Decode or a handler sets it.
            ErrorCode = 0;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            int val;
            stream.Read(out val);
            ErrorCode = val;
        }

        public int ErrorCode { get; set; }
    }

    #endregion
}
