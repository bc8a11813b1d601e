// 替身：代替 ESRI ArcGIS 客户端 API 的 RouteTask 及其调用的 ArcGIS Server 网络分析服务（NAServer）。
// 不访问网络，由输入自行计算：点与点之间沿直线、以固定车速行驶（地图单位为米）；
// 离某段直线很近的障碍点挡住去路，这段路从障碍点的另一侧绕过。
// 和服务器调用一样，结果稍后在界面线程上返回；计算出错时改为引发 Failed。
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using ESRI.ArcGIS.Client.Geometry;

namespace ESRI.ArcGIS.Client.Tasks
{
    public class RouteTask
    {
        //固定车速：每分钟500米（30千米/小时）
        private const double MetersPerMinute = 500;
        //障碍点离路线小于此距离（米）时挡住路线
        private const double BarrierRadius = 100;
        //服务范围多边形的边数
        private const int AreaSides = 36;
        //等待返回的求解；取消时清空
        private object pending;

        //服务地址只标明求解的种类，而种类由调用的方法决定，所以这里不用它
        public RouteTask(string url)
        {
        }

        public bool IsBusy => pending != null;
        public event EventHandler<RouteEventArgs> SolveCompleted;
        public event EventHandler<RouteEventArgs> SolveClosestFacilityCompleted;
        public event EventHandler<RouteEventArgs> SolveServiceAreaCompleted;
        public event EventHandler<TaskFailedEventArgs> Failed;

        public void CancelAsync()
        {
            pending = null;
        }

        public void SolveAsync(RouteParameters parameters)
        {
            Solve(() => Route(parameters), e => SolveCompleted?.Invoke(this, e));
        }

        public void SolveClosestFacilityAsync(RouteClosestFacilityParameters parameters)
        {
            Solve(() => ClosestFacility(parameters), e => SolveClosestFacilityCompleted?.Invoke(this, e));
        }

        public void SolveServiceAreaAsync(RouteServiceAreaParameters parameters)
        {
            Solve(() => ServiceArea(parameters), e => SolveServiceAreaCompleted?.Invoke(this, e));
        }

        #region 异步返回
        //按请求时的输入求解，稍后在界面线程上返回结果或错误；其间取消的求解不再返回
        private void Solve(Func<RouteEventArgs> solve, Action<RouteEventArgs> completed)
        {
            object request = new object();
            pending = request;
            RouteEventArgs result = null;
            Exception error = null;
            try
            {
                // The whole solve runs on the calling thread before the Async method returns, and
                // only the event is deferred. The ArcGIS task instead returns at once and solves
                // on the server.
                result = solve();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
            {
                // A later request or CancelAsync replaces pending, so this older result is dropped
                // without raising any event.
                if (pending != request)
                    return;
                pending = null;
                if (error != null)
                    Failed?.Invoke(this, new TaskFailedEventArgs(error));
                else
                    completed(result);
            }));
        }
        #endregion

        #region 求解
        //最佳路径：按停靠点的顺序，FindBestSequence 时重排顺序
        private static RouteEventArgs Route(RouteParameters parameters)
        {
            List<Graphic> stops = parameters.Stops.Graphics.ToList();
            if (parameters.FindBestSequence)
                stops = BestSequence(stops, parameters.PreserveLastStop);
            RouteEventArgs result = new RouteEventArgs();
            result.RouteResults.Add(Result(stops, parameters.Barriers.Graphics, parameters.OutSpatialReference));
            return result;
        }

        //最近设施点：每个事件点前往中断时间内最近的若干设施点，一个设施点一条路线，RouteID 按返回顺序从1编号
        private static RouteEventArgs ClosestFacility(RouteClosestFacilityParameters parameters)
        {
            RouteEventArgs result = new RouteEventArgs();
            foreach (Graphic incident in parameters.Incidents)
                result.RouteResults.AddRange(parameters.Facilities
                    .Select(facility => Result(new List<Graphic>() { incident, facility }, parameters.Barriers, parameters.OutSpatialReference))
                    .Where(route => route.Directions.TotalDriveTime <= parameters.DefaultCutoff)
                    .OrderBy(route => route.Directions.TotalDriveTime)
                    .Take(parameters.DefaultTargetFacilityCount));
            // Throwing here lets Solve report an empty result through Failed rather than
            // SolveClosestFacilityCompleted.
            if (result.RouteResults.Count == 0)
                throw new InvalidOperationException("No facility was found within the cutoff.");
            for (int i = 0; i < result.RouteResults.Count; i++)
                result.RouteResults[i].Directions.RouteID = i + 1;
            return result;
        }

