// Stand-in for DevExpress.Maui.Charts: ChartView and the chart parts the app's XAML sets (series and their data
// adapters, axes, ranges, constant lines, legend, hint, styles) and IAxisLabelTextFormatter. Nothing is drawn:
// the chart only holds what is set or bound and passes its BindingContext on to the parts that carry
// bindings (data adapters, ranges, constant lines).
using System.Collections;
using System.Collections.ObjectModel;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/maui", "DevExpress.Maui.Charts")]

namespace DevExpress.Maui.Charts
{
    /// <summary>
    /// DevExpress's AxisNavigationMode also has None, Scrolling and Zooming; in this stub
    /// ScrollingAndZooming is the only member and therefore also the default value.
    /// </summary>
    public enum AxisNavigationMode { ScrollingAndZooming }

    public enum HintShowMode { AroundTappedPoint }

    public enum ValueDataMemberType { Numerical }

    public enum AxisTitleAlignment { Near }

    public enum AxisLabelPosition { Outside }

    public enum ConstantLineTitleAlignment { Center }

    public enum LegendVerticalPosition { TopOutside }

    public enum LegendHorizontalPosition { Near }

    public enum LegendOrientation { FirstToLast }

    public interface IAxisLabelTextFormatter
    {
        string Format(object value);
    }

    public class ChartView : View
    {
        AxisBase _axisX, _axisY;

        public ChartView()
        {
            var series = new ObservableCollection<SeriesBase>();
            series.CollectionChanged += (s, e) => PassBindingContext();
            Series = series;
        }

        public AxisNavigationMode AxisXNavigationMode { get; set; }

        public bool ScrollIndicatorsEnabled { get; set; }

        public ChartStyle ChartStyle { get; set; }

        public Hint Hint { get; set; }

        public IList<SeriesBase> Series { get; }

        public AxisBase AxisX
        {
            get => _axisX;
            set { _axisX = value; PassBindingContext(); }
        }

        public AxisBase AxisY
        {
            get => _axisY;
            set { _axisY = value; PassBindingContext(); }
        }

        public Legend Legend { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            PassBindingContext();
        }

        void PassBindingContext()
        {
            var parts = new List<BindableObject>();
            parts.AddRange(Series.Select(s => s.Data).Where(d => d != null));
            foreach (var axis in new[] { AxisX, AxisY }.Where(a => a != null))
            {
                if (axis.Range != null)
                    parts.Add(axis.Range);
                if (axis is NumericAxisY y)
                    parts.AddRange(y.ConstantLines);
            }
            foreach (var part in parts)
                SetInheritedBindingContext(part, BindingContext);
        }
    }

    /// <summary>
    /// ChartStyle, Hint, Legend, the axes and their titles, labels and styles are plain classes in
    /// this stub, so XAML can only give them fixed values; in DevExpress they are bindable objects
    /// and accept bindings.
    /// </summary>
    public class ChartStyle
    {
        public Color BackgroundColor { get; set; }
        public Thickness Padding { get; set; }
        public double BorderThickness { get; set; }
        public Color BorderColor { get; set; }
    }

    public class Hint
    {
        public bool Enabled { get; set; }
        public HintShowMode ShowMode { get; set; }
        public TooltipHintBehavior Behavior { get; set; }
    }

    public class TooltipHintBehavior
    {
    }

    public abstract class SeriesBase
    {
        public string DisplayName { get; set; }
        public SeriesDataAdapter Data { get; set; }
        public SeriesHintOptions HintOptions { get; set; }
    }

    public class BarSeries : SeriesBase
    {
    }

    public class SeriesHintOptions
    {
        public string PointTextPattern { get; set; }
    }

    // The series' points: from each item of DataSource, the ArgumentDataMember property and the value members.
    public class SeriesDataAdapter : BindableObject
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
            nameof(DataSource), typeof(IEnumerable), typeof(SeriesDataAdapter));

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public string ArgumentDataMember { get; set; }

        public IList<ValueDataMember> ValueDataMembers { get; } = new List<ValueDataMember>();
    }

    public class ValueDataMember
    {
        public string Member { get; set; }
        public ValueDataMemberType Type { get; set; }
    }

    public abstract class AxisBase
    {
        public double GridOffset { get; set; }
        public double GridAlignment { get; set; }
        public AxisTitle Title { get; set; }
        public NumericRange Range { get; set; }
    }

    public class NumericAxisX : AxisBase
    {
        public IAxisLabelTextFormatter LabelTextFormatter { get; set; }
        public AxisStyle Style { get; set; }
        public AxisLabel Label { get; set; }
    }

    public class NumericAxisY : AxisBase
    {
        public IList<NumericConstantLine> ConstantLines { get; } = new List<NumericConstantLine>();
    }

    public class AxisStyle
    {
        public bool MajorGridlinesVisible { get; set; }
        public double MajorGridlinesThickness { get; set; }
        public Color MajorGridlinesColor { get; set; }
    }

    public class AxisTitle
    {
        public string Text { get; set; }
        public AxisTitleAlignment Alignment { get; set; }
    }

    public class AxisLabel
    {
        public string TextFormat { get; set; }
        public AxisLabelPosition Position { get; set; }
    }

    public class NumericRange : BindableObject
    {
        public static readonly BindableProperty VisualMinProperty = BindableProperty.Create(
            nameof(VisualMin), typeof(double), typeof(NumericRange));
        public static readonly BindableProperty VisualMaxProperty = BindableProperty.Create(
            nameof(VisualMax), typeof(double), typeof(NumericRange));

        public double VisualMin
        {
            get => (double)GetValue(VisualMinProperty);
            set => SetValue(VisualMinProperty, value);
        }

        public double VisualMax
        {
            get => (double)GetValue(VisualMaxProperty);
            set => SetValue(VisualMaxProperty, value);
        }

        public double SideMargin { get; set; }
        /// <summary>
        /// Min, Max and SideMargin are plain properties in this stub, so only VisualMin and
        /// VisualMax can be bound, whereas DevExpress makes all of them bindable.
        /// </summary>
        public double Min { get; set; }
        public double Max { get; set; }
    }

    public class NumericConstantLine : BindableObject
    {
        public static readonly BindableProperty AxisValueProperty = BindableProperty.Create(
            nameof(AxisValue), typeof(double), typeof(NumericConstantLine));

        public double AxisValue
        {
            get => (double)GetValue(AxisValueProperty);
            set => SetValue(AxisValueProperty, value);
        }

        public bool ShowBehind { get; set; }
        public bool VisibleInLegend { get; set; }
        public ConstantLineTitle Title { get; set; }
        public ConstantLineStyle Style { get; set; }
    }

    public class ConstantLineTitle
    {
        public string Text { get; set; }
        public ConstantLineTitleAlignment Alignment { get; set; }
        public bool ShowBelowLine { get; set; }
    }

    public class ConstantLineStyle
    {
        public Color Stroke { get; set; }
        public double Thickness { get; set; }
        public DoubleCollection Dashes { get; set; }
    }

    public class Legend
    {
        public LegendVerticalPosition VerticalPosition { get; set; }
        public LegendHorizontalPosition HorizontalPosition { get; set; }
        public LegendOrientation Orientation { get; set; }
    }
}
