/*
 * Describes one course point: its center in full-image pixels, whether it is a start, middle or
 * finish point, and its label.
 */
namespace ObriRio.GeometryDrawing
{
    using System.Windows;
    public interface IGeographyPoint
    {
        Point Center { get; set; }

        GeographyPointTypes PointType { get; set;  }

        string Name { get; set; }
    }

    public enum GeographyPointTypes
    {
        Undefined = 0, 
        MiddlePoint = 1, 
        StartPoint = 2, 
        FinishPoint = 3, 
    }

}
