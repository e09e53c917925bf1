/*
 * Attaches a list of full file names, under a named attachment list, to a task identified by GUID;
 * the reply holds only an error code. Encode writes the base fields, the GUID as text, the name
 * count, each name, the attachment list name and then the result. Decode reads them in the same
 * order.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;


namespace Cyvovo.Beldalio.Service.Commands
{
	public class SetTaskAttachmentsCommand : BeldalioCommandBase
	{
		private System.Guid m_taskGuid = System.Guid.Empty;

		private List<string> m_fullFileNames;

		public List<string> FullFileNames
		{
			get
			{
				// The list is created on first read, so FullFileNames never returns null, even
				// after it was set to null.
				return m_fullFileNames ?? (m_fullFileNames = new List<string>());
			}
			set
			{
				m_fullFileNames = value;
			}
		}

		private string m_attachmentListName = "";
		private readonly SetTaskAttachmentsCommandResult m_result = new SetTaskAttachmentsCommandResult();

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
			get { return CommandIds.SET_TASK_ATTACHMENTS; }
		}

		public System.Guid TaskGuid
		{
			get { return m_taskGuid; }
			set { m_taskGuid = value; }
		}
		public string AttachmentListName
		{
			get { return m_attachmentListName; }
			set { m_attachmentListName = value; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(m_taskGuid.ToString());
			stream.Write(FullFileNames.Count);
			foreach (string o in this.FullFileNames)
				stream.Write(o);

			stream.Write(this.AttachmentListName);

			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);

			string val;
			stream.Read(out val);
			// The Guid constructor throws if the text that was read is not a valid Guid.
			m_taskGuid = new System.Guid(val);

			int fullFilenameCount = 0;
			stream.Read(out fullFilenameCount);
			// Decode clears and refills the list it gets from FullFileNames. A list the caller
			// assigned is therefore emptied and refilled in place, not replaced.
			FullFileNames.Clear();
			for (int i = 0; i < fullFilenameCount; ++i)
			{
				string fullPath;
				stream.Read(out fullPath);
				FullFileNames.Add(fullPath);
			}

			stream.Read(out m_attachmentListName);

			m_result.Decode(stream);
		}
	}

	public class SetTaskAttachmentsCommandResult : ICommandResult
	{
		public SetTaskAttachmentsCommandResult()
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
