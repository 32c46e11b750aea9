/*
 * Builds the Report page's interface in code. It sets the title and three page colour resources,
 * then fills a TabView with three tabs from CreateTab, each given its own grid name, header text,
 * icon, items binding path, grid row and button template. CreateTab wraps a DataGridView in a
 * gradient-backed, scrollable layout and hands the grid back through an out parameter, which
 * InitializeComponent then stores in the page's fields. Colours are looked up through
 * GetStaticResource, first on the page and then on the application.
 */
using DevExpress.Maui.Controls;
using DevExpress.Maui.Controls.Internal;
using DevExpress.Maui.DataGrid;
using zaldeTec.Resources.Languages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace zaldeTec.Views;

public partial class Report : ContentPage
{
	/// <summary>
	/// These attributes tell nullable analysis that all four fields are non-null once this method
	/// returns, so every assignment below must stay in place.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.MemberNotNull("page")]
	[System.Diagnostics.CodeAnalysis.MemberNotNull("dataGridViewBelegt")]
	[System.Diagnostics.CodeAnalysis.MemberNotNull("dataGridViewFerkel")]
	[System.Diagnostics.CodeAnalysis.MemberNotNull("dataGridViewAbgesetzt")]
	private void InitializeComponent()
	{
		INameScope nameScope = NameScope.GetNameScope(this);
		if (nameScope == null)
		{
			nameScope = new NameScope();
		}
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("this", this);
		if (StyleId is null)
			StyleId = "this";

		Title = AppResources.Report_Titel;
		Resources.Add("mail_blue", new Color(0.11764706f, 0.53333336f, 0.8980392f, 1f));
		Resources.Add("calendar_green", new Color(0.2627451f, 0.627451f, 0.2784314f, 1f));
		Resources.Add("people_red", new Color(0.8980392f, 0.22352941f, 0.20784314f, 1f));

		var tabView = new TabView();
		tabView.SetValue(TabView.HeaderPanelPositionProperty, HeaderContentPosition.Bottom);
		tabView.SetValue(TabView.ItemHeaderWidthProperty, new TabItemLengthConverter().ConvertFromInvariantString("*"));
		tabView.SetValue(TabView.ItemHeaderHeightProperty, new TabItemLengthConverter().ConvertFromInvariantString("20"));
		tabView.SetValue(TabView.ItemHeaderMaxHeightProperty, 20d);
		tabView.SetValue(TabView.IsSelectedItemIndicatorVisibleProperty, false);
		tabView.SetValue(TabView.ItemHeaderTextColorProperty, new Color(0.45882353f, 0.45882353f, 0.45882353f, 1f));
		tabView.SetValue(TabView.ItemHeaderIconColorProperty, new Color(0.45882353f, 0.45882353f, 0.45882353f, 1f));
		tabView.SetValue(TabView.HeaderPanelPaddingProperty, new Thickness(0));

		tabView.Items.Add(CreateTab(nameScope, "dataGridViewBelegt", AppResources.Report_Tab_Belegt, "belegen_ios.png",
			"ItemsBelegt", 1, new DataTemplate(CreateBelegtButtons), out DataGridView gridBelegt));
		tabView.Items.Add(CreateTab(nameScope, "dataGridViewFerkel", AppResources.Report_Tab_Ferkelfuehrend, "abferkeln_ios.png",
			"ItemsFerkel", 5, new DataTemplate(CreateFerkelButtons), out DataGridView gridFerkel));
		tabView.Items.Add(CreateTab(nameScope, "dataGridViewAbgesetzt", AppResources.Report_Tab_Abgesetzt, "absetzen_ios.png",
			"ItemsAbgesetzt", 5, new DataTemplate(CreateAbgesetztButtons), out DataGridView gridAbgesetzt));

		this.page = this;
		dataGridViewBelegt = gridBelegt;
		dataGridViewFerkel = gridFerkel;
		dataGridViewAbgesetzt = gridAbgesetzt;

		Content = tabView;
	}

