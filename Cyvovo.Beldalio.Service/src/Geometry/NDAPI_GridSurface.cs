/*
 * Holds a regular grid of float values with column and row counts, a cell size, a lower-left
 * corner, a direction vector and an optional bounding surface. Encode writes the surface base
 * data, a boundary-present flag and the boundary, then the grid header and the values. Decode
 * reads them back in that order into the existing fields, and StreamSize adds up the sizes of the
 * same items.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Geometry
{
    public class NDAPI_GridSurface : NDAPI_Surface
    {
        protected int m_numberOfColumns = 0;
        protected int m_numberOfRows = 0;
        protected double m_gridSize = 1.0;

        /// <summary>
        /// Both points use only X and Y; Z is never streamed, so after Decode it still holds the
        /// -999999.0 set by the NDAPI_Point constructors.
        /// </summary>
        protected NDAPI_Point m_lowleftCorner = new NDAPI_Point();
        protected NDAPI_Point m_directionVerter = new NDAPI_Point(1.0, 0.0);

        protected List<float> m_gridValues = new List<float>();

        protected NDAPI_BoundedSurface m_boundary = null;

        public NDAPI_GridSurface()
            : base(9u)
        { }

        public int NumberOfColumns
        {
            get 
            {
                return m_numberOfColumns;
            }
            set
            {
                m_numberOfColumns = value;
            }
        }
        public int NumberOfRows
        {
            get
            {
                return m_numberOfRows;
            }
            set
            {
                m_numberOfRows = value;
            }
        }
        public double GridSize
        {
            get
            {
                return m_gridSize;
            }
            set
            {
                m_gridSize = value;
            }
        }
        /// <summary>
        /// Only a getter: the point object itself stays the same, but callers move the corner by
        /// writing its X and Y.
        /// </summary>
        public NDAPI_Point LowleftCorner
        {
            get
            {
                return m_lowleftCorner;
            }
        }
        public NDAPI_Point DirectionVerter
        {
            get
            {
                return m_directionVerter;
            }
        }
        public List<float> GridValues
        {
            get
            {
                return m_gridValues;
            }
        }
        public override bool HasUndifinedZ
        {
            get { return false; }
        }

        public NDAPI_BoundedSurface Boundary
        {
            get
            {
                return m_boundary;
            }
            set
            { 
                m_boundary = value; 
            }
        }

        public override int StreamSize
        {
            get { 
                bool bHasBoundary = m_boundary != null;
                int size = DataSize.SizeOf(m_type) +
                            DataSize.SizeOf(m_spatialAttributeTypeId) + 
                            Texture.CalcStreamSize(Texture) +
                            DataSize.SizeOf(bHasBoundary);
                // Only the boundary's own size depends on the flag; the grid fields below are
                // always counted.
                if (bHasBoundary)
                    size += DataSize.SizeOf(m_boundary);

                    // The four doubles cover the corner's X and Y and the direction's X and Y,
                    // matching the four coordinate writes in Encode.
                    size += DataSize.SizeOf(m_numberOfColumns) +
                            DataSize.SizeOf(m_numberOfRows) + 
                            DataSize.SizeOf(m_gridSize) + 
                            4 * DataSize.SizeOf(m_lowleftCorner.X) +
                            DataSize.SizeOf(m_gridValues);
                
                return size;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            bool bHasBoundary = m_boundary != null;
            stream.Write(bHasBoundary);
            // The boundary is written with its own Encode but read back with
            // Geometry.CreateFromStream and a direct cast. Its Encode must therefore produce what
            // that factory reads, and any entry other than a bounded surface makes Decode throw.
            if(m_boundary != null)
                m_boundary.Encode(stream);

            stream.Write(m_numberOfColumns);
            stream.Write(m_numberOfRows);
            stream.Write(m_gridSize);
            stream.Write(m_lowleftCorner.X);
            stream.Write(m_lowleftCorner.Y);
            stream.Write(m_directionVerter.X);
            stream.Write(m_directionVerter.Y);

            //write the grid values
            stream.Write(m_gridValues.Count);
            // Values are stored as floats after their own count; Decode reads exactly that many,
            // whatever the column and row fields say.
            foreach (var gridvalue in m_gridValues)
                stream.Write(gridvalue);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            bool bHasBoundary;
            stream.Read(out bHasBoundary);
            // If the flag is false, a boundary already on this object is cleared.
            m_boundary = bHasBoundary ? (NDAPI_BoundedSurface)Geometry.CreateFromStream(stream) : null;

            stream.Read(out m_numberOfColumns);
            stream.Read(out m_numberOfRows);
            stream.Read(out m_gridSize);

            stream.Read(out m_lowleftCorner.X);
            stream.Read(out m_lowleftCorner.Y);

            stream.Read(out m_directionVerter.X);
            stream.Read(out m_directionVerter.Y);

            //read grid values
            int numGridValues;
            stream.Read(out numGridValues);
            m_gridValues.Clear();
            float z;
            for (int i = 0; i < numGridValues; i++)
            {
                stream.Read(out z);
                m_gridValues.Add(z);
            }
        }
    }
}
