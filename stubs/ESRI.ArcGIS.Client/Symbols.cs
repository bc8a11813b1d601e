// 替身：代替 ESRI ArcGIS 客户端 API 的符号；地图控件不绘制，所以符号没有成员。
namespace ESRI.ArcGIS.Client.Symbols
{
    public class Symbol
    {
    }

    public class SimpleMarkerSymbol : Symbol
    {
    }

    public class SimpleLineSymbol : Symbol
    {
    }

    public class SimpleFillSymbol : Symbol
    {
    }
}
