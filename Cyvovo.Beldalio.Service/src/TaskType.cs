using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service
{
	/// <summary>
	/// A task record with child tasks, reservation status and version state. The state fields are
	/// streamed after the children.
	/// </summary>
	public class TaskType
	{
		public enum ReservationStatus : uint
		{
			UNDEFINED = 0,
			///<summary>
			///Added when doing SetTaskReservationStatus
			///</summary>
			ADDED = 1,
			///<summary>
			///Modified when reserved
			///</summary>
			RESERVED_AND_MODIFIED = 2,

			///<summary>
			///Reset when re-locking
			///</summary>
			LOCKED = 3,

			///<summary>
			///Kept when reserved and not modified
			///</summary>
			RESERVED = 4
		}

		public enum TaskType_Type : uint
		{
			COMPOSED = 0,
			SINGLE = 1,
			COMPOSITE = 2
		}

		public enum TaskVersionState : uint
		{
			///<summary>
			///	Some error
			///</summary>
			UNKNOWN = 0,

			///<summary>
			///	Same version as Toolstore
			///</summary>
			OK = 1,
			///<summary>
			///	Task is old, and care is bo be taken.
			///</summary>
			OLD = 2,
			///<summary>
			///	Task must be upgraded, implies OLD
			///</summary>
			UPGRADEREQUIRED = 3,
			///<summary>
			///	Task is from future, i.e. unknown
			///</summary>
			TOONEW = 4,
		}

		long m_ID = 0;
		Guid m_GUID = Guid.Empty;
		string m_name = "";
		DateTime m_time;
		string m_toolType = "";
		List<TaskType> m_childTaskTypes = new List<TaskType>();
		TaskType_Type m_type;

		public TaskType(TaskType_Type type)
		{
			m_type = type;
			
			Status = ReservationStatus.UNDEFINED;
			VersionState = TaskVersionState.UNKNOWN;
			AnyPredecessorRequiresUpgrade = false;
		}

		public void Encode(BinaryStream stream)
		{

			stream.Write(m_ID);
			// The GUID is written as text, and Decode turns an empty string back into a GUID.
			stream.Write(m_GUID.ToString());
			stream.Write(m_name);
			// Only the ticks are written, so DateTimeKind is not kept when the value is read back.
			stream.Write(m_time.Ticks);
			stream.Write(m_toolType);
			stream.Write((uint)m_type);

			stream.Write(m_childTaskTypes.Count);
			
			// enoded at end for backward compatibility
			foreach (TaskType childTaskType in m_childTaskTypes)
			{
				childTaskType.Encode(stream);
			}

			// These three fields come after the child records at every level of nesting. Any new
			// field has to go after them too.
			stream.Write((uint)this.Status);
			stream.Write((uint)this.VersionState);
			stream.Write(this.AnyPredecessorRequiresUpgrade);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_ID);

			string guid;
			stream.Read(out guid);
			// An empty string gives Guid.Empty. Text in any other malformed form makes the Guid
			// constructor throw.
			if (guid.Length > 0)
				m_GUID = new System.Guid(guid);
			else
				m_GUID = new System.Guid();

			stream.Read(out m_name);

			long temporaryTime = 0;
			stream.Read(out temporaryTime);
			m_time = new DateTime(temporaryTime);
			stream.Read(out m_toolType);

			uint temporaryType;
			stream.Read(out temporaryType);
			m_type = (TaskType_Type)temporaryType;

			int childTaskCount;
			stream.Read(out childTaskCount);
			m_childTaskTypes = new List<TaskType>();

			for (int i = 0; i < childTaskCount; ++i)
			{
				// The COMPOSED type set here is only a placeholder, because Decode overwrites
				// m_type from the stream.
				TaskType childTaskType = new TaskType(TaskType_Type.COMPOSED);
				m_childTaskTypes.Add(childTaskType);

				// decoded at end for backward compatibility
				childTaskType.Decode(stream);
			}

			uint status;
			stream.Read(out status);
			this.Status = (ReservationStatus)status;

			uint vstate;
			stream.Read (out vstate);
			this.VersionState = (TaskVersionState)vstate;

			bool anyPred;
			stream.Read (out anyPred);
			this.AnyPredecessorRequiresUpgrade = anyPred;
		}

		public long ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		public Guid GUID
		{
			get { return m_GUID; }
			set { m_GUID = value; }
		}



		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public DateTime Time
		{
			get { return m_time; }
			set { m_time = value; }
		}

		public string ToolType
		{
			get { return m_toolType; }
			set { m_toolType = value; }
		}

		public List<TaskType> ChildTaskTypes
		{
			get { return m_childTaskTypes; }
			set { m_childTaskTypes = value; }
		}

		/// <summary>
		/// There is no setter. The type is set only by the constructor or by Decode.
		/// </summary>
		public TaskType_Type Type
		{
			get { return m_type; }
		}

		public TaskType.ReservationStatus Status { get; set; }

		public TaskType.TaskVersionState VersionState { get; set; }

		public bool AnyPredecessorRequiresUpgrade { get; set; }
	}
}
