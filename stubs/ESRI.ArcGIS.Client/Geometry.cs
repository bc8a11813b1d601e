// 替身：代替 ESRI ArcGIS 客户端 API 的几何类型；地图单位为米。
using System.Collections.Generic;

namespace ESRI.ArcGIS.Client.Geometry
{
    /// <summary>
    /// Unlike the ArcGIS SpatialReference, which carries a WKID, this stub holds no data.
    /// </summary>
    public class SpatialReference
    {
    }

    public abstract class Geometry
    {
        public SpatialReference SpatialReference { get; set; }
    }

    public class MapPoint : Geometry
    {
        public MapPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
        public double X { get; }
        public double Y { get; }
    }

    //线：依次连接的点
    public class Polyline : Geometry
    {
        public List<MapPoint> Path { get; } = new List<MapPoint>();
    }

    //面：闭合的边界点
    public class Polygon : Geometry
    {
        public List<MapPoint> Ring { get; } = new List<MapPoint>();
    }
}
