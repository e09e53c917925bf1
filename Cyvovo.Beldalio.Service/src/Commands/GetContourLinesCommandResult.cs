/*
 * Holds the contour lines from a contour request as a list of point lists plus an error code, and
 * streams them as nested count-prefixed sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    /// <summary>
    /// Class containing result of a GetContourLines command.
    /// </summary>
    public class GetContourLinesCommandResult : ICommandResult
    {
        #region Constructor
        public GetContourLinesCommandResult()
        {
            // -100 stays as the error code until Decode or a caller overwrites it.
            ErrorCode = -100;
            ContourLines = new List<List<Point>>();
        }
        #endregion // Constructor

        #region IStreaming members

        /// <summary>
        /// Expects the layout Encode writes: error code, line count, then for each line a point
        /// count followed by that many points. The list is cleared first, so repeated decodes do
        /// not append.
        /// </summary>
        public void Decode(BinaryStream stream)
        {
            int value;
            stream.Read(out value);
            this.ErrorCode = value;
            ContourLines.Clear();
            List<Point> rsratuData;
            Point point;
            int contourCnt;
            stream.Read(out contourCnt);
            for (int i = 0; i < contourCnt; i++)
            {
                int lineCnt;
                stream.Read(out lineCnt);
                rsratuData = new List<Point>();
                for (int j = 0; j < lineCnt; j++)
                {
                    point = new Point();
                    point.Decode(stream);
                    rsratuData.Add(point);
                }
                ContourLines.Add(rsratuData);
            }            
        }

        /// <summary>
        /// For two lines of 3 and 2 points the stream gets the error code, 2, 3, three points, 2,
        /// two points. ContourLines and every inner list must be non-null here.
        /// </summary>
        public void Encode(BinaryStream stream)
        {
            stream.Write(ErrorCode);
            stream.Write(this.ContourLines.Count);
            foreach (List<Point> value in this.ContourLines)
            {
                stream.Write(value.Count);
                foreach (Point point in value)
                    point.Encode(stream);
            }
        }

        #endregion // IStreaming members

        #region Public properties

        /// <summary>
        ///  Contains the error code, in case the command cannot be executed.
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Contains the contour lines list.
        /// </summary>
        public List<List<Point>> ContourLines { get; set; }
        #endregion // Public properties

    } // GetContourLinesCommandResult
}
