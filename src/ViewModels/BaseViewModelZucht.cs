/*
 * Backs the breeding screens. The constructor fills TierArtItemsZucht, and each change of
 * SelectedSauArt reloads TierItemsZucht for the chosen code and stores that choice. Unlike the
 * general base view model, it does not check the database file or restore a stored choice.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DevExpress.Maui;
using DevExpress.Maui.Editors;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using Microsoft.Maui.Controls.Compatibility;
using System.Collections.ObjectModel;
using ZXing.Net.Maui;

namespace zaldeTec.ViewModels
{
    public partial class BaseViewModelZucht : ObservableObject
    {
        [ObservableProperty]
        ObservableCollection<KeyValueCollection> tierArtItemsZucht;

        [ObservableProperty]
        int selectedSauArt;

        [ObservableProperty]
        List<string> tierItemsZucht = new();

        [ObservableProperty]
        string codeArt = "";


        [ObservableProperty]
        string datenbankDatum = " - ";

        [ObservableProperty]
        public bool buttonIsEnabled;

        public BaseViewModelZucht()
        {
            TierArtItemsZucht = ComboboxItems.getTierArtItemsZucht();
        }

        public void _LoadTierItems(string TierCodeArt)
        {
            TierItemsZucht = Tier.GetTierListZucht(TierCodeArt);
        }

        partial void OnSelectedSauArtChanged(int value)
        {
            // The value is used as a position in TierArtItemsZucht, so it must lie within its
            // range. Unlike the general view, no index or database file is skipped.
            TierItemsZucht = Tier.GetTierListZucht(TierArtItemsZucht[value].Name);

            var Einstellung = new TabViewEinstellungModel();
            // The key comes from the DB_SelectBoxTierArtZucht constant, while the static field
            // holds the name for later reads.
            Einstellung.saveEinstellung(TabViewEinstellungModel.DB_SelectBoxTierArtZucht, TierArtItemsZucht[value].Name);
            TabViewEinstellungModel.SelectBoxTierArtZucht = TierArtItemsZucht[value].Name;
        }
    }
}
