/*
 * Sends a task GUID, a task type and a list of integer records; the reply holds only an error
 * code. Encode writes the base fields, the type, the GUID as text, the record count, each record
 * and then the result, and Decode reads them back in the same order. Here the type comes before
 * the GUID, unlike the other task commands in this document.
 */
using System.Collections.Generic;
using System.Text;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class SaveTMGReg3Command : BeldalioCommandBase
	{
		private System.Guid m_taskGuid = System.Guid.Empty;
		private int m_taskType = 0;

		private List<int> m_recordList = new List<int>();
		private SaveTMGReg3CommandResult m_result = new SaveTMGReg3CommandResult();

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
			get { return CommandIds.SAVE_TMGREG3; }
		}

		public int TaskType
		{
			get { return m_taskType; }
			set { m_taskType = value; }
		}

		public List<int> RecordList
		{
			get { return m_recordList; }
			set { m_recordList = value; }
		}

		public System.Guid TaskGuid
		{
			get { return m_taskGuid; }
			set { m_taskGuid = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);

			stream.Write(m_taskType);
			stream.Write(m_taskGuid.ToString());

			// The count prefix tells Decode how many ints follow. RecordList must not be null
			// here, since Count is read on it.
			stream.Write((int)RecordList.Count);
			foreach (int o in RecordList)
				stream.Write(o);

			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

			stream.Read(out m_taskType);

			string val;
			stream.Read(out val);
			m_taskGuid = new System.Guid(val);

			int recordCount = 0;
			stream.Read(out recordCount);
			// A new list replaces the old one, so a list obtained earlier from RecordList is not
			// refilled. A count of zero or less leaves the new list empty.
			m_recordList = new List<int>();
			for (int i = 0; i < recordCount; ++i)
			{
				int cont;
				stream.Read(out cont);
				m_recordList.Add(cont);
			}

			m_result.Decode(stream);
		}
	}

	public class SaveTMGReg3CommandResult : ICommandResult
	{
		public SaveTMGReg3CommandResult()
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

		public string print()
		{
			StringBuilder str = new StringBuilder();
			return str.ToString();
		}

		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}

		private int m_ErrorCode = -1;
	};
}
