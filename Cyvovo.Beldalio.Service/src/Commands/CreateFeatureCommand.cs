/*
 * Carries a request to create a feature of a given type and name for a task, together with its
 * reply, over a BinaryStream. Encode writes the base fields, the task GUID as text, the type id
 * and the name, and then the embedded result, so the result's object id and error code travel in
 * the same stream. Decode must read those fields back in exactly that order.
 */
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class CreateFeatureCommand : BeldalioCommandBase
	{
		/// <summary>
		/// Passing this lets the strategy pick its overload for this command type at compile time.
		/// </summary>
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		private long m_featureTypeId = 0;
		private string m_featureName = "";
		private System.Guid m_TaskGUID = System.Guid.Empty;

		private CreateFeatureCommandResult m_result = new CreateFeatureCommandResult();

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.CREATE_FEATURE; }
		}

		public long FeatureTypeId
		{
			get { return m_featureTypeId; }
			set { m_featureTypeId = value; }
		}

		public string Name
		{
			get { return m_featureName; }
			set { m_featureName = value; }
		}

		public System.Guid TaskGUID
		{
			get { return m_TaskGUID; }
			set { m_TaskGUID = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(m_TaskGUID.ToString());
			stream.Write(m_featureTypeId);
			stream.Write(m_featureName);
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			string tmpVal;
			stream.Read(out tmpVal);
			// The GUID is sent as the text from Guid.ToString. The Guid constructor throws if the
			// string read back is not a valid Guid format.
			m_TaskGUID = new System.Guid(tmpVal);

			stream.Read(out m_featureTypeId);
			stream.Read(out m_featureName);
			m_result.Decode(stream);
		}
	}

	public class CreateFeatureCommandResult : ICommandResult
	{
		private string m_objectId = "";

		/// <summary>
		/// Field initializers run before this body, so the -1 below is replaced and a new result
		/// starts at 0.
		/// </summary>
		public CreateFeatureCommandResult()
		{
			m_ErrorCode = 0;
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_objectId);
			stream.Write(m_ErrorCode);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_objectId);
			stream.Read(out m_ErrorCode);
		}

		public string ObjectId
		{
			get { return m_objectId; }
			set { m_objectId = value; }
		}

		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		private int m_ErrorCode = -1;
	}
}
