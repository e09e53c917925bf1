using System;
using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Command that asks for the terrain model. The result carries the path; the command itself
    /// adds only a reserved uint 0 after the header.
    /// </summary>
    public class GetTerrainModelCommand : BeldalioCommandBase
    {
        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private GetTerrainModelCommandResult m_result = new GetTerrainModelCommandResult();
        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.GET_TERRAINMODEL;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            stream.Write((uint)0);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            UInt32 reserved;
            // The value is read only to move past it and is then discarded.
            stream.Read(out reserved);

        }
    }

}
