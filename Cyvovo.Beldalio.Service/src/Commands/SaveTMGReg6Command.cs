/*
 * Sends a string key and a list of integer records; the reply holds only an error code. Encode
 * writes the base fields, the key, a count prefix, each record and then the result's error code.
 * Decode reads them back in that order into a new list, so the count decides how many ints are
 * consumed.
 */
using System.Collections.Generic;
using System.Text;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class SaveTMGReg6Command : BeldalioCommandBase
	{
		private string m_key = "";
		private List<int> m_RecordList = new List<int>();
		private SaveTMGReg6CommandResult m_result = new SaveTMGReg6CommandResult();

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
			get { return CommandIds.SAVE_TMGREG6; }
		}

		public string Key
		{
			get { return m_key; }
			set { m_key = value; }
		}

		public List<int> RecordList
		{
			get { return m_RecordList; }
			set { m_RecordList = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);

			stream.Write(m_key);


			stream.Write((int)RecordList.Count);
			for (int i = 0; i < RecordList.Count; ++i)
				stream.Write(RecordList[i]);

			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

			stream.Read(out m_key);

			int count = 0;
			stream.Read(out count);
			// The list is replaced, not cleared, so references taken from RecordList before Decode
			// keep the old records.
			m_RecordList = new List<int>();
			for (int i = 0; i < count; ++i)
			{
				int currentItem;
				stream.Read(out currentItem);
				m_RecordList.Add(currentItem);
			}

			m_result.Decode(stream);
		}
	}

	public class SaveTMGReg6CommandResult : ICommandResult
	{
		/// <summary>
		/// This runs after the field initializer, so a new result reports 0 rather than -1.
		/// </summary>
		public SaveTMGReg6CommandResult()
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
