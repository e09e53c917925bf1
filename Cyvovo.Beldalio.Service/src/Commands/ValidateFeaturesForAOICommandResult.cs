/*
 * Holds a list of int triples and an error code, with the triples written first and the error code
 * after them. Decode must follow the same order, so moving the code to the front on one side only
 * would misread every field. The constructor sets SUCCESS and an empty list.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using Cyvovo.Beldalio.Service.Streaming;
    
    using System;
    
    using System.Collections.Generic;

    public class ValidateFeaturesForAOICommandResult : IStreaming, ICommandResult
    {
        public ValidateFeaturesForAOICommandResult()
        {
            Features = new List<Tuple<int,int,int>>();
            ErrorCode = (int) ErrorCodes.SUCCESS;
        }

        public void Encode(BinaryStream stream)
        {
            stream.Write(Features.Count);
            foreach(var f in Features)
            {
                stream.Write(f.Item1);
                stream.Write(f.Item2);
                stream.Write(f.Item3);
            }
            
            stream.Write(ErrorCode);
        }

        public void Decode(BinaryStream stream)
        {
            // The list is cleared before reading, so decoding replaces its entries rather than
            // appending. A count of 0 leaves it empty and goes straight to the error code.
            Features.Clear();
            int count;
            stream.Read(out count);
            for (int i = 0; i < count; i++)
            {
                int a;
                stream.Read(out a);
                int b;
                stream.Read(out b);
                int c;
                stream.Read(out c);
                Features.Add(Tuple.Create(a,b,c));
            }
            int errorCode;
            stream.Read(out errorCode);
            ErrorCode = errorCode;
        }

        #region ICommandResult properties
        public List<Tuple<int,int,int>> Features { get; set; }
        public int ErrorCode { get; set; }
        #endregion
    }
}
