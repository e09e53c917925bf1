/*
 * Serializes a request carrying a list of int triples, followed by its result, through one
 * BinaryStream. Encode writes the triple count, then the three items of each triple in order.
 * Decode clears the list, rebuilds it from the same layout and then decodes the result in place.
 * Invoke passes the command to the invoker strategy.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
    using System;
    
    using System.Collections.Generic;
    
    using Cyvovo.Beldalio.Service.Streaming;

    public class ValidateFeaturesForAOICommand : BeldalioCommandBase
    {
        private ValidateFeaturesForAOICommandResult m_result = new ValidateFeaturesForAOICommandResult();
        
        public ValidateFeaturesForAOICommand()
        {
            Features = new List<Tuple<int,int,int>>();
        }
        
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
            get { return CommandIds.VALIDATE_FEATURES_FOR_AOI; }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            
            stream.Write(Features.Count);
            // Each triple takes three consecutive ints, so the triples (1,2,3) and (4,5,6) are
            // written as 2, 1, 2, 3, 4, 5, 6.
            foreach(var f in Features)
            {
                stream.Write(f.Item1);
                stream.Write(f.Item2);
                stream.Write(f.Item3);
            }
            
            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            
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
                // Tuple.Create keeps the read order, so Item1, Item2 and Item3 match what Encode
                // wrote.
                Features.Add(Tuple.Create(a,b,c));
            }
            m_result.Decode(stream);
        }

        #region ValidateFeaturesForAOICommand Command properties
        public List<Tuple<int,int,int>> Features { get; set; }

        #endregion
    }
}
