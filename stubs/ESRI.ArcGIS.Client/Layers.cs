// 替身：代替 ESRI ArcGIS 客户端 API 的图层与要素，以及提供地图服务的 ArcGIS Server：
// 服务地址中 /rest/services/ 之后的部分指向程序目录下的 services 文件夹，不访问网络。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Tasks;

namespace ESRI.ArcGIS.Client
{
    public class Layer
    {
        public string ID { get; set; }
        /// <summary>
        /// Raised with EventArgs.Empty and the cause is not recorded, unlike the ArcGIS Layer,
        /// which exposes an InitializationFailure exception.
        /// </summary>
        public event EventHandler InitializationFailed;

        internal virtual void Initialize()
        {
        }

        protected void OnInitializationFailed()
        {
            InitializationFailed?.Invoke(this, EventArgs.Empty);
        }

        //服务地址对应的本地路径；不是 ArcGIS Server 的地址时为null
        protected static string ServicePath(string url)
        {
            const string marker = "/rest/services/";
            int index = url.IndexOf(marker);
            return index < 0 ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services", url.Substring(index + marker.Length));
        }
    }

    public class GraphicsLayer : Layer
    {
        public List<Graphic> Graphics { get; } = new List<Graphic>();

        public void ClearGraphics()
        {
            Graphics.Clear();
        }
    }

    public class FeatureLayer : GraphicsLayer
    {
        public string Url { get; set; }
        public OutFields OutFields { get; set; }

        //读取地图服务图层的要素：CSV 文件，首行为字段名，X、Y 为坐标
        internal override void Initialize()
        {
            string path = ServicePath(Url) + ".csv";
            if (!File.Exists(path))
            {
                OnInitializationFailed();
                return;
            }
            string[] lines = File.ReadAllLines(path);
            string[] fields = lines[0].Split(',');
            foreach (string line in lines.Skip(1))
            {
                string[] values = line.Split(',');
                Graphic graphic = new Graphic()
                {
                    Geometry = new MapPoint(double.Parse(values[Array.IndexOf(fields, "X")], CultureInfo.InvariantCulture),
                        double.Parse(values[Array.IndexOf(fields, "Y")], CultureInfo.InvariantCulture))
                };
                foreach (string field in OutFields)
                    graphic.Attributes[field] = values[Array.IndexOf(fields, field)];
                Graphics.Add(graphic);
            }
        }
    }

    public class ArcGISDynamicMapServiceLayer : Layer
    {
        public string Url { get; set; }

        //地图服务不存在时初始化失败
        internal override void Initialize()
        {
            // Only checks that the service folder exists and loads or draws nothing, whereas the
            // ArcGIS layer requests map images from the server.
            if (!Directory.Exists(ServicePath(Url)))
                OnInitializationFailed();
        }
    }

    public class Graphic
    {
        public ESRI.ArcGIS.Client.Geometry.Geometry Geometry { get; set; }
        public Symbols.Symbol Symbol { get; set; }
        public bool Selected { get; set; }
        public IDictionary<string, object> Attributes { get; } = new Dictionary<string, object>();
    }
}