        //服务范围：每个设施点、每个中断值一个多边形，半径为该时间内以固定车速行驶的路程
        private static RouteEventArgs ServiceArea(RouteServiceAreaParameters parameters)
        {
            // DefaultBreaks "5,10" gives two circles per facility, with radii of 2500 m and 5000
            // m. Each ring has 37 points because the point at 360° repeats the first one.
            double[] breaks = parameters.DefaultBreaks.Split(',').Select(value => Convert.ToDouble(value)).ToArray();
            RouteEventArgs result = new RouteEventArgs();
            foreach (Graphic facility in parameters.Facilities)
            {
                MapPoint center = (MapPoint)facility.Geometry;
                foreach (double minutes in breaks)
                {
                    Polygon area = new Polygon() { SpatialReference = parameters.OutSpatialReference };
                    for (int i = 0; i <= AreaSides; i++)
                    {
                        double angle = 2 * Math.PI * i / AreaSides;
                        area.Ring.Add(new MapPoint(center.X + minutes * MetersPerMinute * Math.Cos(angle), center.Y + minutes * MetersPerMinute * Math.Sin(angle)));
                    }
                    result.ServiceAreaPolygons.Add(new Graphic() { Geometry = area });
                }
            }
            return result;
        }
        #endregion

        #region 路线
        //从第一个停靠点起每次前往最近的下一个停靠点；PreserveLastStop 时最后一个停靠点留在最后
        private static List<Graphic> BestSequence(List<Graphic> stops, bool preserveLastStop)
        {
            List<Graphic> rest = stops.Skip(1).ToList();
            Graphic last = preserveLastStop ? rest.LastOrDefault() : null;
            rest.Remove(last);
            List<Graphic> order = new List<Graphic>() { stops[0] };
            while (rest.Count > 0)
            {
                MapPoint current = (MapPoint)order[order.Count - 1].Geometry;
                // Stops are ordered greedily by nearest neighbour. For example, stops at (0,0),
                // (900,0) and (100,0) become (0,0), (100,0), (900,0).
                Graphic next = rest.OrderBy(stop => Distance(current, (MapPoint)stop.Geometry)).First();
                order.Add(next);
                rest.Remove(next);
            }
            if (last != null)
                order.Add(last);
            return order;
        }

        //经过各停靠点的路线，导引为：出发，每段路程一条（到达的停靠点名），到达
        private static RouteResult Result(List<Graphic> stops, IEnumerable<Graphic> barriers, SpatialReference spatialReference)
        {
            List<MapPoint> barrierPoints = barriers.Select(barrier => barrier.Geometry).OfType<MapPoint>().ToList();
            Polyline line = new Polyline() { SpatialReference = spatialReference };
            line.Path.Add((MapPoint)stops[0].Geometry);
            DirectionsFeatureSet directions = new DirectionsFeatureSet() { RouteName = Name(stops[0]) + " - " + Name(stops[stops.Count - 1]) };
            directions.Features.Add(Direction("Start at " + Name(stops[0]), 0));
            for (int i = 1; i < stops.Count; i++)
            {
                List<MapPoint> leg = Leg((MapPoint)stops[i - 1].Geometry, (MapPoint)stops[i].Geometry, barrierPoints);
                double meters = 0;
                for (int j = 1; j < leg.Count; j++)
                    meters += Distance(leg[j - 1], leg[j]);
                line.Path.AddRange(leg.Skip(1));
                directions.Features.Add(Direction("Drive to " + Name(stops[i]), meters));
                directions.TotalLength += meters / 1000;
                directions.TotalDriveTime += meters / MetersPerMinute;
            }
            directions.Features.Add(Direction("Finish at " + Name(stops[stops.Count - 1]), 0));
            return new RouteResult() { Route = new Graphic() { Geometry = line }, Directions = directions };
        }

        //一段路程的折点：沿直线行驶，挡在直线上的障碍点从其另一侧绕过
        private static List<MapPoint> Leg(MapPoint from, MapPoint to, List<MapPoint> barriers)
        {
            double dx = to.X - from.X, dy = to.Y - from.Y, length = Math.Sqrt(dx * dx + dy * dy);
            List<MapPoint> leg = new List<MapPoint>() { from };
            if (length > 0)
                foreach (MapPoint barrier in barriers.OrderBy(b => (b.X - from.X) * dx + (b.Y - from.Y) * dy))
                {
                    //沿路线的距离和偏向左侧的距离
                    double along = ((barrier.X - from.X) * dx + (barrier.Y - from.Y) * dy) / length;
                    double side = ((barrier.Y - from.Y) * dx - (barrier.X - from.X) * dy) / length;
                    if (along > 0 && along < length && Math.Abs(side) < BarrierRadius)
                    {
                        // For an eastward leg, a barrier 50 m north of the line (side 50) is
                        // passed at a point 200 m south of the barrier, which is 150 m south of
                        // the line.
                        double shift = (side >= 0 ? -2 : 2) * BarrierRadius / length;
                        leg.Add(new MapPoint(barrier.X - dy * shift, barrier.Y + dx * shift));
                    }
                }
            leg.Add(to);
            return leg;
        }

        //一条导引：length 为千米，time 为分钟
        private static Graphic Direction(string text, double meters)
        {
            Graphic direction = new Graphic();
            direction.Attributes["text"] = text;
            // These are stored as decimal, while TotalLength and TotalDriveTime stay double.
            direction.Attributes["length"] = (decimal)(meters / 1000);
            direction.Attributes["time"] = (decimal)(meters / MetersPerMinute);
            return direction;
        }

        private static string Name(Graphic graphic)
        {
            object name;
            return graphic.Attributes.TryGetValue("Name", out name) ? Convert.ToString(name) : "";
        }

        private static double Distance(MapPoint a, MapPoint b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }
        #endregion
    }
}
