// 替身：代替 ESRI ArcGIS 客户端 API 的地图控件（渲染器）。它不绘制任何图层，
// 只管理图层、在载入后初始化它们，并把鼠标左键点击换算成地图坐标（米）。
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ESRI.ArcGIS.Client.Geometry;

namespace ESRI.ArcGIS.Client
{
    public class Map : Border
    {
        //每个像素代表的地图单位（米），原点在地图左下角
        private const double MetersPerPixel = 10;
        private bool isLoaded = false;

        public Map()
        {
            //透明背景使地图的空白区域也能接收点击
            Background = Brushes.Transparent;
            Layers.CollectionChanged += new NotifyCollectionChangedEventHandler(Layers_CollectionChanged);
            Loaded += new RoutedEventHandler(Map_Loaded);
        }

        public LayerCollection Layers { get; } = new LayerCollection();
        public SpatialReference SpatialReference { get; } = new SpatialReference();
        public event EventHandler<MouseEventArgs> MouseClick;

        #region 图层初始化
        //地图载入后初始化所有图层
        private void Map_Loaded(object sender, RoutedEventArgs e)
        {
            if (isLoaded)
                return;
            isLoaded = true;
            foreach (Layer layer in Layers)
                layer.Initialize();
        }
        //地图载入后添加的图层在添加时初始化
        private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (isLoaded && e.NewItems != null)
                foreach (Layer layer in e.NewItems)
                    layer.Initialize();
        }
        #endregion

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            Point point = e.GetPosition(this);
            // Converts at a fixed 10 m per pixel from the bottom-left corner, with no pan or zoom.
            // For example, a click 30 px right of and 20 px above that corner gives (300, 200).
            MouseClick?.Invoke(this, new MouseEventArgs(new MapPoint(point.X * MetersPerPixel, (ActualHeight - point.Y) * MetersPerPixel)));
        }

        public class MouseEventArgs : EventArgs
        {
            public MouseEventArgs(MapPoint mapPoint)
            {
                MapPoint = mapPoint;
            }
            public MapPoint MapPoint { get; }
        }
    }

    public class LayerCollection : ObservableCollection<Layer>
    {
        //按图层ID取图层，没有时为null
        public Layer this[string id] => this.FirstOrDefault(layer => layer.ID == id);
    }
}
