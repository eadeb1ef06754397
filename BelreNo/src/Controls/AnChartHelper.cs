/*
 * Builds the page an Anchart shows: the chart markup with its data as the script variable
 * chartData, in a body of the control's height.
 */
using System.Globalization;
using Newtonsoft.Json;

namespace BelreNo.Controls
{
    public static class AnChartHelper
    {
        public static string JsonToHtml(string chartHtml, object dataSource, double height)
        {
            var json = dataSource as string ?? JsonConvert.SerializeObject(dataSource);
            return "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/>"
                   + "<script>var chartData = " + (StringHelpers.IsEmpty(json) ? "null" : json) + ";</script></head>"
                   + "<body style=\"margin:0;height:" + height.ToString(CultureInfo.InvariantCulture) + "px\">"
                   + chartHtml + "</body></html>";
        }
    }
}
