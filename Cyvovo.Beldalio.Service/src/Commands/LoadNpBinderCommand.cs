/*
 * Describes a request that names one binder file, plus a result type that holds only an error
 * code. The command's Encode and Decode carry the base part and then BinaryFile, and leave the
 * result out of the stream; the result has its own Encode and Decode for a single int.
 */
#region Imports

using Cyvovo.Beldalio.Service.Streaming;

#endregion

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Loading/Unloading a binder.
    /// </summary>
    public class LoadNpBinderCommand : BeldalioCommandBase
    {
        #region Fields

        private LoadNpBinderCommandResult m_result = new LoadNpBinderCommandResult();

        #endregion

        #region API

        public string BinderFile { get; set; }

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            // A null strategy is not checked here and surfaces as a NullReferenceException from
            // this call.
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
                return CommandIds.LOAD_NPBINDER;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(BinderFile);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            string str;
            stream.Read(out str);
            BinderFile = str;
        }

        #endregion
    }

    /// <summary>
    /// LoadNpBinderCommandResult
    /// </summary>
    public class LoadNpBinderCommandResult : ICommandResult
    {
        public LoadNpBinderCommandResult()
        {

        }

        /// <summary>
        /// Starts at 0, the int default, since the constructor sets nothing; several other result
        /// types here start at -100 instead.
        /// </summary>
        public int ErrorCode
        {
            get; set;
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
    }
}
