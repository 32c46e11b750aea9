using DevExpress.Maui.Editors;
using zaldeTec.Controls;
using zaldeTec.Resources.Languages;
using zaldeTec.SubViews;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace zaldeTec.Views;

public partial class Lieferscheine : ContentPage
{
    /// <summary>
    /// Sets page, SaunummerText and collectionView as MemberNotNull promises; row 4 stacks editors
    /// shown by AbgangVisible or ArtikelVisible.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(page))]
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(SaunummerText))]
    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(collectionView))]
    private void InitializeComponent()
    {
        var toolbarItem = new ToolbarItem();
        var grid = new Grid();
        var scrollView = new ScrollView();
        var gradientStart = new GradientStop();
        var gradientEnd = new GradientStop();
        var linearGradientBrush = new LinearGradientBrush();
        var selectSau = new SelectSau();
        var abgangsCode = new ComboBoxEdit();
        var lieferdatum = new DateSelect();
        var autoCompleteTransporteur = new AutoComplete();
        var autoCompleteAbgangscode = new AutoComplete();
        var autoCompleteAbgangskommentar = new AutoComplete();
        var artikel = new ComboBoxEdit();
        var autoCompleteAbnehmer = new AutoComplete();
        var autoCompleteRechnungsempfaenger = new AutoComplete();
        var collectionViewControl = new CollectionView();
        var button = new Button();

        var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
        NameScope.SetNameScope(this, nameScope);
        nameScope.RegisterName("this", this);
        if (StyleId is null) StyleId = "this";
        nameScope.RegisterName("SaunummerText", selectSau);
        if (selectSau.StyleId is null) selectSau.StyleId = "SaunummerText";
        nameScope.RegisterName("collectionView", collectionViewControl);
        if (collectionViewControl.StyleId is null) collectionViewControl.StyleId = "collectionView";

        page = this;
        SaunummerText = selectSau;
        collectionView = collectionViewControl;

        Title = AppResources.Lieferschein_Titel;

        toolbarItem.SetValue(MenuItem.TextProperty, "speichern");
        toolbarItem.SetValue(MenuItem.IconImageSourceProperty, ImageSource.FromFile("save_icon.png"));
        toolbarItem.Order = ToolbarItemOrder.Primary;
        toolbarItem.Priority = 0;
        toolbarItem.SetBinding(MenuItem.CommandProperty, new Binding("ButtonSpeichernCommand"));
        toolbarItem.SetBinding(MenuItem.IsEnabledProperty, new Binding("InputEnabled"));
        ToolbarItems.Add(toolbarItem);

        grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
        });
        grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection
        {
            new RowDefinition { Height = new GridLength(5, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) },
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            new RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) }
        });
        grid.SetValue(Grid.RowSpacingProperty, 5d);
        grid.SetValue(Grid.ColumnSpacingProperty, 10d);
        grid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Thickness(10, 0, 10, 10));

        linearGradientBrush.SetValue(LinearGradientBrush.StartPointProperty, new Microsoft.Maui.Graphics.Point(0, 0.2));
        linearGradientBrush.SetValue(LinearGradientBrush.EndPointProperty, new Microsoft.Maui.Graphics.Point(0, 1));
        gradientStart.SetValue(GradientStop.ColorProperty, Application.Current.Resources["GradientStart"]);
        gradientStart.SetValue(GradientStop.OffsetProperty, 0f);
        linearGradientBrush.GradientStops.Add(gradientStart);
        gradientEnd.SetValue(GradientStop.ColorProperty, Application.Current.Resources["GradientEnd"]);
        gradientEnd.SetValue(GradientStop.OffsetProperty, 1f);
        linearGradientBrush.GradientStops.Add(gradientEnd);
        grid.SetValue(VisualElement.BackgroundProperty, linearGradientBrush);

        selectSau.SetValue(Grid.RowProperty, 1);
        selectSau.SetValue(Grid.ColumnProperty, 0);
        selectSau.SetValue(Grid.ColumnSpanProperty, 2);
        selectSau.SetBinding(SelectSau.SaunummerProperty, new Binding("TierItems"));
        selectSau.SetBinding(SelectSau.TierNrSelectProperty, new Binding("TierNrSelect"));
        selectSau.SetBinding(SelectSau.ReturnCommandProperty, new Binding("EntryReturn"));
        selectSau.SetBinding(SelectSau.SelectionChangedCommandProperty, new Binding("SelectionChanged"));
        selectSau.SetBinding(SelectSau.SubmitCommandProperty, new Binding("Submit"));
        selectSau.SetBinding(SelectSau.ButtonIsEnabledProperty, new Binding("ButtonIsEnabled"));
        selectSau.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        selectSau.BarcodereaderEvent += entry_CustomClick;
        grid.Children.Add(selectSau);

        abgangsCode.SetValue(Grid.RowProperty, 2);
        abgangsCode.SetValue(Grid.ColumnProperty, 0);
        abgangsCode.SetValue(Grid.ColumnSpanProperty, 2);
        abgangsCode.SetValue(EditBase.LabelTextProperty, AppResources.Lieferschein_Label_Lieferscheinart);
        abgangsCode.SetValue(VisualElement.BackgroundColorProperty, Application.Current.Resources["BackgroundInput"]);
        abgangsCode.SetBinding(ItemsEditBase.ItemsSourceProperty, new Binding("LieferscheinArtItems"));
        abgangsCode.SetBinding(ComboBoxEdit.SelectedValueProperty, new Binding("SelectedLieferscheinArtItems", BindingMode.TwoWay));
        abgangsCode.SetValue(EditBase.BoxPaddingProperty, new Thickness(10));
        grid.Children.Add(abgangsCode);

        lieferdatum.SetValue(Grid.RowProperty, 3);
        lieferdatum.SetValue(Grid.ColumnProperty, 0);
        lieferdatum.SetValue(DateSelect.LabelTextProperty, AppResources.Lieferschein_Label_Lieferdatum);
        lieferdatum.SetBinding(DateSelect.EntryTextProperty, new Binding("Lieferdatum", BindingMode.TwoWay));
        lieferdatum.SetValue(DateSelect.InputEnabledProperty, true);
        grid.Children.Add(lieferdatum);

        autoCompleteTransporteur.SetValue(Grid.RowProperty, 3);
        autoCompleteTransporteur.SetValue(Grid.ColumnProperty, 1);
        autoCompleteTransporteur.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("TransporteurItems"));
        autoCompleteTransporteur.SetValue(AutoComplete.LabelTextProperty, AppResources.Lieferschein_Label_Transporteur);
        autoCompleteTransporteur.SetBinding(AutoComplete.EntryTextProperty, new Binding("Transporteur", BindingMode.TwoWay));
        autoCompleteTransporteur.SetBinding(AutoComplete.SubmitCommandProperty, new Binding("SubmitTransporteurCommand"));
        autoCompleteTransporteur.SetBinding(AutoComplete.HasErrorProperty, new Binding("HasErrorTransporteur"));
        autoCompleteTransporteur.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        grid.Children.Add(autoCompleteTransporteur);

        autoCompleteAbgangscode.SetValue(Grid.RowProperty, 4);
        autoCompleteAbgangscode.SetValue(Grid.ColumnProperty, 0);
        autoCompleteAbgangscode.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("AbgangscodeItems"));
        autoCompleteAbgangscode.SetValue(AutoComplete.LabelTextProperty, AppResources.Lieferschein_Label_Abgangscode);
        autoCompleteAbgangscode.SetBinding(AutoComplete.EntryTextProperty, new Binding("Abgangscode", BindingMode.TwoWay));
        autoCompleteAbgangscode.SetBinding(VisualElement.IsVisibleProperty, new Binding("AbgangVisible"));
        autoCompleteAbgangscode.SetBinding(AutoComplete.SubmitCommandProperty, new Binding("SubmitAbgangCommand"));
        autoCompleteAbgangscode.SetBinding(AutoComplete.HasErrorProperty, new Binding("HasErrorAbgang"));
        autoCompleteAbgangscode.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        grid.Children.Add(autoCompleteAbgangscode);

        autoCompleteAbgangskommentar.SetValue(Grid.RowProperty, 4);
        autoCompleteAbgangskommentar.SetValue(Grid.ColumnProperty, 1);
        autoCompleteAbgangskommentar.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("KommentarabgangItems"));
        autoCompleteAbgangskommentar.SetValue(AutoComplete.LabelTextProperty, AppResources.Lieferschein_Label_KommentarAbgang);
        autoCompleteAbgangskommentar.SetBinding(AutoComplete.EntryTextProperty, new Binding("Kommentar", BindingMode.TwoWay));
        autoCompleteAbgangskommentar.SetBinding(VisualElement.IsVisibleProperty, new Binding("AbgangVisible"));
        autoCompleteAbgangskommentar.SetBinding(AutoComplete.SubmitCommandProperty, new Binding("SubmitKommentarCommand"));
        autoCompleteAbgangskommentar.SetBinding(AutoComplete.HasErrorProperty, new Binding("HasErrorKommentar"));
        autoCompleteAbgangskommentar.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        grid.Children.Add(autoCompleteAbgangskommentar);

        artikel.SetValue(Grid.RowProperty, 4);
        artikel.SetValue(Grid.ColumnProperty, 0);
        artikel.SetValue(Grid.ColumnSpanProperty, 2);
        artikel.SetValue(EditBase.LabelTextProperty, AppResources.Lieferschein_Label_ArtikelArt);
        artikel.SetValue(VisualElement.BackgroundColorProperty, Application.Current.Resources["BackgroundInput"]);
        artikel.SetBinding(ItemsEditBase.ItemsSourceProperty, new Binding("ArtikelItems"));
        artikel.SetBinding(ComboBoxEdit.SelectedValueProperty, new Binding("Artikel", BindingMode.TwoWay));
        artikel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ArtikelVisible"));
        artikel.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        artikel.SetValue(EditBase.BoxPaddingProperty, new Thickness(10));
        grid.Children.Add(artikel);

        autoCompleteAbnehmer.SetValue(Grid.RowProperty, 5);
        autoCompleteAbnehmer.SetValue(Grid.ColumnProperty, 0);
        autoCompleteAbnehmer.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("AbnehmerItems"));
        autoCompleteAbnehmer.SetValue(AutoComplete.LabelTextProperty, AppResources.Lieferschein_Label_Abnehmer);
        autoCompleteAbnehmer.SetBinding(AutoComplete.EntryTextProperty, new Binding("Abnehmer", BindingMode.TwoWay));
        autoCompleteAbnehmer.SetBinding(AutoComplete.SubmitCommandProperty, new Binding("SubmitAbnehmerCommand"));
        autoCompleteAbnehmer.SetBinding(AutoComplete.HasErrorProperty, new Binding("HasErrorAbnehmer"));
        autoCompleteAbnehmer.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        grid.Children.Add(autoCompleteAbnehmer);

        autoCompleteRechnungsempfaenger.SetValue(Grid.RowProperty, 5);
        autoCompleteRechnungsempfaenger.SetValue(Grid.ColumnProperty, 1);
        autoCompleteRechnungsempfaenger.SetBinding(AutoComplete.ItemsSourceProperty, new Binding("RechnungsempfaengerItems"));
        autoCompleteRechnungsempfaenger.SetValue(AutoComplete.LabelTextProperty, AppResources.Lieferschein_Label_Rechnungsempfaenger);
        autoCompleteRechnungsempfaenger.SetBinding(AutoComplete.EntryTextProperty, new Binding("Rechnungsempfaenger", BindingMode.TwoWay));
        autoCompleteRechnungsempfaenger.SetBinding(AutoComplete.SubmitCommandProperty, new Binding("SubmitRechnungsempfaengerCommand"));
        autoCompleteRechnungsempfaenger.SetBinding(AutoComplete.HasErrorProperty, new Binding("HasErrorRechnungsempfaenger"));
        autoCompleteRechnungsempfaenger.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        grid.Children.Add(autoCompleteRechnungsempfaenger);

        collectionViewControl.SetValue(Grid.RowProperty, 6);
        collectionViewControl.SetValue(Grid.ColumnProperty, 0);
        collectionViewControl.SetValue(Grid.ColumnSpanProperty, 2);
        collectionViewControl.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Sauenliste", BindingMode.TwoWay));
        collectionViewControl.SetBinding(StructuredItemsView.HeaderProperty, new Binding("."));
        collectionViewControl.SetBinding(StructuredItemsView.FooterProperty, new Binding("."));
        collectionViewControl.SelectionMode = Microsoft.Maui.Controls.SelectionMode.None;
        collectionViewControl.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
        collectionViewControl.ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepLastItemInView;
        collectionViewControl.HeaderTemplate = new DataTemplate(CreateHeaderTemplate);
        collectionViewControl.SetValue(ItemsView.ItemTemplateProperty, new DataTemplate(CreateItemTemplate));
        collectionViewControl.FooterTemplate = new DataTemplate(CreateFooterTemplate);
        grid.Children.Add(collectionViewControl);

        button.SetValue(Grid.RowProperty, 7);
        button.SetValue(Grid.ColumnProperty, 0);
        button.SetValue(Grid.ColumnSpanProperty, 2);
        button.SetValue(Button.TextProperty, AppResources.Allgemein_Speichern);
        button.SetBinding(Button.CommandProperty, new Binding("ButtonSpeichernCommand"));
        button.SetValue(VisualElement.BackgroundColorProperty, Application.Current.Resources["Primary"]);
        button.SetBinding(VisualElement.IsEnabledProperty, new Binding("InputEnabled"));
        grid.Children.Add(button);

        scrollView.Content = grid;
        SetValue(ContentPage.ContentProperty, scrollView);
    }
}
