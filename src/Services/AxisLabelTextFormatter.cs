/*
 * Supplies a chart axis label formatter that shows each axis value as its ToString result.
 */
using DevExpress.Maui.Charts;
using System;

namespace zaldeTec.Services
{
    public class AxisLabelTextFormatter : IAxisLabelTextFormatter
    {
        public AxisLabelTextFormatter() { }
        public string Format(Object axisValue)

        {
                return axisValue.ToString();
        }
    }
}
