/*
 * Defines a generic feature command and its result. The command sends a mode, task and database
 * GUIDs, object and type ids, string attribute pairs, an update mode and an insertion point. The
 * result returns an error code, object id, type id, version and attribute pairs. Both constructors
 * create the lists and the point, so Encode and Decode can call Count, Clear and Decode on them
 * without null checks; a setter given null would make those calls throw. The command writes its
 * result after its own fields, and both sides read back in the same order.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class GenericFeatureCommand : BeldalioCommandBase
	{
		public GenericFeatureCommand()
			: base()
		{
			// Created here because Encode and Decode use this list and InsertionPoint without null
			// checks.
			Attributes = new List<KeyValuePair<string, string>>();
			InsertionPoint = new Point();
			m_result = new GenericFeatureCommandResult();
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
			get { return CommandIds.GENERIC_FEATURE; }
		}

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(Mode);
			// GUIDs are sent as strings and parsed back with new Guid(string), which throws on a
			// malformed value.
			stream.Write(TaskGUID.ToString());
			stream.Write(DBGUID.ToString());
			stream.Write(ObjectId);
			stream.Write(TypeId);
			// Attributes are written as a count followed by key then value for each pair.
			stream.Write(Attributes.Count);
			foreach (KeyValuePair<string, string> kvp in Attributes)
			{
				stream.Write(kvp.Key);
				stream.Write(kvp.Value);
			}
			stream.Write(UpdateMode);
			InsertionPoint.Encode(stream);
			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			string guidStr;
			int count;
			// The int local count is reused as a temporary for Mode, the attribute count and
			// UpdateMode, each read in Encode's order.
			stream.Read(out count);
			Mode = count;
			stream.Read(out guidStr);
			TaskGUID = new System.Guid(guidStr);
			stream.Read(out guidStr);
			DBGUID = new System.Guid(guidStr);
			long id;
			stream.Read(out id);
			ObjectId = id;
			stream.Read(out id);
			TypeId = id;
			// Cleared before refilling so a reused command holds only the decoded pairs.
			Attributes.Clear();
			stream.Read(out count);
			string key, val;
			for (int i = 0; i < count; i++)
			{
				stream.Read(out key);
				stream.Read(out val);
				Attributes.Add(new KeyValuePair<string, string>(key, val));
			}
			stream.Read(out count);
			UpdateMode = count;
			// The point decodes into the existing instance, so InsertionPoint must be non-null.
			InsertionPoint.Decode(stream);
			m_result.Decode(stream);
		}

		public int Mode { get; set; }
		public Guid TaskGUID { get; set; }
		public Guid DBGUID { get; set; }
		public long ObjectId { get; set; }
		public long TypeId { get; set; }
		public List<KeyValuePair<string, string>> Attributes { get; set; }
		public Point InsertionPoint { get; set; }
		public int UpdateMode { get; set; }

		private GenericFeatureCommandResult m_result;
	}

	public class GenericFeatureCommandResult : ICommandResult
	{

		public GenericFeatureCommandResult()
		{
			// -100 marks a result that has not been filled in.
			ErrorCode = -100;
			Attributes = new List<KeyValuePair<string, string>>();
		}

		public void Encode(BinaryStream stream)
		{
			stream.Write(ErrorCode);
			stream.Write(ObjectId);
			stream.Write(TypeId);
			stream.Write(Version);
			stream.Write(Attributes.Count);
			foreach (KeyValuePair<string, string> kvp in Attributes)
			{
				stream.Write(kvp.Key);
				stream.Write(kvp.Value);
			}
		}

		public void Decode(BinaryStream stream)
		{
			int count;
			stream.Read(out count);
			ErrorCode = count;
			long id;
			stream.Read(out id);
			ObjectId = id;
			stream.Read(out id);
			TypeId = id;
			stream.Read(out id);
			Version = id;
			// Same count-then-pairs layout as the command, cleared before refilling.
			Attributes.Clear();
			stream.Read(out count);
			string key, val;
			for (int i = 0; i < count; i++)
			{
				stream.Read(out key);
				stream.Read(out val);
				Attributes.Add(new KeyValuePair<string, string>(key, val));
			}
		}
		public int ErrorCode { get; set; }
		public long ObjectId { get; set; }
		public long TypeId { get; set; }
		public long Version { get; set; }
		public List<KeyValuePair<string, string>> Attributes { get; set; }
	}
}
