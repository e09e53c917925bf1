namespace Beldalio.Service.TaskConnector
{
    using System;
    using System.Collections.Generic;
    using Cyvovo.Beldalio.NDAPI;
    using Cyvovo.Beldalio.Service;
    using Cyvovo.Beldalio.Service.Commands;

    /// <summary>
    /// Class for an <code>Alignment</code>.
    /// </summary>
    public class Alignment
    {
        /// <summary>
        /// Method to get the alignment polyline based on horizontal alignment.
        /// </summary>
        /// <param name="option">The CalcOption declares how to calculate coordinates
        /// <list type="bullet">
        ///     <item>
        ///         <term>CalcOption::UsingStep</term>
        ///         <description>Sample with a given increment length. Start with start of first horizontal element defined in the alignment,
        ///         increment by Step until all points are processed.</description>
        ///     </item>
        ///     <item>
        ///         <term>CalcOption::UsingChordHeight</term>
        ///         <description>Limit chord height in horizontal curve elements (clothoids). The method uses the minimum radius of the element</description>
        ///     </item>
        /// </list>
        /// </param>
        /// <param name="optionValue">Option step or chord height</param>
        /// <returns>List of pair containing (station and Point).</returns>
        public List<KeyValuePair<double, Point>> GetHorizontalGeometry(Alignment.CalcOption option, double optionValue)
        {
            return this.GetPolyline(option, optionValue, GetAlignmentPolylineCommand.GeomertryResultType.HorizontalGeomerty);
        }

        /// <summary>
        /// Method to get the polyline based on vertical alignment.
        /// </summary>
        /// <param name="option"></param>
        /// <param name="optionValue"></param>
        /// <returns>List of pair containing (station and Point).</returns>
        public List<KeyValuePair<double, Point>> GetVerticalGeometry(Alignment.CalcOption option, double optionValue)
        {
            return this.GetPolyline(option, optionValue, GetAlignmentPolylineCommand.GeomertryResultType.VerticalGeometry);
        }

        /// <summary>
        /// Method to get the full geometry, i.e. a sampling of the alignment
        /// using both horizontal and vertical geometry.
        /// </summary>
        /// <param name="option"></param>
        /// <param name="optionValue"></param>
        /// <returns>List of pair containing (station and Point).</returns>
        public List<KeyValuePair<double, Point>> GetFullGeometry(Alignment.CalcOption option, double optionValue)
        {
            return this.GetPolyline(option, optionValue, GetAlignmentPolylineCommand.GeomertryResultType.FullGeomertry);
        }

        /// <summary>
        /// Gets a polyline based on option chosen.
        /// </summary>
        /// <param name="option"></param>
        /// <param name="optionValue">The option value.</param>
        /// <param name="resultType">Type of the result.</param>
        /// <returns></returns>
        /// <exception cref="Exception">
        /// QuadriIsNotRunning
        /// or
        /// NoCurrentBinder
        /// or
        /// NoActiveModel
        /// or
        /// FeatureNotFound
        /// or
        /// UnknownError
        /// </exception>
        /// <seealso cref="GetAlignmentPolylineCommand.GeomertryResultType"/>
        /// <returns>List of pair containing (station and Point).</returns>
        private List<KeyValuePair<double, Point>> GetPolyline(Alignment.CalcOption option, double optionValue,
            GetAlignmentPolylineCommand.GeomertryResultType resultType)
        {
            List<KeyValuePair<double, Point>> polyline = null;
            // The call fills polyline through ref; it is only returned when the status is zero,
            // otherwise the method throws before reaching it.
            int ret = DCM_NDAPI.Instance.GetAlignmentPolyline(
                DCM_NDAPI.EncodeBase64GUID(this.TaskGUID.ToString()), option, optionValue, resultType,
                ref polyline);

            if (ret != 0)
            {
                ErrorCode pErrCode;
                // Status codes are specific to this command: 103 means the alignment feature was
                // not found, and any code not listed, positive or negative, becomes UnknownError.
                switch (ret)
                {
                    case -2 : pErrCode = ErrorCode.QuadriIsNotRunning;
                        break;
                    case -3 : pErrCode = ErrorCode.NoCurrentBinder;
                        break;
                    case -4 : pErrCode = ErrorCode.NoActiveModel;
                        break;
                    case 103: pErrCode = ErrorCode.FeatureNotFound;
                        break;
                    default: pErrCode = ErrorCode.UnknownError;
                        break;
                }

                // This Exception is the connector's own type built from an ErrorCode, not
                // System.Exception; callers catch it by that type.
                throw new Exception(pErrCode);
            }

            return polyline;
        }

        /// <summary>
        /// Reflink id of current alignment.
        /// </summary>
        /// <value>
        /// The reflink sequence identifier.
        /// </value>
        /// <exception cref="Exception">
        /// QuadriIsNotRunning
        /// or
        /// NoCurrentBinder
        /// or
        /// NoActiveModel
        /// or
        /// NoProject
        /// or
        /// TaskNotFound
        /// or
        /// FeatureNotFound
        /// or
        /// UnknownError
        /// </exception>
        public int LinkSequenceId
        {
            get
            {
                int linkSeqId;
                // The GUID is encoded here with Utilities.GuidToString, while GetPolyline uses
                // EncodeBase64GUID; the two entry points expect the GUID in the form each call
                // passes.
                int ret = DCM_NDAPI.Instance.GetReflinkFromAlignment(Utilities.GuidToString(this.TaskGUID), out linkSeqId);

                if (ret != 0)
                {
                    ErrorCode pErrCode;
                    // Several native codes collapse onto one error: -6 and -7 both give
                    // TaskNotFound, and -8, -9 and -10 all give FeatureNotFound, so callers cannot
                    // tell them apart.
                    switch (ret)
                    {
                        case -2: pErrCode = ErrorCode.QuadriIsNotRunning;
                            break;
                        case -3: pErrCode = ErrorCode.NoCurrentBinder;
                            break;
                        case -4: pErrCode = ErrorCode.NoActiveModel;
                            break;
                        case -5: pErrCode = ErrorCode.NoProject;
                            break;
                        case -6: pErrCode = ErrorCode.TaskNotFound;
                            break;
                        case -7: pErrCode = ErrorCode.TaskNotFound;
                            break;
                        case -8: pErrCode = ErrorCode.FeatureNotFound;
                            break;
                        case -9: pErrCode = ErrorCode.FeatureNotFound;
                            break;
                        case -10: pErrCode = ErrorCode.FeatureNotFound;
                            break;
                        default: pErrCode = ErrorCode.UnknownError;
                            break;
                    }

                    throw new Exception(pErrCode);
                }

                return linkSeqId;
            }
        }

        /// <summary>
        /// The ID, i.e. Feature.Id of the HAN feature that this alignment refers to.
        /// </summary>
        public long ID { get; set; } = 0;

        /// <summary>
        /// The Task GUID, i.e. the GUID of the corresponding XML-file.
        /// </summary>
        public Guid TaskGUID { get; set; } = Guid.Empty;

        /// <summary>
        /// A description of the alignment.
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// The type of alignment.
        /// </summary>
        public AlignmentType AlignmentType { get; set; } = AlignmentType.Other;

        /// <summary>
        /// List of horizontal alignment elements.
        /// </summary>
        public List<HorizontalAlignmentElement> HorizontalAlignmentElementList { get; internal set; } = new List<HorizontalAlignmentElement>();

        /// <summary>
        /// List of vertical alignment elements.
        /// </summary>
        public List<VerticalAlignmentElement> VerticalAlignmentElementList { get; internal set; } = new List<VerticalAlignmentElement>();

        /// <summary>
        /// List of vertical alignment PI elements.
        /// </summary>
        public List<VerticalAlignmentPIElement> VerticalAlignmentPIElementList { get; internal set; } = new List<VerticalAlignmentPIElement>();

        /// <summary>
        /// The station of the start of the alignment.
        /// </summary>
        /// <value>
        /// The start station.
        /// </value>
        public double StartStation
        {
            // With no horizontal elements the start and end stations are both 0.0, so position and
            // station conversions then always return 0.0.
            get => this.HorizontalAlignmentElementList.Count == 0 ? 0.0 : this.HorizontalAlignmentElementList[0].FromStation;
        }

        /// <summary>
        /// The station of the end of the alignment.
        /// </summary>
        /// <value>
        /// The end station.
        /// </value>
        public double EndStation
        {
            // The end station is taken from the last element, so the list is assumed ordered by
            // station.
            get => this.HorizontalAlignmentElementList.Count == 0 ? 0.0 : this.HorizontalAlignmentElementList[this.HorizontalAlignmentElementList.Count - 1].ToStation;
        }

        /// <summary>
        /// Method to compute the alignment position represented by a station value.
        /// </summary>
        /// <param name="station">The station.</param>
        /// <returns><see cref="double"/> the position.</returns>
        public double ComputePositionFromStation(double station)
        {
            double startStation = this.StartStation;
            double endStation = this.EndStation;

            // A zero-length alignment would divide by zero; below 1e-12 the position is reported
            // as 0.0 instead.
            double denominator = endStation - startStation;
            // Example: start 100, end 300, station 250 gives (250 - 100) / 200 = 0.75; station 400
            // gives 1.5, clamped to 1.0.
            return Math.Abs(denominator) < 1e-12 ? 0.0 : NormalisePosition((station - startStation) / denominator);
        }

        /// <summary>
        /// Method to compute the alignment station represented by a position value.
        /// </summary>
        /// <param name="position">The position along the alignment.</param>
        /// <returns><see cref="double"/> the station.</returns>
        public double ComputeStationFromPosition(double position)
        {
            // Unlike the inverse conversion, out-of-range input is rejected here rather than
            // clamped; 0.0 and 1.0 themselves are accepted.
            if (position > 1.0 || position < 0.0) {
                throw new System.ArgumentException("the position must be inside the interval [0.0 ; 1.0].");
            }

            double startStation = this.StartStation;
            double endStation = this.EndStation;

            // Example: start 100, end 300, position 0.25 gives 100 + 0.25 * 200 = 150. A
            // degenerate alignment returns 0.0, not its start station.
            return Math.Abs((startStation - endStation)) < 1e-12 ? 0.0 : (startStation + position * (endStation - startStation));
        }

        private static double NormalisePosition(double position)
        {
            // Clamps the ratio into [0.0, 1.0] so stations before the start or past the end map to
            // the ends of the alignment.
            if (position < 0.0)
                position = 0.0;
            if (position > 1.0)
                position = 1.0;
            return position;
        }

        public enum CalcOption
        {
            UsingStep,
            UsingChordHeight,
        }
    }
}
