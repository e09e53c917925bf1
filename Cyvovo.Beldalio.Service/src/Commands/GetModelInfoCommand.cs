/*
 * Carries a request for the active model's information and its reply in one object. Encode and
 * Decode handle the base header and then the result, so a single stream holds both directions.
 * Invoke hands the command to the invoker strategy, which fills the result instance.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Reads the information of the active model. Only the header goes before the result.
    /// </summary>
    public class GetModelInfoCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Created once and never replaced. Result returns this same instance, and Decode fills it
        /// in place.
        /// </summary>
        private readonly GetModelInfoCommandResult m_result = new GetModelInfoCommandResult();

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
            get { return CommandIds.GET_MODEL_INFO; }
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
    /// The model information, after the error code.
    /// </summary>
    public class GetModelInfoCommandResult : ICommandResult
    {
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            ModelInfo.Encode(stream);
        }

        public void Decode(BinaryStream stream)
        {
            stream.Read(out int errorCode);
            ErrorCode = errorCode;
            // A fresh ModelInfo is decoded on each call, so no field of an earlier reply carries
            // over into this one.
            ModelInfo = new ModelInfo();
            ModelInfo.Decode(stream);
        }

        /// <summary>
        /// Starts as ERROR so that a result nobody has filled reads as a failure.
        /// </summary>
        public int ErrorCode { get; set; } = (int)ErrorCodes.ERROR;
        public ModelInfo ModelInfo { get; set; } = new ModelInfo();
    }
}
