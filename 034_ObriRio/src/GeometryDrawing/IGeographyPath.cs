/*
 * Exposes one course as the sequence of points drawn in order.
 */
namespace ObriRio.GeometryDrawing
{
    using System.Collections.Generic;
    public interface IGeographyPath
    {
        IEnumerable<IGeographyPoint> GeoPoints { get; }
    }
}
