/*
 * Starts the app with or without its farm database or breeding-animal table, using the farm and
 * zucht flags of TestApp.Start. It then checks the start page's title, footer color, date line and
 * which buttons are enabled. It also covers a menu item that asks before launching a store page,
 * and texts that follow the culture set through LocalizationResourceManager.
 */
using zaldeTec.Resources.Languages;
using zaldeTec.ViewModels;

namespace zaldeTec.Tests;

public class StartTests
{
    [Fact]
    public void WithoutFarmDatabaseOnlyTheSettingsAreOpen()
    {
        // Without the farm database the title is "valteDor", the footer is red, and of the buttons
        // checked only the settings button is enabled.
        TestApp.Start(farm: false);
        var model = Assert.IsType<StartseiteViewModel>(TestApp.StartPage.BindingContext);

        Assert.Equal("valteDor", TestApp.StartPage.Title);
        Assert.Equal(Colors.Red, model.FooterBackgroundColor);
        Assert.False(TestApp.StartButton("ButtonBelegen").IsEnabled);
        Assert.False(TestApp.StartButton("ButtonZucht").IsEnabled);
        Assert.True(TestApp.StartButton("ButtonEinstellung").IsEnabled);
    }

    [Fact]
    public void WithFarmDatabaseTheFarmAndItsDateAreShown()
    {
        TestApp.Start();
        var model = (StartseiteViewModel)TestApp.StartPage.BindingContext;

        Assert.Equal("276001 - Musterhof Sommer", TestApp.StartPage.Title);
        // The date line uses today's UTC date.
        Assert.Equal("Datenstand - " + DateTime.UtcNow.ToString("dd.MM.yyyy"), model.DatenbankDatum);
        Assert.Equal(Colors.LightGreen, model.FooterBackgroundColor);
        Assert.True(TestApp.StartButton("ButtonBelegen").IsEnabled);
        Assert.True(TestApp.StartButton("ButtonZucht").IsEnabled);
    }

    [Fact]
    public void BreedingAndDeliveryNoteButtonsNeedTheBreedingAnimalTable()
    {
        // Without the breeding-animal table, mating stays enabled while breeding and delivery
        // notes are disabled.
        TestApp.Start(zucht: false);

        Assert.True(TestApp.StartButton("ButtonBelegen").IsEnabled);
        Assert.False(TestApp.StartButton("ButtonZucht").IsEnabled);
        Assert.False(TestApp.StartButton("ButtonLieferschein").IsEnabled);
    }

    [Theory]
    [InlineData(true, "http://play.google.com/store/apps/details?id=com.teamviewer.quicksupport.market")]
    [InlineData(false, null)]
    public void TeamviewerOffersTheStoreWhenNotInstalled(bool answer, string launched)
    {
        TestApp.Start(farm: false);
        // Shell items expose their menu item only through a "MenuItem" property, which is read by
        // reflection. First throws if no item has that text.
        var menu = AppHost.Shell.Items.Select(i => i.GetType().GetProperty("MenuItem")?.GetValue(i)).OfType<MenuItem>().First(m => m.Text == "Teamviewer");
        // Queues the user's answer to the question that Activate shows.
        AppHost.Answers.Enqueue(answer);

        ((IMenuItemController)menu).Activate();

        Assert.Contains(AppHost.Shown, s => s.Contains(AppResources.MessageBox_AppWeiterleitung));
        // Answering yes launches the store address exactly once; answering no launches nothing.
        Assert.Equal(launched, AppHost.Launched.SingleOrDefault());
    }

    [Fact]
    public void TextsFollowTheLanguage()
    {
        TestApp.Start(farm: false);
        try
        {
            Assert.Equal("Belegen", TestApp.StartButton("ButtonBelegen").Text);
            // Allgemein_KeinTier takes the kind of number as {0} and the number as {1}.
            Assert.Equal("Kein Tier mit Saunummer 4711 gefunden.", string.Format(LocalizationResourceManager.GetValue("Allgemein_KeinTier"), "Saunummer", "4711"));

            // The new culture reaches both AppResources and GetValue. The finally block restores
            // "de".
            LocalizationResourceManager.SetCulture("en");

            Assert.Equal("Mating", AppResources.Startseite_Label_Belegen);
            Assert.Equal("Mating", LocalizationResourceManager.GetValue("Startseite_Label_Belegen"));
        }
        finally
        {
            LocalizationResourceManager.SetCulture("de");
        }
    }
}
