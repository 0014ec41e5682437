/*
 * Supplies the plane geometry the drawer needs: degree–radian conversion, the centroid of a
 * triangle, the angle between two points, and where a line meets a circle.
 * GetLineBetweenControlpoints makes two FindLineCircleIntersection calls, one around each
 * endpoint, to turn a center-to-center line into a segment that starts and ends on circles of the
 * given radius around those centers.
 */
namespace ObriRio.GeometryDrawing
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    public static class MathHelper
    {
        /// <summary>
        /// Multiply radians by Rad2Deg (about 57.296) to get degrees, or multiply degrees by
        /// Deg2Rad to get radians.
        /// </summary>
        public const double Rad2Deg = 180.0 / Math.PI;
        public const double Deg2Rad = Math.PI / 180.0;

        /// <summary>
        /// Returns the points of intersection of a circle and a line.
        /// returns info about the intersection.  
        /// 0 points of intersection = false;
        /// 1 points of intersection = true;
        /// 2 points of intersection = true; 
        /// </summary>
        /// <param name="cx">The x-coord of the circle's center.</param>
        /// <param name="cy">The y-coord of the circle's center.</param>
        /// <param name="radius">The radius of the circle.</param>
        /// <param name="point1">The first point on the line.</param>
        /// <param name="point2">The second point on the line.</param>
        /// <param name="intersection1">The first intersection point (if any).</param>
        /// <param name="intersection2">The second intersection point (if any).</param>
        public static bool FindLineCircleIntersection(
            double cx, double cy, double radius,
            Point point1, Point point2,
            out Point intersection1, out Point intersection2)
        {
            bool isIntersect = false;
            double dx, dy, A, B, C, det, t;

            // The line is point1 + t·(dx, dy) with unbounded t, so intersections beyond either
            // endpoint count too.
            dx = point2.X - point1.X;
            dy = point2.Y - point1.Y;

            A = dx * dx + dy * dy;

            // subst -> f(t) = (point1.X + t*dx - cx)^2 + (point1.Y + t*dy - cy)^2 - r^2 = 0
            
            B = 2 * (dx * (point1.X - cx) + dy * (point1.Y - cy));
            C = (point1.X - cx) * (point1.X - cx) +
                (point1.Y - cy) * (point1.Y - cy) -
                radius * radius;

            // Solve quadratic
            det = B * B - 4 * A * C;
            // A near-zero A means point1 and point2 coincide and give no direction, and a negative
            // discriminant means the line misses the circle; outputs that are not set are NaN
            // points.
            if ((A <= 0.0000001) || (det < 0))
            {
                // No real solutions.
                intersection1 = new Point(double.NaN, double.NaN);
                intersection2 = new Point(double.NaN, double.NaN);
                isIntersect = false;
            }
            else if (det == 0)
            {
                // One solution.
                t = -B / (2 * A);
                // Reached only when det is exactly zero, the tangent case; the second output stays
                // NaN.
                intersection1 = new Point(point1.X + t * dx, point1.Y + t * dy);
                intersection2 = new Point(double.NaN, double.NaN);
                isIntersect = true;
            }
            else
            {
                // Two solutions.
                t = (float)((-B + Math.Sqrt(det)) / (2 * A));
                // Example: a circle at (0,0) with radius 1 and a line from (0,0) to (4,0) give
                // A=16, B=0, C=-1 and det=64, so t=±0.25 and the intersections are (1,0) then
                // (-1,0).
                intersection1 =
                    new Point(point1.X + t * dx, point1.Y + t * dy);

                t = (float)((-B - Math.Sqrt(det)) / (2 * A));
                intersection2 =
                    new Point(point1.X + t * dx, point1.Y + t * dy);
                isIntersect = true;
            }
            return isIntersect;
        }

        /// <summary>
        /// Calculates the Angle between two points on a Plane with origin North West
        /// </summary>        
        public static double Angle(Point start, Point end)
        {
            // Atan2 yields -180 to 180 degrees; with y growing downward, (0,0) to (0,10) gives 90
            // and (0,0) to (10,0) gives 0.
            return Math.Atan2(end.Y - start.Y, end.X - start.X) * Rad2Deg;
        }

        /// <summary>
        /// Generates a LineGeometries between two circles
        /// </summary>        
        public static Geometry GetLineBetweenControlpoints(Point p1, Point p2, double radius)
        {
            Geometry retLineGeometry = null;
            // Both tests must succeed; coincident points, or a line that misses either circle,
            // leave the result null.
            if (MathHelper.FindLineCircleIntersection(p1.X, p1.Y, radius, p1, p2, out Point start1, out Point start2)
                && MathHelper.FindLineCircleIntersection(p2.X, p2.Y, radius, p1, p2, out Point end1, out Point end2))
            {
                double startX = 0;
                double startY = 0;

                double endX = 0;
                double endY = 0;

                // Only X is compared. When p2 lies left of p1, the start is the leftmost
                // intersection on p1's circle and the end the rightmost on p2's; otherwise it is
                // the reverse, so each end faces the other point.
                if (p2.X < p1.X)
                {
                    if (start1.X < start2.X)
                    {
                        startX = start1.X;
                        startY = start1.Y;
                    }
                    else
                    {
                        startX = start2.X;
                        startY = start2.Y;
                    }

                    if (end1.X > end2.X)
                    {
                        endX = end1.X;
                        endY = end1.Y;
                    }
                    else
                    {
                        endX = end2.X;
                        endY = end2.Y;
                    }
                }
                else
                {
                    // Example: p1 (0,0), p2 (100,0) and radius 24 give start intersections (24,0)
                    // and (-24,0) and end intersections (124,0) and (76,0), which yields the
                    // segment (24,0) to (76,0).
                    if (start1.X < start2.X)
                    {
                        startX = start2.X;
                        startY = start2.Y;
                    }
                    else
                    {
                        startX = start1.X;
                        startY = start1.Y;
                    }
                    
                    if (end1.X < end2.X)
                    {
                        endX = end1.X;
                        endY = end1.Y;
                    }
                    else
                    {
                        endX = end2.X;
                        endY = end2.Y;
                    }
                }

                retLineGeometry = new LineGeometry()
                {
                    StartPoint = new Point(startX, startY),
                    EndPoint = new Point(endX, endY)
                };
            }

            return retLineGeometry;
        }

        /// <summary>
        /// Returns the center Point of a triangle
        /// </summary>        
        public static Point GetTriangleCenter(double x1, double x2, double x3, double y1, double y2, double y3)
        {
            // Centroid: the mean of the three vertices, with all three x values passed before the
            // y values.
            double midXPoint = (x1 + x2 + x3) / 3;
            double midYPoint = (y1 + y2 + y3) / 3;
            return new Point(midXPoint, midYPoint);
        }
    }
}
