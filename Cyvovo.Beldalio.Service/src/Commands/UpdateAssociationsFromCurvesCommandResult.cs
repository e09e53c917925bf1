/*
 * Holds an error code and a list of int surface values, written as the code, the count and then
 * each value, and read back in that order. The constructor sets COMMAND_RESULT_DEFAULT_VALUE and
 * an empty list, so an unfilled result encodes as that code followed by a zero count.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
	using System.Collections.Generic;
	
	using Cyvovo.Beldalio.Service.Streaming;

	public class UpdateAssociationsFromCurvesCommandResult : Cyvovo.Beldalio.Service.Streaming.IStreaming, ICommandResult
	{
		public UpdateAssociationsFromCurvesCommandResult()
		{
			ErrorCode = (int)ErrorCodes.COMMAND_RESULT_DEFAULT_VALUE;
            Surfaces = new List<int>();
		}

		public void Encode(BinaryStream stream)
		{
            stream.Write(ErrorCode);
            stream.Write(Surfaces.Count);
            foreach (int surface in Surfaces)
            {
                stream.Write(surface);
            }
		}
		
		public void Decode(BinaryStream stream)
		{
            int tmp; 
            stream.Read(out tmp);
            ErrorCode = tmp;

            Surfaces.Clear();
            // tmp is reused to hold the surface count after the error code has been stored.
            stream.Read(out tmp);
            int surface;
            for (int i = 0; i < tmp; i++)
            {
                stream.Read(out surface);
                Surfaces.Add(surface);
            }
		}

		public int ErrorCode { get; set; }
        public List<int> Surfaces { get; set; }
    }
}
