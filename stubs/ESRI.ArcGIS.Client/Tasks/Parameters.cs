// 替身：代替 ESRI ArcGIS 客户端 API 中网络分析任务的参数、结果与事件参数，只含程序用到的成员。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.Client.Geometry;

namespace ESRI.ArcGIS.Client.Tasks
{
    //要素图层返回的字段名
    public class OutFields : List<string>
    {
    }

    public enum FacilityReturnType
    {
        NoGeometry
    }

    public enum FacilityTravelDirection
    {
        TravelDirectionToFacility
    }

    public class RouteParameters
    {
        public GraphicsLayer Stops { get; set; }
        public GraphicsLayer Barriers { get; set; }
        public SpatialReference OutSpatialReference { get; set; }
        /// <summary>
        /// The stub RouteTask reads only Stops, Barriers, OutSpatialReference, FindBestSequence and
        /// PreserveLastStop, so ReturnDirections and PreserveFirstStop have no effect here, while
        /// the ArcGIS service applies them.
        /// </summary>
        public bool ReturnDirections { get; set; }
        public bool FindBestSequence { get; set; }
        public bool PreserveFirstStop { get; set; }
        public bool PreserveLastStop { get; set; }
    }

    public class RouteClosestFacilityParameters
    {
        public IEnumerable<Graphic> Incidents { get; set; }
        public IEnumerable<Graphic> Facilities { get; set; }
        public IEnumerable<Graphic> Barriers { get; set; }
        /// <summary>
        /// The stub RouteTask reads only Incidents, Facilities, Barriers, DefaultCutoff,
        /// DefaultTargetFacilityCount and OutSpatialReference, so the Return flags,
        /// DirectionsLanguage, FacilityReturnType and TravelDirection change nothing here.
        /// </summary>
        public bool ReturnDirections { get; set; }
        public CultureInfo DirectionsLanguage { get; set; }
        public bool ReturnRoutes { get; set; }
        public bool ReturnFacilities { get; set; }
        public bool ReturnBarriers { get; set; }
        public bool ReturnIncidents { get; set; }
        public bool ReturnPolygonBarriers { get; set; }
        public bool ReturnPolylineBarriers { get; set; }
        //中断的行驶时间（分钟）
        public double DefaultCutoff { get; set; }
        public FacilityReturnType FacilityReturnType { get; set; }
        public int DefaultTargetFacilityCount { get; set; }
        public FacilityTravelDirection TravelDirection { get; set; }
        public SpatialReference OutSpatialReference { get; set; }
    }

    public class RouteServiceAreaParameters
    {
        public IEnumerable<Graphic> Facilities { get; set; }
        //以逗号分隔的中断值（分钟）
        public string DefaultBreaks { get; set; }
        /// <summary>
        /// This and the flags below are never read by the stub RouteTask, which always returns
        /// whole, unmerged circles.
        /// </summary>
        public double TrimPolygonDistance { get; set; }
        public bool ReturnFacilities { get; set; }
        public bool SplitPolygonsAtBreaks { get; set; }
        public bool SplitLineAtBreaks { get; set; }
        public bool OverlapLines { get; set; }
        public bool OverlapPolygons { get; set; }
        public bool MergeSimilarPolygonRanges { get; set; }
        public SpatialReference OutSpatialReference { get; set; }
    }

    public class RouteEventArgs : EventArgs
    {
        public List<RouteResult> RouteResults { get; } = new List<RouteResult>();
        public List<Graphic> ServiceAreaPolygons { get; } = new List<Graphic>();
    }

    public class RouteResult
    {
        public Graphic Route { get; set; }
        public DirectionsFeatureSet Directions { get; set; }
    }

    //路径导引：每条导引是一个带 text、length（千米）和 time（分钟）属性的 Graphic
    public class DirectionsFeatureSet : IEnumerable<Graphic>
    {
        public List<Graphic> Features { get; } = new List<Graphic>();
        //总路程（千米）
        public double TotalLength { get; set; }
        //总时间（分钟）
        public double TotalDriveTime { get; set; }
        public int RouteID { get; set; }
        public string RouteName { get; set; }

        public IEnumerator<Graphic> GetEnumerator()
        {
            return Features.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TaskFailedEventArgs : EventArgs
    {
        public TaskFailedEventArgs(Exception error)
        {
            Error = error;
        }
        public Exception Error { get; }
    }
}
