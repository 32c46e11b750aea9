namespace zaldeTec.Views;

public partial class TierInfo : ContentPage
{
    async void entry_CustomClick(object sender, EventArgs e)
    {
        PopUpWurfInfo.Offset = new Point(ScrollViewWurfInfo.Width / 2, (this.Height) / 2);

        // Toggles rather than opens, so a second call closes the litter popup.
        PopUpWurfInfo.IsOpen = !PopUpWurfInfo.IsOpen;

        entry.ClearEntry();
        entry.FocusToEntry();

        await Task.Yield(); 
    }

    async void collectionView_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        PopUpWurfInfo.Offset = new Point(ScrollViewWurfInfo.Width / 2, (this.Height)/3);

        PopUpWurfInfo.IsOpen = !PopUpWurfInfo.IsOpen;
        // Clearing the selection lets the same litter row raise SelectionChanged again when it is
        // tapped next time.
        collectionView.SelectedItem = null;

		await Task.Yield();
	}
}
