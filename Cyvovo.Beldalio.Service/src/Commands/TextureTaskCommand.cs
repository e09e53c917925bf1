/*
 * Sends a texture task request, chosen by a mode number, and gets back the task's GUID, its type
 * tree and its texture URLs. The command stream holds the base fields, the mode, the task GUID,
 * the task name and a counted list of texture file names; the result is not written with it.
 * TextureTaskCommandResult writes the error code, the GUID, the task type's own encoding and a
 * counted list of key and value pairs, and its Decode reads them in the same order.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class TextureTaskCommand : BeldalioCommandBase
	{
		/// <summary>
		/// Nothing here applies the mask or checks Mode against these values; Mode is sent as
		/// whatever uint it holds.
		/// </summary>
		public const uint MODE_MASK = 0xffff;
		public const uint MODE_CREATE = 0x00000000;
        public const uint MODE_DELETE = 0x00000001;
		public const uint MODE_UPDATE = 0x00000002;
		public const uint MODE_GET_TASK_INFOR = 0x00000003;
		public const uint MODE_FIND_TASK = 0x00000004;

		public override CommandIds CommandId { get { return CommandIds.TEXTURE_TASK; } }
		public override ICommandResult Result { get { return m_result; } }

		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		public override void Encode( BinaryStream stream )
		{
			base.Encode(stream);

			stream.Write(m_mode);
			stream.Write(m_taskGuid);
			stream.Write(m_taskName);

			int count = m_textureFiles.Count;
			stream.Write(count);
			for( int i = 0; i < count; ++i )
				stream.Write(m_textureFiles[i]);
		}

		public override void Decode( BinaryStream stream )
		{
			base.Decode(stream);

			stream.Read(out m_mode);
			stream.Read(out m_taskGuid);
			stream.Read(out m_taskName);

			string tname;
			int count;
			stream.Read(out count);
			// TextureFiles has no setter, so the list is cleared and refilled in place and keeps
			// the same reference for the life of the command.
			m_textureFiles.Clear();
			for (int i = 0; i < count; ++i)
			{
				stream.Read(out tname);
				m_textureFiles.Add(tname);
			}
		}

        public uint Mode { get { return m_mode; } 
							set { m_mode = value; } }
		public System.Guid TaskGuid { get { return m_taskGuid; } 
							set { m_taskGuid = value; } }
		public string TaskName { get { return m_taskName; } 
							set { m_taskName = value; } }
		public List<string> TextureFiles { get { return m_textureFiles; } }
        

		private TextureTaskCommandResult m_result = new TextureTaskCommandResult();

		protected uint m_mode = MODE_CREATE;
		protected System.Guid m_taskGuid = System.Guid.Empty;
		protected string m_taskName = string.Empty;
		protected List<string> m_textureFiles = new List<string>();
    }

	public class TextureTaskCommandResult : ICommandResult
    {
		public void Reset()
        {
	        // Reset clears the task type, its child types and the URLs, but leaves the error code
	        // and the task GUID as they were.
	        m_taskType.ChildTaskTypes.Clear();
			m_taskType.GUID = System.Guid.Empty;
			m_taskType.Name = string.Empty;
			m_textureUrls?.Clear();
        }

        public int ErrorCode
        {
            get { return m_errorCode; }
            set { m_errorCode = value; }
        }

        public System.Collections.Generic.Dictionary<string, string> TextureUrls
        {
            get { return m_textureUrls; }
            set { m_textureUrls = value; }
        }
        
        public System.Guid TaskGuid {
	        get { return m_taskGuid; }
	        set { m_taskGuid = value; }
        }
        
		public TaskType ResultTaskType {
			get { return m_taskType; }
			set { m_taskType = value; }
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_errorCode);
			stream.Read(out m_taskGuid);

			m_taskType.Decode(stream);
			int n = 0;
			stream.Read(out n);
			// A count of zero or less leaves the dictionary empty, or null if it was never
			// created.
			m_textureUrls?.Clear();
			if (n > 0)
			{
				if (m_textureUrls == null) m_textureUrls = new System.Collections.Generic.Dictionary<string, string>();
				string key, value;
				for (int i = 0; i < n; i++)
				{
					stream.Read(out key);
					stream.Read(out value);
					// For a repeated key the first value is kept and later ones are skipped. For
					// example, pairs a to x and then a to y leave a mapped to x.
					if(! m_textureUrls.ContainsKey(key)) m_textureUrls.Add(key, value);
				}
			}
		}
		
		public void Encode(BinaryStream stream)
		{
			stream.Write(m_errorCode);
			stream.Write(m_taskGuid);

			m_taskType.Encode(stream);
			// A null dictionary is written as a count of 0.
			int n = m_textureUrls?.Count ?? 0;
			stream.Write(n);
			if (n > 0)
			{
				foreach(System.Collections.Generic.KeyValuePair<string, string> pair in m_textureUrls)
				{
					stream.Write(pair.Key);
					stream.Write(pair.Value);
				}
			}
		}

		private int m_errorCode = 0;
		private System.Guid m_taskGuid;
		private System.Collections.Generic.Dictionary<string, string> m_textureUrls = null;
		/// <summary>
		/// The task type is decoded into this instance, not replaced, so ResultTaskType must not be
		/// set to null before Reset, Decode or Encode.
		/// </summary>
		private TaskType m_taskType = new TaskType(TaskType.TaskType_Type.COMPOSED);
	}
}
