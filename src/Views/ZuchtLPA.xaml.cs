using zaldeTec.Data;
using zaldeTec.SubViews;
using zaldeTec.ViewModels;
using DevExpress.Maui.Editors;
using System;
using zaldeTec.Resources.Languages;
using zaldeTec.Controls;

namespace zaldeTec.Views;

public partial class ZuchtLPA : ContentPage
{
    ZuchtViewModel _viewModel;
    public ZuchtLPA()
    {
        InitializeComponent();
        BindingContext = _viewModel = new ZuchtViewModel();
        // Set right after construction so the view model knows which test form it serves before
        // any input arrives.
        _viewModel.Testmaske = ZuchtViewModel.LPA;

        WireNumpadEnter(TierNr, () => _viewModel.SubmitCommand.Execute(null));
        WireNumpadEnter(Techniker, () => _viewModel.SubmitCommand.Execute(null));
        WireNumpadEnter(ZiLi, () => _viewModel.SubmitCommand.Execute(null));
        WireNumpadEnter(ZiRe, () => _viewModel.SubmitCommand.Execute(null));

        // The view model raises these events to move focus between fields, since it has no
        // reference to the controls.
        _viewModel.TierNrFocus += OnTierNrFocus;
        _viewModel.GewichtFocus += OnGewichtFocus;
        _viewModel.VkOhrmFocus += OnVkOhrmFocus;
        _viewModel.TechnikerFocus += OnTechnikerFocus;
        _viewModel.ZiLiFocus += OnZiLiFocus;
        _viewModel.ZiReFocus += OnZiReFocus;
        _viewModel.StülpFocus += OnStülpFocus;
        _viewModel.AbgeschFocus += OnAbgeschFocus;
        _viewModel.Speck1Focus += OnSpeck1Focus;
        _viewModel.Speck2Focus += OnSpeck2Focus;
        _viewModel.Speck3Focus += OnSpeck3Focus;
        _viewModel.Speck4Focus += OnSpeck4Focus;
        _viewModel.GD2Focus += OnGd2Focus;
        _viewModel.GD4Focus += OnGd4Focus;
        _viewModel.StVFocus += OnStVFocus;
        _viewModel.FeVFocus += OnFeVFocus;
        _viewModel.LbVFocus += OnLbVFocus;
        _viewModel.StHFocus += OnStHFocus;
        _viewModel.FeHFocus += OnFeHFocus;
        _viewModel.KlHFocus += OnKlHFocus;
        _viewModel.LbHFocus += OnLbHFocus;
        _viewModel.KuHFocus += OnKuHFocus;
        _viewModel.BemRFocus += OnBemRFocus;
        _viewModel.BemSFocus += OnBemSFocus;
        _viewModel.RahHFocus += OnRahHFocus;
        _viewModel.RahLFocus += OnRahLFocus;
        _viewModel.SaveFocus += OnSaveFocus;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Wired again on each appearance because handlers can be recreated after the page was
        // hidden.
        WireNumpadEnter(TierNr, () => _viewModel.SubmitCommand.Execute(null));
        WireNumpadEnter(Techniker, () => _viewModel.SubmitCommand.Execute(null));
        TierNr.Focus();
        // Subscribed only while the page is visible and removed in OnDisappearing, so a page left
        // in the stack never intercepts another page's navigation.
        Shell.Current.Navigating += OnShellNavigating;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        Shell.Current.Navigating -= OnShellNavigating;
    }

    async void OnShellNavigating(object sender, ShellNavigatingEventArgs e)
    {
        // Only a pop-to-root while this page is the current page is intercepted. Other navigation
        // sources leave without a prompt.
        if (e.Source == ShellNavigationSource.PopToRoot && Shell.Current.CurrentPage == this)
        {
            // A positive _DsaId counts as unsaved data. Zero or below lets navigation proceed.
            if (_viewModel._DsaId > 0)
            {
                e.Cancel();
                if (await DisplayAlert(AppResources.MessageBox_Hinweis, AppResources.MessageBox_Datenvorhanden, AppResources.MessageBox_Ja, AppResources.MessageBox_Nein))
                {
                    // The id is cleared first so the re-issued navigation passes this check
                    // instead of prompting again.
                    _viewModel._DsaId = 0;
                    await Shell.Current.GoToAsync("..");
                }
            }
        }
    }


    private void OnTierNrFocus(object sender, EventArgs e)
    {
        TierNr.Focus();
    }

    private void OnGewichtFocus(object sender, EventArgs e)
    {
        Gewicht.Focus();
    }

    private void OnVkOhrmFocus(object sender, EventArgs e)
    {
        VKOhrm.Focus();
    }

    private void OnTechnikerFocus(object sender, EventArgs e)
    {
        Techniker.Focus();
    }


    private void OnZiLiFocus(object sender, EventArgs e)
    {
        ZiLi.Focus();
    }

    private void OnZiReFocus(object sender, EventArgs e)
    {
        ZiRe.Focus();
    }

    private void OnStülpFocus(object sender, EventArgs e)
    {
        Stülp.Focus();
    }

    private void OnAbgeschFocus(object sender, EventArgs e)
    {
        Abgesch.Focus();
    }


