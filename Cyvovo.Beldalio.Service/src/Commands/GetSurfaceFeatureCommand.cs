/*
 * Requests a surface feature for a task given by GUID, with the result embedded in the same
 * stream. Encode writes the base fields, the GUID as text and the result, and Decode reads them in
 * that order.
 */
using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetSurfaceFeatureCommand : BeldalioCommandBase
    {
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(this.m_TaskGUID.ToString());
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string tmpGuidString;
            stream.Read(out tmpGuidString);
            // Throws FormatException on malformed text, and the result is then left undecoded.
            this.m_TaskGUID = new Guid(tmpGuidString);
            m_result.Decode(stream);
        }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            // Dispatches to the strategy with this command's concrete type.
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
            get { return CommandIds.GET_SURFACEFEATURE; }
        }

        #region Input

        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        #endregion

        #region Private Fields

        private Guid m_TaskGUID = Guid.Empty;
        /// <summary>
        /// The same instance is used throughout; Decode fills it in place.
        /// </summary>
        private GetSurfaceFeatureCommandResult m_result = new GetSurfaceFeatureCommandResult();

        #endregion

    }
}
