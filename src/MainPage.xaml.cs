/*
 * Builds a map page that turns map clicks into stops and barriers and sends them to three
 * network-analysis tasks: best route, closest facility and service area. A click either adds a
 * barrier at once or opens a naming dialog, whose event then adds the pending stop graphic to the
 * stops layer with a number and a name. Each query button checks its input, builds that task's
 * parameters from the stops and barriers layers, and starts an asynchronous solve, cancelling any
 * solve still running on that task. The completed handlers draw results on the route or
 * service-area layer and list turn-by-turn directions in DirectionStackPanel, while one shared
 * failure handler reports errors for all three tasks. The layer fields are filled only when the
 * map loads, so every handler assumes the map has loaded first.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using System.Collections.Generic;
using System.Globalization;
using ESRI.ArcGIS.Client;
using ESRI.ArcGIS.Client.Geometry;
using ESRI.ArcGIS.Client.Tasks;
using System.Text;

namespace RouteTaskApp
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Holds the graphic for the latest map click; a stop waits here until the name dialog
        /// raises its event, which is the step that adds it to a layer.
        /// </summary>
        private Graphic StopsGraphic = null;
        private GraphicsLayer stopsGraphicsLayer = null;
        private GraphicsLayer barriesGraphicsLayer = null;
        /// <summary>
        /// Shared by best-route and closest-facility results, so each solve clears the drawing left
        /// by the other.
        /// </summary>
        private GraphicsLayer RoutegraphicsLayer = null;
        private GraphicsLayer serviceAreaLayer=null;
        /// <summary>
        /// All three tasks share Task_Failed, and each has its own completed handler; both are
        /// wired in the constructor.
        /// </summary>
        private RouteTask routeTask = new RouteTask("http://gisserver.example/ArcGIS/rest/services/NetworkAnaysisMap/NAServer/Route");
        private RouteTask closestFacilityTask = new RouteTask("http://gisserver.example/ArcGIS/rest/services/NetworkAnaysisMap/NAServer/ClosestFacility");
        private RouteTask ServiceAreaTask = new RouteTask("http://gisserver.example/ArcGIS/rest/services/NetworkAnaysisMap/NAServer/ServiceArea");
        /// <summary>
        /// Set only by the facility-type combo box, and read there when the closest-facility
        /// feature layer is rebuilt.
        /// </summary>
        private string FacilityUri;
        /// <summary>
        /// Dialog that names a new stop; its OnAddFacilityName event is what actually adds the
        /// stop.
        /// </summary>
        public AddFacilitiesName addFacilityName = new AddFacilitiesName();
          
        public MainPage()
        {
            InitializeComponent();
            routeTask.SolveCompleted +=new EventHandler<RouteEventArgs>(routeTask_SolveCompleted);
            closestFacilityTask.SolveClosestFacilityCompleted += new EventHandler<RouteEventArgs>(closestFacilityTask_SolveClosestFacilityCompleted);
            ServiceAreaTask.SolveServiceAreaCompleted += new EventHandler<RouteEventArgs>(ServiceAreaTask_SolveServiceAreaCompleted);
            // One failure handler serves all three tasks, so its message does not say which
            // analysis failed.
            routeTask.Failed += new EventHandler<TaskFailedEventArgs>(Task_Failed);
            closestFacilityTask.Failed+=new EventHandler<TaskFailedEventArgs>(Task_Failed);
            ServiceAreaTask.Failed += new EventHandler<TaskFailedEventArgs>(Task_Failed);
            addFacilityName.OnAddFacilityName += new EventHandler(FacilityName_OnAddFacilityName);
        }
        //底图加载失败
        private void ArcGISDynamicMapServiceLayer_InitializationFailed(object sender, EventArgs e)
        {
            MessageBox.Show("底图加载失败！");
        }
        //地图载入成功
        private void MyMap_Loaded(object sender, RoutedEventArgs e)
        {
            //获取添加停靠点的GraphicsLayer
            stopsGraphicsLayer = MyMap.Layers["MyStopGraphicsLayer"] as GraphicsLayer;
            //获取添加障碍点的GraphicsLayer
            barriesGraphicsLayer = MyMap.Layers["MyBarriesGraphicsLayer"] as GraphicsLayer;
            //获取求解路线的GraphicsLayer
            RoutegraphicsLayer = MyMap.Layers["MyRouteLayer"] as GraphicsLayer;
            //获取求解服务范围的GraphicsLayer
            serviceAreaLayer = MyMap.Layers["MyServiceAreaLayer"] as GraphicsLayer;


        }
        #region 地图的MouseClick事件
        private void MyMap_MouseClick(object sender, ESRI.ArcGIS.Client.Map.MouseEventArgs e)
        {
            // Any tab other than the first forces stop mode, so barriers can only be placed from
            // the first tab.
            if (tabControl1.SelectedIndex != 0)
                StopsRadioButton.IsChecked = true;
            // A new graphic is made on every click, so a stop that was never confirmed in the
            // dialog is replaced by the next click and never added.
            StopsGraphic = new Graphic();
            if (StopsRadioButton.IsChecked==true)
            {
                StopsGraphic.Symbol = LayoutRoot.Resources["MyStopsMarkerSymbol"] as ESRI.ArcGIS.Client.Symbols.Symbol;
                StopsGraphic.Geometry = new MapPoint(e.MapPoint.X, e.MapPoint.Y);

                // The graphic is not added here; FacilityName_OnAddFacilityName adds it once the
                // dialog raises its event.
                addFacilityName.Show();
                
            }
            else
            {
                StopsGraphic.Symbol = LayoutRoot.Resources["MyBarriesMarkerSymbol"] as ESRI.ArcGIS.Client.Symbols.Symbol;
                StopsGraphic.Geometry = new MapPoint(e.MapPoint.X, e.MapPoint.Y);
                StopsGraphic.Selected = true;
                // Barriers are added at once, with no name or number attributes.
                barriesGraphicsLayer.Graphics.Add(StopsGraphic);
            }

        }
#endregion

        #region 路径分析

        private void QueryBestRouteButton_Click(object sender, RoutedEventArgs e)
        {
            // A route needs at least two stops; with fewer, no solve is started.
            if (stopsGraphicsLayer.Graphics.Count < 2)
            {
                MessageBox.Show("停靠点需要2个以上");
                return;
            }
            //声明一个RouteParameters对象rp，为求最优路径服务准备参数
            RouteParameters rp = new RouteParameters()
            {
                //路径需要通过的停靠点
                Stops = stopsGraphicsLayer,
                //不需要通过的障碍点
                Barriers = barriesGraphicsLayer,
                //求解结果的坐标系与地图一致
                OutSpatialReference = MyMap.SpatialReference,
                //返回具体的路径引导
                ReturnDirections = true,
                //寻找最佳的通过路径顺序，也可通过停靠点GraphicsLayer的Attributes属性中的StopSequence指定停靠点通过的顺序
                FindBestSequence = true,
                //保持开始停靠点位置不变
                PreserveFirstStop = true,
                //保证结束停靠点位置不变
                PreserveLastStop = true
            };
             //取消任何之前的操作
             if (routeTask.IsBusy)
              routeTask.CancelAsync();
             //开始异步求解
            routeTask.SolveAsync(rp);
        }
        //异步求解最优路径完成时的操作
        private void routeTask_SolveCompleted(object sender, RouteEventArgs e)
        {
            // Old directions and all route graphics are cleared first, so only the newest result
            // is shown.
            DirectionStackPanel.Children.Clear();
            RoutegraphicsLayer.Graphics.Clear();
            // Only the first route result is drawn and listed.
            RouteResult routeResult = e.RouteResults[0];
            //设置求解的路线的样式并显示
            routeResult.Route.Symbol = LayoutRoot.Resources["RouteRenderer"] as ESRI.ArcGIS.Client.Symbols.SimpleLineSymbol;
            RoutegraphicsLayer.Graphics.Add(routeResult.Route);

            int count = 1;
            foreach (Graphic direction in routeResult.Directions)
            {
                StringBuilder sb = new StringBuilder();
                //显示路线导引的具体内容
                sb.AppendFormat("{0}. {1}", count, direction.Attributes["text"]);

                //显示具体的路程和时间信息
                if (count > 1 && count < routeResult.Directions.Features.Count)
                {
                    // Length and time are shown only for steps strictly between the first and last
                    // feature; for example, with 5 direction features only steps 2, 3 and 4
                    // qualify. A step whose length is zero shows neither value.
                    if (Convert.ToDecimal(direction.Attributes["length"]) != 0)
                    {
                        // The attributes are unboxed as decimal, so length and time must arrive as
                        // decimal values.
                        decimal length = (decimal)direction.Attributes["length"];
                        // "#0.000" gives at least one integer digit and three decimals, so 1.5
                        // becomes 1.500.
                        sb.AppendFormat("  {0}千米", length.ToString("#0.000"));

                        decimal time = (decimal)direction.Attributes["time"];
                        sb.AppendFormat(", {0}分钟", time.ToString("#0.00"));
                    }
                }
                // Each step becomes one TextBlock in the panel, in the order the directions
                // arrive.
                DirectionStackPanel.Children.Add(new TextBlock()
                {
                    Text = sb.ToString(),
                    Margin = new Thickness(4)
                });
                count++;
            }
            // A final TextBlock with the route totals follows the step list.
            DirectionStackPanel.Children.Add(new TextBlock()
            {
                Text = string.Format(" 总路程为：{0}千米\n\n 总时间为：{1}分钟",
                    routeResult.Directions.TotalLength.ToString("#0.000"),
                    routeResult.Directions.TotalDriveTime.ToString("#0.00"))
            });
        }
        //异步求解失败时的操作
        private void Task_Failed(object sender, TaskFailedEventArgs e)
        {
           // Shows the full text of the error, whichever task raised it.
           MessageBox.Show("求解失败" + e.Error.ToString());

        }

        #endregion

        #region 求解最近设施点路径并显示
        //查询最近设施点类型的下拉列表框改变时的操作
        private void ClosestFacilityTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //为不同设施点的查询选择不同设施点图层网址
            if (ClosestFacilityTypeComboBox.SelectedIndex == 0)
            {
                // Indexes 0, 1 and 2 each select a different sublayer of the same map service as
                // the facility source.
                FacilityUri = "http://gisserver.example/ArcGIS/rest/services/NetworkAnaysisMap/MapServer/45";
            }
            else if (ClosestFacilityTypeComboBox.SelectedIndex == 1)
            {
                FacilityUri = "http://gisserver.example/ArcGIS/rest/services/NetworkAnaysisMap/MapServer/44";
            }
            else if (ClosestFacilityTypeComboBox.SelectedIndex == 2)
            {
                FacilityUri = "http://gisserver.example/ArcGIS/rest/services/NetworkAnaysisMap/MapServer/46";
            }
            else
            {
                // Any other index, including -1 when nothing is selected, shows a message and
                // leaves the current facility layer as it is.
                MessageBox.Show("没有选中要查询的设施点");
                return;
            }

            //判断是否存在最近设施点图层，如果存在，就清除
            if (MyMap.Layers["ClosestFacilityLayer"] != null)
                MyMap.Layers.Remove(MyMap.Layers["ClosestFacilityLayer"]);

            //建立输出字段OutFields并添加Name字段
            OutFields myoutfield = new OutFields();
            // Only the Name field is requested for the facility features.
            myoutfield.AddRange(new string[] { "Name" });

            //添加最近设施点图层
            FeatureLayer featuLyr = new FeatureLayer()
            {
                ID = "ClosestFacilityLayer",
                Url = FacilityUri,
                OutFields = myoutfield
            };
            // The old layer is removed before this one is added under the same ID, so the map
            // holds at most one facility layer for the click handler to find.
            MyMap.Layers.Add(featuLyr);
         
        }
        //点击求解最近设施点按钮时的操作
        private void QueryClosestFacilityButton_Click(object sender, RoutedEventArgs e)
        {
            // Stops serve as incidents, so at least one is required.
            if (stopsGraphicsLayer.Graphics.Count<=0)
            {
                MessageBox.Show("请输入停靠点！");
                return;
            }
            // Only blank text is rejected here; the count is parsed with Convert.ToInt32 when the
            // parameters are built below.
            if (string.IsNullOrEmpty(ClosestFaciclityNumTextBox.Text.Trim()))
            {
                MessageBox.Show("请输入查询最近设施点的个数！");
                return;
            }
            // This only confirms that a type is chosen; the facility graphics come from the layer
            // built in ClosestFacilityTypeComboBox_SelectionChanged.
            if (ClosestFacilityTypeComboBox.SelectedIndex<0)
            {
                MessageBox.Show("请选择查询的设施点类型!");
                return;
            }
            // Found by the fixed ID that the combo-box handler gives the layer.
            FeatureLayer clfacilityLayer = MyMap.Layers["ClosestFacilityLayer"] as FeatureLayer;
            #region
            //创建一个RouteClosestFacilityParameters对象来定义向最近设施点求解服务的输入参数
            RouteClosestFacilityParameters ParCls = new RouteClosestFacilityParameters()
            {
                //获取所有停靠点的Graphic集合
                Incidents = stopsGraphicsLayer.Graphics,
                //获取待选的设施点
                Facilities = clfacilityLayer.Graphics,
                //不能通过的障碍点
                Barriers = barriesGraphicsLayer.Graphics,
                //返回具体路径导引
                ReturnDirections = true,
                //返回导引的语言与地区,语言含义的完整列表，请参考http://en.wikipedia.org/wiki/List_of_ISO_639-1_codes
                DirectionsLanguage = new CultureInfo("en-US"),
                //返回求解的路径
                ReturnRoutes = true,
                //返回求解的设施点
                ReturnFacilities = true,
                //不返回（保周求解效率）障碍点
                ReturnBarriers = false,
                //返回停靠点
                ReturnIncidents=true,
                //不返回（保周求解效率）多边形障碍点
                ReturnPolygonBarriers = false,
                //不返回（保周求解效率）线障碍点
                ReturnPolylineBarriers = false,
                //没有更近的设施点时中断的路径代价
                DefaultCutoff = 100000.0,
                //设施点的返回类型
                FacilityReturnType = FacilityReturnType.NoGeometry,
                //需要查询的最近设施点数目
                DefaultTargetFacilityCount = Convert.ToInt32(ClosestFaciclityNumTextBox.Text),
                //旅行方向为前往设施点
                TravelDirection=FacilityTravelDirection.TravelDirectionToFacility,
                //输出结果坐标系与地图一致
                OutSpatialReference = MyMap.SpatialReference
            };
            #endregion
            // A solve still running on this task is cancelled before the new one starts, as in the
            // other two query buttons.
            if (closestFacilityTask.IsBusy)
                closestFacilityTask.CancelAsync();
            //执行异步求解
            closestFacilityTask.SolveClosestFacilityAsync(ParCls);

        }
        //异步求解最近设施点完成的操作
        private void closestFacilityTask_SolveClosestFacilityCompleted(object sender, RouteEventArgs e)
        {
            // Clears old directions and every route graphic, including a best-route result.
            DirectionStackPanel.Children.Clear();
            RoutegraphicsLayer.Graphics.Clear();
            //新的路线树还没有高亮的路线，上一棵树的序号可能超出这次的路线数
            OldIndex = 0;
            // A new tree replaces the old one each time; its selection handler highlights the
            // route of the chosen item.
            TreeView RouteTree = new TreeView();
            RouteTree.SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(RouteTree_SelectedItemChanged);
            foreach (RouteResult result in e.RouteResults)
            {
                
                //设置求解的路线的样式
                result.Route.Symbol = LayoutRoot.Resources["MyRouteLineSymbol"] as ESRI.ArcGIS.Client.Symbols.SimpleLineSymbol;

                // Route graphics are added in result order, and the selection handler finds a
                // route by index RouteID - 1, so it relies on route IDs running 1, 2, 3 in that
                // same order.
                RoutegraphicsLayer.Graphics.Add(result.Route);

                //在StackPanel面板上显示最近设施点的相关属性
                TreeViewItem item = new TreeViewItem()
                {
                    Header = string.Format("{0}: {1}", result.Directions.RouteID, result.Directions.RouteName),
                    Tag=result.Directions.RouteID
                };

                int count = 1;
                foreach (Graphic direction in result.Directions)
                {

                    StringBuilder sb = new StringBuilder();
                    //显示路线导引的具体内容
                    sb.AppendFormat("{0}. {1}", count, direction.Attributes["text"]);

                    //显示具体的路程和时间信息
                    if (count > 1 && count < result.Directions.Features.Count)
                    {
                        // Unlike the best-route list, zero-length steps are not skipped.
                        decimal length = (decimal)direction.Attributes["length"];
                        sb.AppendFormat("  {0}千米", length.ToString("#0.000"));

                        decimal time = (decimal)direction.Attributes["time"];
                        sb.AppendFormat(", {0}分钟", time.ToString("#0.00"));
                    }
                    // Each step becomes a child of its route's tree item, so the directions expand
                    // under their route.
                    item.Items.Add(new TextBlock()
                    {
                        Text = sb.ToString(),
                        Margin = new Thickness(4)
                    });
                    count++;
                }
                // Each route's list ends with its own totals.
                item.Items.Add(new TextBlock()
                {
                    Text = string.Format(" 总路程为：{0}千米\n\n 总时间为：{1}分钟",
                        result.Directions.TotalLength.ToString("#0.000"),
                       result.Directions.TotalDriveTime.ToString("#0.00"))
                });

                RouteTree.Items.Add(item);
            }
            DirectionStackPanel.Children.Add(RouteTree);


        }
        /// <summary>
        /// Index in RoutegraphicsLayer of the route now highlighted; reset to 0 whenever a new tree
        /// is built.
        /// </summary>
        int OldIndex = 0;
        private void RouteTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Compares ToString text with the TextBlock type name, so selecting a direction line
            // returns early and the highlighted route stays as it was.
            if (e.NewValue.ToString() == typeof(TextBlock).ToString())
                return;
            // On the first selection OldValue is null, so no route is reset.
            if (e.OldValue != null)
            {
                // A previous route item has its route reset from its tag; for example, tag 2
                // resets graphic 1. OldIndex briefly holds the 1-based tag here until it is
                // overwritten below.
                if (e.OldValue.ToString() == typeof(TreeViewItem).ToString())
                {
                    TreeViewItem oldItem = (TreeViewItem)e.OldValue;
                    OldIndex = Convert.ToInt32(oldItem.Tag);
                RoutegraphicsLayer.Graphics[OldIndex - 1].Symbol = LayoutRoot.Resources["MyRouteLineSymbol"] as ESRI.ArcGIS.Client.Symbols.SimpleLineSymbol;
                }
                else
                {
                    // When the previous selection was a TextBlock, OldIndex already holds the
                    // 0-based index stored at the end of the last route selection (0 until a route
                    // of this tree is chosen), so no subtraction is applied here.
                    RoutegraphicsLayer.Graphics[OldIndex].Symbol = LayoutRoot.Resources["MyRouteLineSymbol"] as ESRI.ArcGIS.Client.Symbols.SimpleLineSymbol;
                }
            }
            // The route whose tag is n is highlighted at index n - 1 with RouteRenderer, and that
            // 0-based index is kept; selecting route 3 highlights graphic 2 and stores 2.
            int NowIndex = Convert.ToInt32(((TreeViewItem)((TreeView)sender).SelectedItem).Tag);
            RoutegraphicsLayer.Graphics[NowIndex - 1].Symbol = LayoutRoot.Resources["RouteRenderer"] as ESRI.ArcGIS.Client.Symbols.SimpleLineSymbol;
            OldIndex = NowIndex - 1;


        }
        #endregion
        #region 求解服务范围并显示
        //按服务范围的时间求解服务范围
        private void QueryServiceAreaButton_Click(object sender, RoutedEventArgs e)
        {
            // Only empty text is rejected; the values are parsed below only for the second time
            // unit.
            if(string.IsNullOrEmpty(ServiceAreaBreakTextBox.Text))
            {
                MessageBox.Show("请设置中断值");
                return;
            }
            // Stops are sent as the service-area facilities, so at least one is needed.
            if (stopsGraphicsLayer.Graphics.Count <= 0)
            {
                MessageBox.Show("请设置事件点");
                return;
            }
            //求解服务范围的时间单位有多种类型，为保证系统的通用性，统一对时间单位为分钟进行与分钟相关的时间单位换算（如小时或天）为分钟
            string breaks = "";
            // The first unit passes the text through unchanged; any unit index other than 0 or 1
            // leaves breaks empty.
            if (TimeUnitcomboBox.SelectedIndex == 0)
            {
                breaks = ServiceAreaBreakTextBox.Text;
            }
            else if (TimeUnitcomboBox.SelectedIndex == 1)
            {
                // Each comma-separated value is divided by 60 and the results are joined again
                // with commas, so "120,90" becomes "2,1.5". The last value is appended after the
                // loop so that no comma trails.
                string[] tmpbreak = ServiceAreaBreakTextBox.Text.Split(',');
                for (int i = 0; i < tmpbreak.Length - 1; i++)
                {
                    breaks = breaks + (Convert.ToDouble(tmpbreak[i]) / 60).ToString();
                    breaks = breaks + ",";
                }
                breaks = breaks + (Convert.ToDouble(tmpbreak[tmpbreak.Length - 1]) / 60).ToString();
            }
            #region 设置异步求解服务范围的参数
            // Polygons are split at each break and may overlap across breaks, while lines are
            // neither split nor allowed to overlap.
            RouteServiceAreaParameters serAreaParams = new RouteServiceAreaParameters()
            {
                //待查询服务区的停靠点
                Facilities = stopsGraphicsLayer.Graphics,
                //中断值
                DefaultBreaks = breaks,
                //修剪多边形距离。服务范围的多边形边界与网络要素的距离
                 TrimPolygonDistance=10000,
                //需要返回设施点
                ReturnFacilities = true,
                //在服务范围多边形的边界进行分割设施点
                SplitPolygonsAtBreaks = true,
                 //不在服务范围线的边界进行分割设施点
                SplitLineAtBreaks = false,
                //不允许不同中断范围的线相叠
                OverlapLines = false,
                //允许不同中断范围的面相叠
                OverlapPolygons = true,
                //在同一设施点的多边形边界合并类似范围的面（合并后可以获得更好的符号显示）
                MergeSimilarPolygonRanges = true,
                //输出结果坐标与地图一致
                OutSpatialReference = MyMap.SpatialReference
            };
            #endregion
            //取消任何异步操作
            if(ServiceAreaTask.IsBusy)
              ServiceAreaTask.CancelAsync();
            //开始异步求解
            this.ServiceAreaTask.SolveServiceAreaAsync(serAreaParams);

        }

        /// <summary>
        /// Polygons are added without clearing serviceAreaLayer, so earlier results stay until
        /// RemoveAllButton_Click. The counter runs across all polygons: with two facilities and two
        /// breaks each, the first three polygons get MyServiceArea1 to 3, and the fourth keeps the
        /// symbol it came with.
        /// </summary>
        private void ServiceAreaTask_SolveServiceAreaCompleted(object sender, RouteEventArgs e)
        {
            //服务范围求解完成后为其设置不更符号和范围并添加到指定的矢量图层进行显示
            int i = 1;
            foreach (Graphic graphic in e.ServiceAreaPolygons)
            {
                switch (i)
                {
                    case 1:
                        graphic.Symbol = LayoutRoot.Resources["MyServiceArea1"] as ESRI.ArcGIS.Client.Symbols.SimpleFillSymbol;
                        break;
                    case 2:
                        graphic.Symbol = LayoutRoot.Resources["MyServiceArea2"] as ESRI.ArcGIS.Client.Symbols.SimpleFillSymbol;
                        break;
                    case 3:
                        graphic.Symbol = LayoutRoot.Resources["MyServiceArea3"] as ESRI.ArcGIS.Client.Symbols.SimpleFillSymbol;
                        break;

                }
                i++;
                serviceAreaLayer.Graphics.Add(graphic);
            }
        }
        #endregion
        //清除都有添加的图层和内容
        private void RemoveAllButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears all four graphics layers and the directions panel; the facility feature layer
            // and OldIndex are left unchanged.
            stopsGraphicsLayer.ClearGraphics();
            barriesGraphicsLayer.ClearGraphics();
            RoutegraphicsLayer.ClearGraphics();
            serviceAreaLayer.ClearGraphics();
            DirectionStackPanel.Children.Clear();
        }
        private void FacilityName_OnAddFacilityName(object sender, EventArgs e)
        {
            // Clearing first leaves only the two attributes added below.
            StopsGraphic.Attributes.Clear();
            // The number is the count before adding, plus one, so stops are numbered 1, 2, 3 in
            // the order they are confirmed, and numbering starts again at 1 after RemoveAll.
            StopsGraphic.Attributes.Add("StopNumber", stopsGraphicsLayer.Graphics.Count + 1);
            StopsGraphic.Attributes.Add("Name", addFacilityName.NameTextBox.Text);
            // The pending click graphic joins the stops layer here, which makes it an input to all
            // three analyses.
            stopsGraphicsLayer.Graphics.Add(StopsGraphic);
        }


       
    }
}
