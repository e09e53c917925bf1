/*
 * Serializes a request holding a task GUID and a list of int curve values, followed by its result,
 * through one BinaryStream. Encode writes the GUID as text, then the curve count and each value.
 * Decode reads them back in the same order, then decodes the result in place. Invoke passes the
 * command to the invoker strategy.
 */
namespace Cyvovo.Beldalio.Service.Commands
{
	using System.Collections.Generic;
	
	using Cyvovo.Beldalio.Service.Streaming;

	public class UpdateAssociationsFromCurvesCommand : BeldalioCommandBase
	{
		public UpdateAssociationsFromCurvesCommand()
		{
			Curves = new List<int>();
			m_result = new UpdateAssociationsFromCurvesCommandResult();
		}

		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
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
			get
			{
				return CommandIds.UPDATE_ASSOCIATIONS_FROM_CURVES;
			}
		}
		
		public override void Encode(BinaryStream stream)
		{
            base.Encode(stream);    

            stream.Write(TaskGUID.ToString());
            stream.Write(Curves.Count);
            
            foreach (int curve in Curves)
            {
                stream.Write(curve);
            }

            m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

            string strGUID;
            stream.Read(out strGUID);
            // The GUID text is parsed without a blank check, so text that is not a valid GUID
            // throws before Curves is touched.
            TaskGUID = new System.Guid(strGUID);

            // Curves is cleared first, so a reused command holds only the decoded values. For
            // example, a count of 3 followed by 7, 8 and 9 yields [7, 8, 9].
            Curves.Clear();
            int curvesCount;
            stream.Read(out curvesCount);
            int curve;
            for (int i = 0; i < curvesCount; i++)
            {
                stream.Read(out curve);
                Curves.Add(curve);
            }

            m_result.Decode(stream);
		}

		public System.Guid TaskGUID {get; set;}
        public List<int> Curves { get; set; }
        
		private UpdateAssociationsFromCurvesCommandResult m_result;
	}
}
