namespace Cyvovo.Beldalio.Service.Commands
{
    using System;

    using Cyvovo.Beldalio.Service.Streaming;

    /// <summary>
    /// Base of every command. The header is the command id, then the major and minor version, as
    /// three ints; the command's own fields follow it.
    /// </summary>
    public abstract class BeldalioCommandBase : ICommand
    {
        public abstract void Invoke(ICommandInvokerStrategy invokerStrategy);

        public abstract ICommandResult Result { get; }

        public abstract CommandIds CommandId { get; }

        public virtual Version Version
        {
            get { return new Version(1, 0); }
        }

        public virtual void Encode(BinaryStream stream)
        {
            stream.Write((int)CommandId);
            stream.Write(Version.Major);
            stream.Write(Version.Minor);
        }

        public virtual void Decode(BinaryStream stream)
        {
            int commandId, major, minor;
            stream.Read(out commandId);
            stream.Read(out major);
            stream.Read(out minor);
        }
    }
}