    private void OnSpeck1Focus(object sender, EventArgs e)
    {
        Speck1.Focus();
    }

    private void OnSpeck2Focus(object sender, EventArgs e)
    {
        Speck2.Focus();
    }

    private void OnSpeck3Focus(object sender, EventArgs e)
    {
        Speck3.Focus();
    }

    private void OnSpeck4Focus(object sender, EventArgs e)
    {
        Speck4.Focus();
    }


    private void OnGd2Focus(object sender, EventArgs e)
    {
        GD2.Focus();
    }

    private void OnGd4Focus(object sender, EventArgs e)
    {
        GD4.Focus();
    }

    private void OnStVFocus(object sender, EventArgs e)
    {
        StV.Focus();
    }

    private void OnFeVFocus(object sender, EventArgs e)
    {
        FeV.Focus();
    }

    private void OnLbVFocus(object sender, EventArgs e)
    {
        LbV.Focus();
    }

    private void OnStHFocus(object sender, EventArgs e)
    {
        StH.Focus();
    }

    private void OnFeHFocus(object sender, EventArgs e)
    {
        FeH.Focus();
    }

    private void OnKlHFocus(object sender, EventArgs e)
    {
        KlH.Focus();
    }

    private void OnLbHFocus(object sender, EventArgs e)
    {
        LbH.Focus();
    }

    private void OnKuHFocus(object sender, EventArgs e)
    {
        KuH.Focus();
    }

    private void OnBemRFocus(object sender, EventArgs e)
    {
        BemR.Focus();
    }

    private void OnBemSFocus(object sender, EventArgs e)
    {
        BemS.Focus();
    }

    private void OnRahHFocus(object sender, EventArgs e)
    {
        RahH.Focus();
    }

    private void OnRahLFocus(object sender, EventArgs e)
    {
        RahL.Focus();
    }

    private void OnSaveFocus(object sender, EventArgs e)
    {
        Save.Focus();
    }
#if ANDROID
    /// <summary>
    /// Depth-first search that returns the first EditText under root, or null if the tree holds
    /// none. Composite controls wrap their text box in containers.
    /// </summary>
    Android.Widget.EditText FindEditText(Android.Views.View root)
    {
        if (root is Android.Widget.EditText et) return et;
        if (root is Android.Views.ViewGroup vg)
        {
            for (int i = 0; i < vg.ChildCount; i++)
            {
                var found = FindEditText(vg.GetChildAt(i));
                if (found != null) return found;
            }
        }
        return null;
    }

    // The key handler each native text field holds, so that a later wiring replaces it instead of
    // adding a second one.
    readonly Dictionary<Android.Widget.EditText, EventHandler<Android.Views.View.KeyEventArgs>> _keyHandlers = new();
#endif
    private void WireNumpadEnter(Microsoft.Maui.Controls.VisualElement element, Action onSubmit)
    {
#if ANDROID
        void Attach()
        {
            var native = element?.Handler?.PlatformView as Android.Views.View;
            if (native == null) return;
            var editText = FindEditText(native);
            if (editText == null) return;
            // Removing the field's handler before adding keeps repeated Attach calls, of this or an
            // earlier wiring, from stacking handlers, so one key press does not submit twice.
            if (_keyHandlers.TryGetValue(editText, out var previous)) editText.KeyPress -= previous;
            editText.KeyPress += OnKeyPress;
            _keyHandlers[editText] = OnKeyPress;
        }

        void OnKeyPress(object sender, Android.Views.View.KeyEventArgs e)
        {
            var action = e?.Event?.Action ?? Android.Views.KeyEventActions.Up;
            var repeat = e?.Event?.RepeatCount ?? 0;
            // Only the key-up of a non-repeated press submits, so holding Enter or receiving the
            // down event does not fire a second time.
            if (action == Android.Views.KeyEventActions.Up && repeat == 0)
            {
                // 160 = KEYCODE_NUMPAD_ENTER, 66 = KEYCODE_ENTER, 23 = KEYCODE_DPAD_CENTER.
                if (e.KeyCode == Android.Views.Keycode.NumpadEnter || e.KeyCode == Android.Views.Keycode.Enter || e.KeyCode == Android.Views.Keycode.DpadCenter)
                {
                    // Exceptions from the submit action are swallowed so a failing submit does not
                    // escape the Android key callback.
                    try
                    {
                        onSubmit?.Invoke();
                    }
                    catch
                    {
                    }
                    // The key is left unhandled so the native editor and the control's own
                    // commands still see it.
                    e.Handled = false;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else if (e.KeyCode != Android.Views.Keycode.NumpadEnter && e.KeyCode != Android.Views.Keycode.Enter && e.KeyCode != Android.Views.Keycode.DpadCenter)
            {
                // Key-down and repeated events of other keys are left unhandled too, so typing
                // reaches the field. Those of the submit keys stay handled, so the native editor
                // does not complete the entry a second time on key-up.
                e.Handled = false;
            }
        }

        Attach();
        // The native view may not exist yet in the constructor or may be replaced later, so wiring
        // is retried whenever the handler changes or the element loads.
        element.HandlerChanged += (_, __) => Attach();
        element.Loaded += (_, __) => Attach();
#endif
    }
}
