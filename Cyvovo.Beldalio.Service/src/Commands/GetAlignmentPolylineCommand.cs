/*
 * Defines a request for an alignment polyline for a task. It carries how points are spaced (a step
 * or a chord height, with its value) and which part of the geometry to return. The result is a
 * list of points, each keyed by a double, plus an error code. Enums travel as ints and GUIDs as
 * strings. The command writes its result after its own fields, and Decode reads them back in the
 * same order.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
	public class GetAlignmentPolylineCommand : BeldalioCommandBase
	{
		public Guid TaskGUID { get; set; } = Guid.Empty;
		public CalcOption Option { get; set; } = CalcOption.UsingStep;
		/// <summary>
		/// With the default UsingStep option this is the step value, 0.5 unless set.
		/// </summary>
		public double OptionValue { get; set; } = 0.5;
		public GeomertryResultType ResultType { get; set; } = GeomertryResultType.FullGeomertry;

		public enum CalcOption
		{
			UsingStep = 0,
			UsingChordHeight = 1
		}

		public enum GeomertryResultType
		{
			FullGeomertry = 0,
			HorizontalGeomerty = 1,
			VerticalGeometry = 2
		}

		private readonly GetAlignmentPolylineCommandResult m_Result = new GetAlignmentPolylineCommandResult();

		public override void Invoke(ICommandInvokerStrategy invokerStrategy)
		{
			invokerStrategy.Invoke(this);
		}

		public override ICommandResult Result => m_Result;

		public override CommandIds CommandId => CommandIds.GET_ALIGNMENT_POLYLINE;

		public override void Encode(BinaryStream stream)
		{
			base.Encode(stream);
			stream.Write(TaskGUID.ToString());
			// Enums are sent as ints and cast back in Decode, so an undefined number passes
			// through unchanged.
			stream.Write((int)Option);
			stream.Write(OptionValue);
			stream.Write((int)ResultType);

			m_Result.Encode(stream);
		}

		public override void Decode(BinaryStream stream)
		{
			base.Decode(stream);
			stream.Read(out string guidString);
			TaskGUID = new Guid(guidString);
			stream.Read(out int val);
			Option = (CalcOption)val;
			stream.Read(out double doubleValue);
			OptionValue = doubleValue;
            stream.Read(out int intVal);
            ResultType = (GeomertryResultType)intVal;

            m_Result.Decode(stream);
		}
	}

	public class GetAlignmentPolylineCommandResult : ICommandResult
	{
		/// <summary>
		/// -1 until a code is decoded or assigned.
		/// </summary>
		public int ErrorCode { get; set; } = -1;
		public List<KeyValuePair<double, Point>> Polyline { get; set; } = null;
		#region IStreaming Members

		public void Encode(BinaryStream stream)
		{
			// A null polyline is written as size 0. Each point is its double key followed by the
			// point's own encoding, and the error code comes last, after the points.
			int size = (Polyline != null) ? Polyline.Count : 0;
			stream.Write(size);

			for (int i = 0; i < size; i++)
			{
				var kvp = Polyline[i];
				stream.Write(kvp.Key);
				kvp.Value.Encode(stream);
			}
			stream.Write(ErrorCode);
		}

		public void Decode(BinaryStream stream)
		{
			stream.Read(out int size);
			for (int i = 0; i < size; i++)
			{
				stream.Read(out double distance);
				var p = new Point();
				p.Decode(stream);

				// The list is created only when the first point is read, so a size of 0 leaves
				// Polyline as it was before Decode.
				if (i == 0)
					Polyline = new List<KeyValuePair<double, Point>>();
				Polyline.Add(new KeyValuePair<double, Point>(distance, p));
			}
			stream.Read(out int errCode);
			ErrorCode = errCode;
		}
		#endregion
	}
}
