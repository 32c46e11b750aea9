/*
 * Backs the animal-selection screens. The constructor sets the UI culture, enables the buttons and
 * the data-date label only when the local database file exists and is non-empty, loads data
 * through Constants.setBtrData, and then restores the last stored animal-code choice into
 * SelectedSauArt. Each change of SelectedSauArt reloads TierItems, appends the AfETier animals
 * when LieferscheinView is set, and stores the new choice so the next construction restores it.
 * The permission helpers only log their outcome, and SortObservableCollection reorders a
 * collection in place.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DevExpress.Maui.Core;
using DevExpress.Maui.Editors;
using zaldeTec.Data;
using zaldeTec.Models;
using zaldeTec.Resources.Languages;
using zaldeTec.Services;
using zaldeTec.Views;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls.Compatibility;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Platform;
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ZXing.Client.Result;
using ZXing.Net.Maui;

namespace zaldeTec.ViewModels
{
    public partial class BaseViewModel : ObservableObject
    {
        /// <summary>
        /// Plain field, not observable; when true, every reload of TierItems also appends the
        /// animals from the AfETier table.
        /// </summary>
        public bool LieferscheinView = false;

        /// <summary>
        /// Three brushes in a fixed order; the list is built once in the constructor and never
        /// changed here.
        /// </summary>
        public ObservableCollection<Microsoft.Maui.Controls.Brush> WurfDatenColorModel { get; set; }

        [ObservableProperty]
        ObservableCollection<KeyValueCollection> tierArtItems;

        [ObservableProperty]
        int selectedSauArt;

        [ObservableProperty]
        List<string> tierItems = new();

        [ObservableProperty]
        string codeArt = "";


        [ObservableProperty]
        string datenbankDatum = " - ";

        [ObservableProperty]
        public bool buttonIsEnabled;

        [ObservableProperty]
        public bool buttonIsEnabledZucht;

        public BaseViewModel()
        {
            // Keeps only the first two characters of the stored language, so "de-DE" becomes "de";
            // a value shorter than two characters throws.
            LocalizationResourceManager.SetCulture(TabViewEinstellungModel.Sprache.Substring(0, 2));

            // The handler accepts a server certificate only when the policy reports no errors;
            // because of "+=", each construction appends another handler.
            ServicePointManager.ServerCertificateValidationCallback +=
            new System.Net.Security.RemoteCertificateValidationCallback(
                (sender, certificate, chain, sslPolicy) => sslPolicy == System.Net.Security.SslPolicyErrors.None
            );

            TierArtItems = ComboboxItems.getTierArtItems();

            WurfDatenColorModel = new ObservableCollection<Microsoft.Maui.Controls.Brush>
            {
                new SolidColorBrush(Color.FromArgb("#FFD700")),
                new SolidColorBrush(Color.FromArgb("#C0C0C0")),
                new SolidColorBrush(Color.FromArgb("#CD7F32"))
            };


            FileInfo DB_Exists = new FileInfo(Constants.DatabasePath);
            // A zero-length file counts as missing, so both buttons stay disabled and the label
            // shows no date.
            if (DB_Exists.Exists && DB_Exists.Length != 0)
            {
                // The date is the file's UTC creation time, written as day, month and four-digit
                // year separated by dots.
                DatenbankDatum = AppResources.Startseite_Label_Datenstand + " - " + DB_Exists.CreationTimeUtc.ToString("dd.MM.yyyy");
                ButtonIsEnabled = true;

                // Wait blocks the constructor until setBtrData has finished on the pool thread.
                // This call is outside the try, so a failure surfaces from Wait as an
                // AggregateException.
                var task = Task.Run(() =>
                {
                    Constants.setBtrData();
                });
                task.Wait();

                try
                {
                    SqliteMasterDatabase database = new SqliteMasterDatabase();
                    // The breeding button depends only on whether the valtedor_AfETier table is
                    // listed in sqlite_master, not on whether it holds rows. Any error during the
                    // lookup leaves the button disabled.
                    List<sqlite_master> result_Tiere = database.GetITableInfoAsync("valtedor_AfETier");

                    if (result_Tiere.Count() > 0)
                    {
                        ButtonIsEnabledZucht = true;
                    }
                    else
                    {
                        ButtonIsEnabledZucht = false;
                    }
                }
                catch
                {
                    ButtonIsEnabledZucht = false;
                }
            }
            else
            {
                ButtonIsEnabled = false;
                ButtonIsEnabledZucht = false;
                DatenbankDatum = AppResources.Startseite_Label_Datenstand + " - ";
            }


            // Restoring is skipped for the three listed choices. "Saunummer" is restored only
            // outside the delivery-note view. First throws if no item has the stored name.
            if(TabViewEinstellungModel.SelectBoxTierArt != "ohne Ident" &&
                TabViewEinstellungModel.SelectBoxTierArt != "Managment-Ohrmarke" &&
                TabViewEinstellungModel.SelectBoxTierArt != "VK-Ohrmarke" )
            {
                if (TabViewEinstellungModel.SelectBoxTierArt == "Saunummer")
                {
                    if (!LieferscheinView)
                    {
                        KeyValueCollection CB_SelectedValue = TierArtItems.First(x => x.Name == TabViewEinstellungModel.SelectBoxTierArt);
                        // Setting the property runs OnSelectedSauArtChanged only if the ID differs
                        // from the current value. That handler uses the ID as an index into
                        // TierArtItems, so each ID must equal its item's position.
                        SelectedSauArt = CB_SelectedValue.ID;
                    }
                }
                else
                {
                    KeyValueCollection CB_SelectedValue = TierArtItems.First(x => x.Name == TabViewEinstellungModel.SelectBoxTierArt);
                    SelectedSauArt = CB_SelectedValue.ID;
                }             
            }
        }

        /// <summary>
        /// Every view reads the animals from the general animal list and applies the filter; the
        /// delivery-note view adds the animals of the AfETier table to that fresh list.
        /// </summary>
        public async void _LoadTierItems(string TierCodeArt, string Filter = "")
        {
            if (LieferscheinView)
            {
                TierItems = Tier.GetTierList(TierCodeArt, Filter);
                // This must run after the assignment above, because the assignment replaces the
                // list that _LoadAfeTier appends to.
                _LoadAfeTier(TierCodeArt);
            }
            else
            {
                TierItems = Tier.GetTierList(TierCodeArt, Filter);
            }
        }

        public void _LoadAfeTier(string CodeArt)
        {
            AfETierDatabase database = new AfETierDatabase();

            List<valtedor_AfETier> result = database.GetItemsAsync<valtedor_AfETier>();

            if (result.Count() > 0)
            {
                // Each match adds to the list currently held by TierItems without a new
                // property-change notification.
                result.ForEach(item =>
                    {
                        switch (CodeArt)
                        {
                            // Sow numbers add nothing from this table.
                            case "Saunummer":
                                break;
                            case "Ident":
                                TierItems.Add(item.IdentNr);
                                break;
                            case "Ohrmarke":
                                TierItems.Add(item.ManaOhrm.ToString());
                                break;
                            case "Transponder":
                                TierItems.Add(item.Transponder);
                                break;
                            default:
                                // Inside the lambda, return only skips the current item, so an
                                // unknown code adds nothing for any row.
                                return;
                        }
                    });
            }
        }

        /// <summary>
        /// The request dialog appears only when the current status is not Granted. The outcome is
        /// written to the console and not returned, so callers cannot tell whether access was
        /// given.
        /// </summary>
        public async Task CheckAndRequestCameraPermissionAsync()
        {
            var status = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.Camera>();

            if (status != PermissionStatus.Granted)
            {
                status = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.Camera>();
            }

            if (status == PermissionStatus.Granted)
            {
                Console.WriteLine("Kameraberechtigung wurde erteilt.");
            }
            else
            {
                Console.WriteLine("Kameraberechtigung wurde verweigert.");
            }
        }

        public async Task CheckAndRequestStoragePermissionAsync()
        {
            var status = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.StorageRead>();

            if (status != PermissionStatus.Granted)
            {
                status = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.StorageRead>();
            }

            if (status == PermissionStatus.Granted)
            {
                Console.WriteLine("Speicher wurde erteilt.");
            }
            else
            {
                Console.WriteLine("Speicher wurde verweigert.");
            }
        }

        public async Task CheckAndRequestNetworkStatePermissionAsync()
        {
            var status = await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.NetworkState>();

            if (status != PermissionStatus.Granted)
            {
                status = await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.NetworkState>();
            }

            if (status == PermissionStatus.Granted)
            {
                Console.WriteLine("Netzwerk wurde erteilt.");
            }
            else
            {
                Console.WriteLine("Netzwerk wurde verweigert.");
            }
        }

        public static void SortObservableCollection<T, TKey>(
            ObservableCollection<T> collection, Func<T, TKey> keySelector, bool descending = false)
        {
            // OrderBy and OrderByDescending are stable, so equal keys keep their order. Keys 3, 1,
            // 2 give 1, 2, 3, or 3, 2, 1 when descending.
            var sortedList = descending
                ? collection.OrderByDescending(keySelector).ToList()
                : collection.OrderBy(keySelector).ToList();

            // Refills the same instance, so bound views keep their reference. They see a Reset,
            // then one Add for each item.
            collection.Clear();
            foreach (var item in sortedList)
            {
                collection.Add(item);
            }
        }
        partial void OnSelectedSauArtChanged(int value)
        {
            // Index 4 and a missing database file are both ignored, which leaves the list and the
            // stored setting unchanged.
            if (value != 4 && File.Exists(Constants.DatabasePath))
            {
                FileInfo file = new FileInfo(Constants.DatabasePath);
                Console.Write(file.Length);
                // The value is used directly as a position in TierArtItems.
                TierItems = Tier.GetTierList(TierArtItems[value].Name);
                if(LieferscheinView)
                {
                    _LoadAfeTier(TierArtItems[value].Name);
                }

                var Einstellung = new TabViewEinstellungModel();
                // Stores the name both persistently and in the static field that the constructor
                // reads to restore the selection.
                Einstellung.saveEinstellung("SelectBoxTierArt", TierArtItems[value].Name);
                TabViewEinstellungModel.SelectBoxTierArt = TierArtItems[value].Name;
            }
        }
        
    }
}