	/// <summary>
	/// Each call builds a complete tab. The grid's items come from a binding on itemsPath, for
	/// example "ItemsBelegt", resolved against the inherited BindingContext.
	/// </summary>
	private TabViewItem CreateTab(INameScope nameScope, string name, string headerText, string headerIcon,
		string itemsPath, int gridRow, DataTemplate displayTemplate, out DataGridView dataGridView)
	{
		var tabItem = new TabViewItem();
		// "Primary" and "GradientStart" are not among the page resources added above, so
		// GetStaticResource falls through to the application resources for them.
		tabItem.SetValue(TabItem.SelectedHeaderTextColorProperty, GetStaticResource("Primary"));
		tabItem.SetValue(TabItem.SelectedHeaderIconColorProperty, GetStaticResource("Primary"));
		tabItem.SetValue(TabItem.SelectedHeaderBackgroundColorProperty, GetStaticResource("GradientStart"));
		tabItem.SetValue(TabItem.HeaderVisibleElementsProperty, HeaderElements.IconText);
		tabItem.SetValue(TabItem.HeaderFontAttributesProperty, FontAttributes.Bold);
		tabItem.SetValue(TabItem.HeaderIconPositionProperty, HeaderContentPosition.Left);
		tabItem.SetValue(TabItem.HeaderIconSpacingProperty, 1d);
		tabItem.SetValue(TabItem.HeaderWidthProperty, new TabItemLengthConverter().ConvertFromInvariantString("*"));
		tabItem.SetValue(TabItem.HeaderMaxHeightProperty, 20d);
		tabItem.SetValue(TabItem.HeaderPaddingProperty, new Thickness(0, 10, 0, 10));
		tabItem.SetValue(TabItem.HeaderFontSizeProperty, 12d);
		tabItem.SetValue(TabViewItem.HeaderIconProperty, ImageSource.FromFile(headerIcon));
		tabItem.SetValue(TabViewItem.HeaderTextProperty, headerText);

		// With y running from 0.2 to 1, the top fifth of the tab stays the solid GradientStart
		// colour before the blend to GradientEnd begins.
		var background = new LinearGradientBrush
		{
			StartPoint = new Point(0, 0.2),
			EndPoint = new Point(0, 1)
		};
		var gradientStart = new GradientStop();
		gradientStart.SetValue(GradientStop.ColorProperty, GetStaticResource("GradientStart"));
		gradientStart.SetValue(GradientStop.OffsetProperty, 0f);
		background.GradientStops.Add(gradientStart);
		var gradientEnd = new GradientStop();
		gradientEnd.SetValue(GradientStop.ColorProperty, GetStaticResource("GradientEnd"));
		gradientEnd.SetValue(GradientStop.OffsetProperty, 1f);
		background.GradientStops.Add(gradientEnd);

		// Row 0 is a fixed 5-unit spacer and row 1 sizes to its content. With gridRow 1, the inner
		// grid sits below the spacer.
		var outerGrid = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(new GridLength(1, GridUnitType.Star)) },
			RowDefinitions = { new RowDefinition(new GridLength(5)), new RowDefinition(GridLength.Auto) },
			RowSpacing = 10,
			ColumnSpacing = 10,
			Padding = new Thickness(10, 0, 10, 0),
			Background = background
		};

		var innerGrid = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(new GridLength(1, GridUnitType.Star)) },
			RowDefinitions = { new RowDefinition(GridLength.Auto) },
			RowSpacing = 10,
			ColumnSpacing = 10
		};
		Grid.SetColumn(innerGrid, 0);
		Grid.SetRow(innerGrid, gridRow);

		dataGridView = new DataGridView();
		// Registering the grid under name makes it reachable by that name from the page's scope.
		nameScope.RegisterName(name, dataGridView);
		if (dataGridView.StyleId is null)
			dataGridView.StyleId = name;
		dataGridView.SetBinding(DataGridView.ItemsSourceProperty, new Binding(itemsPath));
		Grid.SetRow(dataGridView, 0);
		Grid.SetColumn(dataGridView, 0);
		dataGridView.SetValue(DataGridView.ColumnHeaderHeightProperty, 50d);
		dataGridView.SetValue(DataGridView.RowHeightProperty, 50d);
		// All three grids bind two-way to the same SelectionModeGridView property, so a change
		// there applies to every tab at once.
		dataGridView.SetBinding(DataGridView.SelectionModeProperty, new Binding("SelectionModeGridView", BindingMode.TwoWay));
		// Each new grid starts with no selected row.
		dataGridView.SetValue(DataGridView.SelectedItemProperty, null);

		var headerAppearance = new ColumnHeaderAppearance();
		headerAppearance.SetValue(DataGridItemAppearanceBase.BackgroundColorProperty, GetStaticResource("Primary"));
		headerAppearance.SetValue(DataGridItemAppearanceBase.BorderColorProperty, new Color(0.31764707f, 0.31764707f, 0.31764707f, 1f));
		headerAppearance.SetValue(DataGridItemAppearanceBase.FontSizeProperty, 14d);
		headerAppearance.SetValue(DataGridItemAppearanceBase.FontColorProperty, GetStaticResource("White"));
		headerAppearance.SetValue(DataGridItemAppearanceBase.FontAttributesProperty, FontAttributes.Bold);
		headerAppearance.SetValue(CellAppearanceBase.HorizontalLineThicknessProperty, 2d);
		dataGridView.SetValue(DataGridView.ColumnHeaderAppearanceProperty, headerAppearance);

		// The field names must match properties on the bound items. The Gruppe column gets the
		// widest cap, 100 against 60 for the others.
		dataGridView.Columns.Add(CreateTextColumn(AppResources.Report_Label_Tiernr, "Sau", 60));
		dataGridView.Columns.Add(CreateTextColumn(AppResources.Report_Label_Statustage, "StatusTage", 60));
		dataGridView.Columns.Add(CreateTextColumn(AppResources.Report_Label_Gruppe, "Gruppe", 100));

		// The template column comes last and shows the per-tab buttons from the template supplied
		// by the caller.
		var templateColumn = new TemplateColumn();
		templateColumn.SetValue(TemplateColumn.DisplayTemplateProperty, displayTemplate);
		dataGridView.Columns.Add(templateColumn);

		innerGrid.Children.Add(dataGridView);
		outerGrid.Children.Add(innerGrid);
		var scrollView = new ScrollView { Content = outerGrid };
		tabItem.SetValue(TabViewItem.ContentProperty, scrollView);
		return tabItem;
	}

	private static TextColumn CreateTextColumn(string caption, string fieldName, double maxWidth)
	{
		var column = new TextColumn();
		column.SetValue(GridColumn.CaptionProperty, caption);
		column.SetValue(GridColumn.FieldNameProperty, fieldName);
		column.SetValue(GridColumn.MaxWidthProperty, maxWidth);
		column.SetValue(TextColumnBase.FontSizeProperty, 14d);
		column.SetValue(GridColumn.PaddingProperty, new Thickness(5));
		return column;
	}

	/// <summary>
	/// Page resources take precedence over application resources, so a page entry with the same key
	/// overrides the application value.
	/// </summary>
	private object GetStaticResource(string key)
	{
		if (Resources.TryGetValue(key, out object value))
			return value;
		return Application.Current.Resources[key];
	}
}
