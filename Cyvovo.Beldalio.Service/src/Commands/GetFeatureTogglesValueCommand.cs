/*
 * Carries a feature toggle key to the server and the toggle's boolean value back. Encode writes
 * the header, the key and the result, and Decode reads them back in that order into the result
 * object that Result returns.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the value of a feature toggle, a setting published by the server application. Wire
    /// order: header, Key, then the result.
    /// </summary>
    public class GetFeatureTogglesValueCommand : BeldalioCommandBase
    {
        private readonly GetFeatureTogglesValueCommandResult m_result = new GetFeatureTogglesValueCommandResult();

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
            get { return CommandIds.GET_FEATURE_TOGGLES_VALUE; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(Key);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string key);
            Key = key;
            m_result.Decode(stream);
        }

        public string Key { get; set; }
    }

    /// <summary>
    /// The toggle's value, after the error code.
    /// </summary>
    public class GetFeatureTogglesValueCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            // The value is a bool written after the error code, and it is sent even when the code
            // reports a failure.
            stream.Write(Value);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            stream.Read(out bool value);
            Value = value;
        }

        /// <summary>
        /// ERROR (-1), and Value false, until a decode or the handler sets them. Value alone
        /// therefore cannot tell a false toggle from a result that was never filled, so check
        /// ErrorCode.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public bool Value { get; set; }
    }
}
