/*
 * Builds the outline geometry for a single course point. It scales the point's full-image center
 * and the base radius of 21 to canvas coordinates by multiplying both by the scale factor. The
 * point type picks the shape: a circle for a middle point, a triangle of three lines for a start,
 * two concentric circles for a finish, and an empty group for any other type.
 */
namespace ObriRio.GeometryDrawing
{
    using System.Windows;
    using System.Windows.Media;
    public static class GeometryPointShape
    {
        public static GeometryGroup GetShapeGeometries(IGeographyPoint geoPoint, double scaleFactor)
        {
            GeometryGroup geometries = new GeometryGroup();
            double centerX = geoPoint.Center.X * scaleFactor;
            double centerY = geoPoint.Center.Y * scaleFactor;
            // Full-size radius. On the canvas it becomes 21 times the scale factor, for example
            // 10.5 at scale 0.5, and it stays 21 when the factor is not positive.
            double radius = 21;

            if(scaleFactor > 0)
            {
                radius *= scaleFactor;
            }
            
            switch(geoPoint.PointType)
            {
                case GeographyPointTypes.MiddlePoint:
                    geometries.Children.Add(new EllipseGeometry() { Center = new Point(centerX, centerY), RadiusX = radius, RadiusY = radius });
                    break;
                case GeographyPointTypes.StartPoint:
                    // The apex sits above the center and the base below it, because canvas y grows
                    // downward.
                    double p1x = centerX;
                    double p1y = centerY - radius;
                    double p2x = centerX + radius;
                    double p2y = centerY + radius;
                    double p3x = centerX - radius;
                    double p3y = centerY + radius;
                    geometries.Children.Add(new LineGeometry() { StartPoint = new Point(p1x, p1y), EndPoint = new Point(p2x, p2y) });
                    geometries.Children.Add(new LineGeometry() { StartPoint = new Point(p2x + scaleFactor, p2y - scaleFactor), EndPoint = new Point(p3x - scaleFactor, p3y - scaleFactor) });
                    geometries.Children.Add(new LineGeometry() { StartPoint = new Point(p3x, p3y), EndPoint = new Point(p1x + scaleFactor, p1y) });
                    break;
                case GeographyPointTypes.FinishPoint:
                    geometries.Children.Add(new EllipseGeometry() { Center = new Point(centerX, centerY), RadiusX = radius, RadiusY = radius });
                    // The inner ring of a finish has half the outer radius, for example 10.5
                    // inside 21 at scale 1.
                    geometries.Children.Add(new EllipseGeometry() { Center = new Point(centerX, centerY), RadiusX = radius / 2, RadiusY = radius / 2 });
                    break;
            }

            return geometries;
        }
    }
}
