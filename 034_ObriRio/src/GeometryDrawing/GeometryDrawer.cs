/*
 * Renders course points onto a WPF canvas, scaled by the canvas's actual width relative to the map
 * image width. DrawCoursesToCanvas first empties the canvas. For each path it asks
 * GeometryPointShape for every point's outline and gathers them all into one GeometryGroup, which
 * a single magenta Path strokes and which is added to the canvas last. Points other than starts
 * and finishes also get a bold TextBlock label beside them. For each consecutive pair of points it
 * derives center points from the shapes and passes them, with the padded radius, to
 * MathHelper.GetLineBetweenControlpoints.
 */
namespace ObriRio.GeometryDrawing
{
    using ObriRio.GeometryDrawer.Properties;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    public class GeometryDrawer
    {
        public const double FULL_SIZE_RADIUS = 21.0;
        /// <summary>
        /// Padded radius, stroke and font size are full-image sizes that DrawCoursesToCanvas
        /// multiplies by the scale factor when that factor is positive.
        /// </summary>
        private const double FULL_SIZE_PADDED_RADIOUS = 24.0;
        private const double FULL_SIZE_STROKE_THICKNESS = 3.0;
        private const double FULL_SIZE_FONT_SIZE = 16.0;

        /// <summary>
        /// Direction in degrees from a middle point's center to its label's top-left corner; since
        /// y grows downward, 35 puts the label below and to the right of the circle.
        /// </summary>
        private const double _imagePadAngle = 35.0;

        /// <summary>
        /// Canvas that receives every shape path and label; ClearCanvas empties it before each
        /// redraw.
        /// </summary>
        private Canvas _mapCanvas;

        public GeometryDrawer(Canvas mapCanvas)
        {
            _mapCanvas = mapCanvas;
        }

        public void DrawCoursesToCanvas(IEnumerable<IGeographyPath> geoPaths, double imageWidth)
        {
            // Clearing first means a redraw replaces the previous courses instead of adding to
            // them, and the canvas is left empty even when the early return below fires.
            ClearCanvas();

            // A NaN ActualWidth cannot yield a scale factor, so nothing is drawn.
            if (double.IsNaN(_mapCanvas.ActualWidth))
            {
                return;
            }

            // Example: a canvas 800 wide showing a 1600-wide image gives 0.5, so the padded radius
            // becomes 12, the stroke 1.5 and label fonts 8.
            double scaleFactor = _mapCanvas.ActualWidth / imageWidth; 

            double paddedRadius = FULL_SIZE_PADDED_RADIOUS;
            // Stroke stays 0 when the scale factor is not positive, so the shapes are then built
            // but drawn with no visible outline.
            double strokeThickness = 0.0;

            if (scaleFactor > 0)
            {
                paddedRadius *= scaleFactor;
                strokeThickness = FULL_SIZE_STROKE_THICKNESS * scaleFactor;
            }

            SolidColorBrush lineBrush = new SolidColorBrush()
            {
                Color = Colors.Magenta,
                Opacity = 0.8
            };

            // One group collects the shapes of every point of every path, so a single Path and
            // brush draws them all.
            GeometryGroup lineGeometries = new GeometryGroup();

            Path geoLinesPath = new Path()
            {
                Stroke = lineBrush,
                StrokeThickness = strokeThickness,
                Data = lineGeometries,
            };

            //Convert the GeoDefinitions into canvas geometries 
            foreach (IGeographyPath geoPath in geoPaths)
            {
                IGeographyPoint prevGeoPoint = null;
                int count = 0;
                foreach (IGeographyPoint geoPoint in geoPath.GeoPoints)
                {
                    // Undefined points yield an empty group, which is still added.
                    GeometryGroup shapeGeometry = GeometryPointShape.GetShapeGeometries(geoPoint, scaleFactor);
                    lineGeometries.Children.Add(shapeGeometry);

                    // Compute Line From Prev To Current Point
                    if (prevGeoPoint != null && geoPoint != null)
                    {
                        // The previous point's shape is rebuilt rather than kept, because only its
                        // geometry children are needed to find its center.
                        GeometryGroup lastShapeGeometry = GeometryPointShape.GetShapeGeometries(prevGeoPoint, scaleFactor);
                        Point prevControlPoint = new Point();
                        Point controlPoint = new Point();
                        switch (prevGeoPoint.PointType)
                        {
                            case GeographyPointTypes.StartPoint:
                                // A start triangle has three LineGeometry children; the mean of
                                // their start points serves as its center.
                                LineGeometry l1 = ((System.Windows.Media.LineGeometry)lastShapeGeometry.Children[0]); 
                                LineGeometry l2 = ((System.Windows.Media.LineGeometry)lastShapeGeometry.Children[1]);
                                LineGeometry l3 = ((System.Windows.Media.LineGeometry)lastShapeGeometry.Children[2]);
                                prevControlPoint = MathHelper.GetTriangleCenter(l1.StartPoint.X, l2.StartPoint.X, l3.StartPoint.X, l1.StartPoint.Y, l2.StartPoint.Y, l3.StartPoint.Y);
                                break;
                            case GeographyPointTypes.MiddlePoint:
                                // The single circle of a middle point and the outer ring of a
                                // finish are both at index 0, so their Center is the point's
                                // scaled center.
                                prevControlPoint = ((EllipseGeometry)lastShapeGeometry.Children[0]).Center;
                                break;
                            case GeographyPointTypes.FinishPoint:
                                prevControlPoint = ((EllipseGeometry)lastShapeGeometry.Children[0]).Center;
                                break;
                        }
                        switch (geoPoint.PointType)
                        {
                            case GeographyPointTypes.MiddlePoint:
                                controlPoint = ((EllipseGeometry)shapeGeometry.Children[0]).Center;
                                break;
                            case GeographyPointTypes.FinishPoint:
                                controlPoint = ((EllipseGeometry)shapeGeometry.Children[0]).Center;
                                break;
                        }
                        // Computes the segment between the two centers, trimmed by the padded
                        // radius at each end.
                        MathHelper.GetLineBetweenControlpoints(prevControlPoint, controlPoint, paddedRadius);
                    }

                    // Draw Name
                    if(geoPoint.PointType != GeographyPointTypes.StartPoint
                        && geoPoint.PointType != GeographyPointTypes.FinishPoint)
                    {
                        double x = geoPoint.Center.X * scaleFactor;
                        double y = geoPoint.Center.Y * scaleFactor;

                        /* Placing the text block beside the circle 
                         * we just drew */
                        System.Windows.Point index = new System.Windows.Point(
                            x + (paddedRadius * Math.Cos(_imagePadAngle * MathHelper.Deg2Rad)), 
                            y + (paddedRadius * Math.Sin(_imagePadAngle * MathHelper.Deg2Rad)));

                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = geoPoint.Name;
                        textBlock.Foreground = lineBrush;
                        textBlock.FontSize = FULL_SIZE_FONT_SIZE;
                        // The font keeps its full size when the scale factor is not positive.
                        if (scaleFactor > 0)
                        {
                            textBlock.FontSize = FULL_SIZE_FONT_SIZE * scaleFactor;
                        }
                        textBlock.FontWeight = FontWeights.Bold;
                        // Labels are added before the Path, so the shapes render above them.
                        _mapCanvas.Children.Add(textBlock);
                        Canvas.SetLeft(textBlock, index.X);
                        Canvas.SetTop(textBlock, index.Y);
                    }

                    prevGeoPoint = geoPoint;
                    count++;
                }
            }

            //Draw the circles
            _mapCanvas.Children.Add(geoLinesPath);
        }

        /// <summary>
        /// Clear the Canvas. Remove previous drawings.
        /// </summary>
        public void ClearCanvas()
        {
            // With no canvas, clearing does nothing.
            if(_mapCanvas == null)
            {
                return; 
            }
            if (_mapCanvas.Children.Count > 0)
            {
                // When the first child is a Path, the children of its geometry group are removed
                // as well as the Path itself.
                if (_mapCanvas.Children[0] is Path)
                {
                    GeometryGroup geoGroup1 = (_mapCanvas.Children[0] as Path).Data as GeometryGroup;
                    geoGroup1.Children.Clear();
                }
                _mapCanvas.Children.Clear();
            }
        }
    }
}
