/*
 * Loads three report lists from the report database at construction, each filtered by a status
 * code and a day count from static tab settings, then switches grid selection from None to Single.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
namespace zaldeTec.ViewModels;

public partial class ReportViewModel : BaseViewModel
{
    /// <summary>
    /// Status codes passed as strings to the queries; only STATUSBELEGT, STATUSABGESETZT and
    /// STATUSFERKELFUEREND are used here.
    /// </summary>
    public const string STATUSABGEGANGEN = "5";
    public const string STATUSFERKELFUEREND = "4";
    public const string STATUSBELEGT = "3";
    public const string STATUSABGESETZT = "2";
    public const string STATUSABGEFERKELT = "1";

    Data.ReportDatabase reportDatabase;

    [ObservableProperty]
    List<Models.valtedor_Report> itemsBelegt;

    [ObservableProperty]
    List<Models.valtedor_Report> itemsAbgesetzt;

    [ObservableProperty]
    List<Models.valtedor_Report> itemsFerkel;

    [ObservableProperty]
    string selectionModeGridView = "None";

    public ReportViewModel()
    {
        reportDatabase = new();
        _LoadData();
    }

    public void _LoadData()
    {
        ItemsBelegt = new();
        // The result immediately replaces the empty list assigned above.
        ItemsBelegt = reportDatabase.GetItemsBelegtAsync(STATUSBELEGT, Models.TabViewEinstellungModel.AnzahlTageBelegt);
        ItemsAbgesetzt = new();
        ItemsAbgesetzt = reportDatabase.GetItemsAbgesetztAsync(STATUSABGESETZT, Models.TabViewEinstellungModel.AnzahlTageAbgesetzt);
        ItemsFerkel = new();
        ItemsFerkel = reportDatabase.GetItemsFerkelAsync(STATUSFERKELFUEREND, Models.TabViewEinstellungModel.AnzahlTageFerkel);

        // Selection is enabled only after all three lists are assigned.
        SelectionModeGridView = "Single";

    }


}
