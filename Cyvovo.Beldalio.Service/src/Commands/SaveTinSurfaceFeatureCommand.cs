/*
 * Serializes a TIN surface for saving, together with a saving mode, a task Guid, a layer number
 * and a VIPS surface number. Encode writes the header and the mode as a uint. It then writes the
 * boundary points, the vertex points and the int index list, each as a count followed by its
 * items. The Guid string, layer, surface number and embedded result come last, and Decode reads
 * that exact sequence back. The three lists are created lazily and cleared in place on decode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Cyvovo.Beldalio.Service.Streaming;
using System.ServiceModel;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class SaveTinSurfaceFeatureCommand : BeldalioCommandBase
    {
        /// <summary>
        /// The underlying type is uint so the mode can be written with a UInt32 cast; the default
        /// mode is SurfaceSaving.
        /// </summary>
        public enum SurfaceSavingMode : uint
        {
            BeginBatchSurfaceSaving = 0,
            SurfaceSaving = 1,
            EndBatchSurfaceSaving = 2,
            TotalBoundary = 3
        };

        private SurfaceSavingMode m_surfaceSavingMode = SurfaceSavingMode.SurfaceSaving;
        private List<Point> m_boundary = null;
        private List<Point> m_vertexes = null;
        private List<int> m_index = null;
        private Guid m_TaskGUID = Guid.Empty;
        private Int64 m_layer = 0;
        /// <summary>
        /// Sent as a double after the layer; it stays -99999.0 when not set.
        /// </summary>
        private double m_vipsSurfaceNo = -99999.0; //VIPS Specific

        //Override
        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private SaveTinSurfaceFeatureCommandResult m_result = new SaveTinSurfaceFeatureCommandResult();
        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }
        
        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.SAVE_SURFACEFEATURE;
            }
        }
        
        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);
            // Written as its UInt32 value; for example, EndBatchSurfaceSaving goes out as 2.
            stream.Write((UInt32)this.SavingMode);
            stream.Write(this.Boundary.Count);
            for (int i = 0; i < this.Boundary.Count; i++)
            {
                Point pt = this.Boundary[i];
                pt.Encode(stream);
            }
            stream.Write(this.Vertexes.Count);
            for (int i = 0; i < this.Vertexes.Count; i++)
            {
                Point pt = this.Vertexes[i];
                pt.Encode(stream);
            }

            // Index is a flat list of ints, written as a count then each value. For example, six
            // values encode as 6 followed by the six ints.
            stream.Write(this.Index.Count);

            for (int i = 0; i < this.Index.Count; i++)
            {
                stream.Write(this.Index[i]);
            }
            // The Guid string, layer and surface number follow all three lists, so Decode reaches
            // them only after consuming every list item.
            stream.Write(m_TaskGUID.ToString());
            stream.Write(this.m_layer);
            stream.Write(this.m_vipsSurfaceNo);    //VIPS Specific

            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);
            // Casting the read uint back to the enum accepts any number, so values outside 0 to 3
            // produce an unnamed SurfaceSavingMode rather than an error.
            UInt32 tempMode = (UInt32)m_surfaceSavingMode;
            stream.Read(out tempMode);
            m_surfaceSavingMode = (SurfaceSavingMode)tempMode;

            int count;
            stream.Read(out count);
            // Each list is cleared before it is refilled, so decoding into a reused command
            // replaces rather than appends. A count of zero or less leaves the list empty.
            Boundary.Clear();
            for (int i = 0; i < count; ++i)
            {
                Point pt = new Point();
                pt.Decode(stream);
                Boundary.Add(pt);
            }

            int numVerts;
            stream.Read(out numVerts);
            Vertexes.Clear();
            for (int i = 0; i < numVerts; ++i)
            {
                Point pt = new Point();
                pt.Decode(stream);
                Vertexes.Add(pt);
            }

            int index;
            stream.Read(out index);
            Index.Clear();
            for (int i = 0; i < index; ++i)
            {
                int indexValue;
                stream.Read(out indexValue);
                Index.Add(indexValue);
            }

            string strTaskGUID;
            stream.Read(out strTaskGUID);
            // Throws FormatException if the received text is not a Guid, before the layer, surface
            // number or result are read.
            m_TaskGUID = new Guid(strTaskGUID);
            stream.Read(out m_layer);
            stream.Read(out m_vipsSurfaceNo);    //VIPS Specific

            m_result.Decode(stream);
        }

        #region "Properties" 

        /// <summary>
        /// The getters create the list when it is null, so Encode and Decode work on a list even
        /// for a new command or after null was assigned.
        /// </summary>
        public List<Point> Boundary
        { 
            get 
            {
                if (m_boundary == null)
                {
                    m_boundary = new List<Point>();
                }
                return m_boundary;
            }
            set { m_boundary = value; }
        }
        
        public List<Point> Vertexes
        {
            get
            {
                if (m_vertexes == null)
                {
                    m_vertexes = new List<Point>();
                }
                return m_vertexes;
            }
            set { m_vertexes = value; }
        }

        public List<int> Index
        {
            get
            {
                if (m_index == null)
                {
                    m_index = new List<int>();
                }
                return m_index;
            }
            set { m_index = value; }
        }

        public SurfaceSavingMode SavingMode
        {
            get { return m_surfaceSavingMode; }
            set { m_surfaceSavingMode = value; }
        }

        public Guid TaskGUID
        {
            get { return m_TaskGUID; }
            set { m_TaskGUID = value; }
        }

        public Int64 Layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        //VIPS Specific
        public double VIPSSurfaceNo
        {
            get { return m_vipsSurfaceNo; }
            set { m_vipsSurfaceNo = value; }
        }
        #endregion
    }
}
