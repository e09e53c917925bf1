/*
 * Sends a list of polylines to a task identified by GUID; the reply holds only an error code.
 * Encode writes the base fields, the GUID as text, the curve count, each curve's own encoding and
 * then the result. Decode builds a new list of that many curves and reads the result last.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class SendCurvesToTaskDefinitionCommand : BeldalioCommandBase
	{
		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		private System.Guid m_TaskGUID = System.Guid.Empty;
		private List<Polyline> m_curves = new List<Polyline>();
		private SendCurvesToTaskDefinitionCommandResult m_result = new SendCurvesToTaskDefinitionCommandResult();

		public override ICommandResult Result
		{
			get { return m_result; }
		}

		public override CommandIds CommandId
		{
			get { return CommandIds.SEND_CURVES_TO_TASKDEFINITION; }
		}

		public List<Polyline> Curves
		{
			get { return m_curves; }
			set { m_curves = value; }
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
			int count = m_curves.Count;
			// Decode uses this count to know how many Polyline encodings follow, so it must match
			// the number of curves written.
			stream.Write(count);

			foreach (Polyline s in m_curves)
			{
				s.Encode(stream);
			}

			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

			string val;
			stream.Read(out val);
			m_TaskGUID = new System.Guid(val);

			int count = 0;
			stream.Read(out count);

			m_curves = new System.Collections.Generic.List<Polyline>();
			for (int i = 0; i < count; ++i)
			{
				// Each curve reads its own fields from the stream, so the loop consumes exactly
				// count Polyline encodings before the result is read.
				Polyline curve = new Polyline();
				m_curves.Add(curve);
				curve.Decode(stream);
			}

			m_result.Decode(stream);
		}
	}

	public class SendCurvesToTaskDefinitionCommandResult : ICommandResult
	{
		public SendCurvesToTaskDefinitionCommandResult()
		{
			m_ErrorCode = 0;
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(m_ErrorCode);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_ErrorCode);
		}

		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		private int m_ErrorCode = -1;
	}
}
