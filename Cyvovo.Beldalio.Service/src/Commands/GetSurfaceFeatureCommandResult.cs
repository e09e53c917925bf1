/*
 * Describes a surface as boundary points, vertex points and a list of integer indexes, plus an
 * error code. The stream holds three count-prefixed blocks in that order, followed by the error
 * code. For example, 4 boundary points, 6 vertices and 12 indexes encode as 4, four points, 6, six
 * points, 12, twelve ints, then the code. All three lists are created on first access, so Encode
 * and Decode never work on null.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    public class GetSurfaceFeatureCommandResult : ICommandResult, IStreaming
    {
        #region Encode/Decode

        /// <summary>
        /// Encode to send to the Server
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(this.Boundary.Count);
            for (int i = 0; i < this.Boundary.Count; i++)
            {
                Point p = Boundary[i];
                p.Encode(stream);
            }
            stream.Write(this.Vertexes.Count);
            for (int i = 0; i < this.Vertexes.Count; i++)
            {
                Point p = Vertexes[i];
                p.Encode(stream);
            }
            // Indexes are written as raw ints, without the Point encoding.
            stream.Write(this.Index.Count);
            for (int i = 0; i < this.Index.Count; i++)
            {
                stream.Write(Index[i]);
            }

            stream.Write(this.m_ErrorCode);
        }

        /// <summary>
        /// Decode at Client side
        /// </summary>
        public void Decode(BinaryStream stream)
        {
            int numberOfBoundaryPoints;
            stream.Read(out numberOfBoundaryPoints);
            // Clearing keeps the same list instance, so callers holding a reference to it see the
            // decoded points.
            Boundary.Clear();
            for (int i = 0; i < numberOfBoundaryPoints; i++)
            {
                Point p = new Point();
                p.Decode(stream);
                Boundary.Add(p);
            }
            int numberOfVertexPoints;
            stream.Read(out numberOfVertexPoints);
            Vertexes.Clear();
            for (int i = 0; i < numberOfVertexPoints; i++)
            {
                Point p = new Point();
                p.Decode(stream);
                Vertexes.Add(p);
            }
            int numberOfIndexs;
            stream.Read(out numberOfIndexs);
            // Each block is read fully before the next count, so a wrong count shifts every later
            // value.
            Index.Clear();
            for (int i = 0; i < numberOfIndexs; i++)
            {
                int index;
                stream.Read(out index);
                Index.Add(index);
            }
            stream.Read(out this.m_ErrorCode);
        }

        #endregion

        #region Result
        
        public int ErrorCode
        {
            get { return this.m_ErrorCode; }
            set { this.m_ErrorCode = value; }
        }

        public List<Point> Boundary
        {
            get 
            {
                // Created lazily; setting null is allowed and gives an empty list on the next
                // read, and the other two lists work the same way.
                if (m_boundary == null)
                    m_boundary = new List<Point>();
                return m_boundary;
            }
            set { m_boundary = value; }
        }

        public List<Point> Vertexes
        {
            get 
            {
                if (m_vertexes == null)
                    m_vertexes = new List<Point>();
                return m_vertexes;
            }
            set { m_vertexes = value; }
        }

        public List<int> Index
        {
            get 
            {
                if (m_index == null)
                    m_index = new List<int>();
                return m_index;
            }
            set { m_index = value; }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// No constructor overrides this, so it stays -1 until set or decoded.
        /// </summary>
        private int m_ErrorCode = -1;
        private List<Point> m_boundary = null;
        private List<Point> m_vertexes = null;
        private List<int> m_index = null;

        #endregion
    }
}
