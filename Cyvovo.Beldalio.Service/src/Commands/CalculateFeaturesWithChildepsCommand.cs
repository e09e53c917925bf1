/*
 * Defines a command that sends a mode, a task GUID, a set of composite geometries with attributes
 * and a list of object ids, plus its result holding an error code, a geometry set and object ids.
 * The command's Encode writes its own result straight after the request fields, and Decode reads
 * it back at the same point, so one stream carries request and reply together. Collections are
 * created at construction and cleared on decode, never replaced with null.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Geometry;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class FeaturesWithMultipleGeometriesCommand : BeldalioCommandBase
	{
		private readonly FeaturesWithMultipleGeometriesCommandResult m_result = new FeaturesWithMultipleGeometriesCommandResult();

		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		/// <summary>
		/// Fixed result instance, which is also serialised inside the command's own stream.
		/// </summary>
		public override ICommandResult Result => m_result;

		public override CommandIds CommandId => CommandIds.FEATURE_WITH_MULTIPLE_GEOMETRIES;

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(Mode);
			stream.Write(TaskGUID.ToString());
			Geometries.Encode(stream);
			// ObjectIds must be non-null here; it is written as a count followed by each id.
			stream.Write(ObjectIds.Count);
			foreach (var id in ObjectIds)
				stream.Write(id);

			m_result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			stream.Read(out int val);
			Mode = val;
			stream.Read(out string guidStr);
			TaskGUID = new Guid(guidStr);
			Geometries.Decode(stream);
			// Cleared first so a reused command holds only the decoded ids; a zero count leaves an
			// empty list.
			ObjectIds.Clear();
			stream.Read(out int count);
			for(int i = 0; i < count; ++i)
			{
				stream.Read(out string id);
				ObjectIds.Add(id);
			}

			m_result.Decode(stream);
		}

		//GETTERS/SETTERS

		public int Mode { get; set; }
		/// <summary>
		/// Defaults to Guid.Empty, so Encode on a fresh command writes the empty GUID string.
		/// </summary>
		public Guid TaskGUID { get; set; } = Guid.Empty;

		public NDAPI_CompositeGeometryWithAttributes Geometries { get; set; } = new NDAPI_CompositeGeometryWithAttributes();

		public List<string> ObjectIds { get; set; } = new List<string>();
	}

	public class FeaturesWithMultipleGeometriesCommandResult : ICommandResult
	{
		public int ErrorCode
		{
			get { return m_ErrorCode; }
			set { m_ErrorCode = value; }
		}
		public NDAPI_CompositeGeometryWithAttributes Geometries { get; set; } = new NDAPI_CompositeGeometryWithAttributes();
		public List<string> ObjectIds { get; set; } = new List<string>();
		#region IStreaming Members

		int m_ErrorCode;
		public void Encode(BinaryStream stream)
		{
			stream.Write(m_ErrorCode);
			Geometries.Encode(stream);
			stream.Write(ObjectIds.Count);
			foreach (string objId in ObjectIds)
				stream.Write(objId);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out m_ErrorCode);
			Geometries.Decode(stream);
			// Same count-then-ids layout as the command's list, cleared before refilling.
			ObjectIds.Clear();
			stream.Read(out int count);
			for (int i = 0; i < count; ++i)
			{
				stream.Read(out string objId);
				ObjectIds.Add(objId);
			}
		}
		#endregion
	}
}
