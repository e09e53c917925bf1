/*
 * Describes a sweep solid by a SweepInfo object and a list of reference line points, streamed
 * after the base geometry data as the sweep info, then a point count and the points.
 */
using System;

using Cyvovo.Beldalio.Service.Commands;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
	public class NDAPI_ParametricSweepSolid : NDAPI_Solid
	{
		public NDAPI_ParametricSweepSolid()
            : base(65541u)
		{ 
			// Both are created here because Decode calls SweepInfo.Decode and ReferenceLine.Clear
			// on the existing instances, so setting either one to null makes Decode throw.
			SweepInfo = new SweepInfo();
			ReferenceLine = new System.Collections.Generic.List<Point>();
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

			SweepInfo.Encode(stream);

			stream.Write(ReferenceLine.Count);
			foreach (var pt in ReferenceLine)
				pt.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

			SweepInfo.Decode(stream);

			ReferenceLine.Clear();

			int num;
			stream.Read(out num);
			for (int i = 0; i < num; ++i)
			{
				var pt = new Point();
				pt.Decode(stream);
				ReferenceLine.Add(pt);
			}            

		}

		public override bool HasUndifinedZ
		{
			get { return false; }
		}

		public override int StreamSize
		{
			get {
				return 0;
			}
		}

		public SweepInfo SweepInfo
		{
			get; set;
		}

		public System.Collections.Generic.List<Point> ReferenceLine
		{
			get; set;
		}
	}
}
