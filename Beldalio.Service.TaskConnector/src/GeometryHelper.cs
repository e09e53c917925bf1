/*
 * Wraps geometry calls on the DCM_NDAPI singleton: tessellating extrusions, triangulating bounded
 * surfaces, computing station numbers along a line string and reading parabola parameters, plus a
 * bulge computation that calls nothing native. The tessellation, triangulation and station-number
 * wrappers share one pattern. A zero return hands back the out value. The codes -3, -4 and -5
 * become NoCurrentBinder, NoActiveModel and InvalidParam, any other nonzero code becomes
 * UnknownError, and the result is thrown as an Exception built from that ErrorCode. The two
 * parabola wrappers instead report failure by returning false.
 */
using System.Collections.Generic;
using Cyvovo.Beldalio.NDAPI;
using Cyvovo.Beldalio.Service;
using Cyvovo.Beldalio.Service.Geometry;

namespace Beldalio.Service.TaskConnector
{
    public static class GeometryHelper
    {
        /// <summary>
        /// The native call takes chordHeight before fillEdnds, the reverse of this method's
        /// parameter order, so keep the arguments in that order when editing.
        /// </summary>
        public static TriangleSet Tesselate(NDAPI_ExtrusionSolid extrusion, bool fillEdnds, double chordHeight)
        {
            TriangleSet triangleSet;
            int errorCode = DCM_NDAPI.Instance.TesselateExtrusion(extrusion, chordHeight, fillEdnds, out triangleSet);
            if (errorCode == 0)
                return triangleSet;


            ErrorCode hr;
            switch (errorCode)
            {
                case -3:
                    hr = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    hr = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    hr = ErrorCode.InvalidParam;
                    break;

                default:
                    hr = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(hr);
        }

        public static TriangleSet Triangulate(NDAPI_BoundedSurface surface)
        {
            TriangleSet triangleSet;
            int errorCode = DCM_NDAPI.Instance.TriangulateBoundedSurface(surface, out triangleSet);
            if (errorCode == 0)
                return triangleSet;


            ErrorCode hr;
            switch (errorCode)
            {
                case -3:
                    hr = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    hr = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    hr = ErrorCode.InvalidParam;
                    break;

                default:
                    hr = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(hr);
        }


        /// <summary>
        /// Only the task's TaskGUID is taken from task; it is passed alongside a newly constructed
        /// AlignmentGeometryDescription with default contents, and tolerance defaults to 0.000001.
        /// </summary>
        public static List<KeyValuePair<double, Point>> ComputeStationNumbers(Alignment task, NDAPI_LineString lineString, double tolerance = 0.000001)
        {
            AlignmentGeometryDescription geometry = new AlignmentGeometryDescription();
            List<KeyValuePair<double, Point>> lstnumbers;
            int errorCode = DCM_NDAPI.Instance.ComputeStationNumbers(task.TaskGUID, geometry, tolerance, lineString, out lstnumbers);
            if (errorCode == 0)
                return lstnumbers;


            ErrorCode hr;
            switch (errorCode)
            {
                case -3:
                    hr = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    hr = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    hr = ErrorCode.InvalidParam;
                    break;

                default:
                    hr = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(hr);
        }


        /// <summary>
        /// Overload for a caller-supplied geometry: it passes new System.Guid() rather than a
        /// task's GUID, with the same tolerance default and error mapping as the task overload.
        /// </summary>
        public static List<KeyValuePair<double, Point>> ComputeStationNumbers(AlignmentGeometryDescription alignmentGeometry, NDAPI_LineString lineString, double tolerance = 0.000001)
        {
            List<KeyValuePair<double, Point>> lstnumbers;
            int errorCode = DCM_NDAPI.Instance.ComputeStationNumbers(new System.Guid(), alignmentGeometry, tolerance, lineString, out lstnumbers);
            if (errorCode == 0)
                return lstnumbers;


            ErrorCode hr;
            switch (errorCode)
            {
                case -3:
                    hr = ErrorCode.NoCurrentBinder;
                    break;
                case -4:
                    hr = ErrorCode.NoActiveModel;
                    break;
                case -5:
                    hr = ErrorCode.InvalidParam;
                    break;

                default:
                    hr = ErrorCode.UnknownError;
                    break;
            }
            throw new Exception(hr);
        }

         

        /// <summary>
        /// Both outs are preset to 0.0 and true so they hold defined values when the native call
        /// fails and false is returned; on success the native call overwrites them through ref.
        /// </summary>
        public static bool GetParabolaParameters(Point start, Point pi, Point end, out double focalLength, out bool convex)
        {
            focalLength = 0.0;
            convex = true;
            int errorCode = DCM_NDAPI.Instance.GetParabolaParameters(start, pi, end, ref focalLength, ref convex);
            if (errorCode == 0)
                return true;
            return false;
        }

        /// <summary>
        /// radius is preset to 0.0, so a failed call returns false with radius still 0.0.
        /// </summary>
        public static bool GetRadiusOfParabola(Point start, Point pi, Point end, out double radius)
        {
            radius = 0.0;
            int errorCode = DCM_NDAPI.Instance.GetRadiusOfParabola(start, pi, end, ref radius);
            if (errorCode == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Turns an arc from (x1,y1) to (x2,y2) with signed radius rad into a bulge, the sagitta
        /// divided by half the chord. It returns 0 when rad is 0, and also when |rad| is shorter
        /// than half the chord, because no circle of that radius reaches both ends. overhalfcircle
        /// picks the major arc, and the sign of rad carries over to the bulge.
        /// </summary>
        public static double RadiusToBulge(double x1, double y1, double x2, double y2, double rad, bool overhalfcircle)
        {
            double dx;
            double dy;
            double chorddist;
            double bulge = 0.0;
            double centreOffset = 0.0;
            double sagitta = 0.0;
            double halfchordlength = 0.0;
            double radabs = 0.0;
            if (rad != 0)
            {
                dx = x1 - x2;
                dy = y1 - y2;
                chorddist = System.Math.Sqrt(dx * dx + dy * dy);
                halfchordlength = chorddist / 2.0;
                radabs = System.Math.Abs(rad);
                // Within 1e-6 the radius equals half the chord, so the centre lies on the chord
                // and the offset is 0; for example, chord 10 with radius 5 gives sagitta 5 and
                // bulge 5/5 = 1.
                if (System.Math.Abs(radabs - halfchordlength) < 0.000001)
                    centreOffset = 0.0;
                else if (radabs > halfchordlength)
                    centreOffset = System.Math.Sqrt(rad * rad - halfchordlength * halfchordlength);
                else
                    return 0.0;

                // Example: chord 8 and radius 5 give a centre offset of 3; a minor arc gives
                // (5-3)/4 = 0.5 and a major arc gives (5+3)/4 = 2.0.
                if (overhalfcircle)
                    sagitta = System.Math.Abs(radabs + centreOffset);
                else
                    sagitta = System.Math.Abs(radabs - centreOffset);

                // Guards the division: when both endpoints coincide, halfchordlength is 0 and the
                // bulge stays 0.
                if (chorddist != 0)
                    bulge = sagitta / halfchordlength;

                // A negative radius flips the sign; for example, rad -5 on a chord of 8 with a
                // minor arc gives -0.5.
                if (rad < 0)
                    bulge *= -1;
            }
            return bulge;
        }
    }
}
