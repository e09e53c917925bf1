using System;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Asks for the heights of a task's surfaces at a point; HeightMode is 0 for all levels, 3 for
    /// the terrain surfaces sorted, 4 for the composed surfaces sorted. Wire order: header, task
    /// GUID string, HeightMode, Point, then the result. Success is 1.
    /// </summary>
    public class GetHeightCommand : BeldalioCommandBase
    {
        private readonly GetHeightCommandResult m_result = new GetHeightCommandResult();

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
            get { return CommandIds.GET_HEIGHT; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write(TaskGUID.ToString());
            stream.Write(HeightMode);
            Point.Encode(stream);
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            stream.Read(out string taskGUIDText);
            TaskGUID = new Guid(taskGUIDText);
            stream.Read(out uint heightMode);
            HeightMode = heightMode;
            Point = new Point();
            Point.Decode(stream);
            m_result.Decode(stream);
        }

        public Guid TaskGUID { get; set; }
        public uint HeightMode { get; set; }
        public Point Point { get; set; } = new Point();
    }
}
