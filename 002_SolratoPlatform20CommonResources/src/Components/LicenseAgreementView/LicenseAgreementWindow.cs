/*
 * Closes the window when its LicenseAgreementViewModel asks to, passing the view model's Result on
 * as the DialogResult. The event subscription follows whichever view model is the current
 * DataContext.
 */
using System;
using System.Windows;

namespace Solrato.Platform20.Common.Resources.Components.LicenseAgreementView;

/// <summary>
/// Interaction logic for LicenseAgreementWindow.xaml
/// </summary>
public partial class LicenseAgreementWindow
{
    private LicenseAgreementViewModel _viewModel;

    public LicenseAgreementWindow()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (_viewModel != null)
        {
            // Unsubscribes from the previous view model so it can no longer close this window.
            _viewModel.RequestClosed -= RequestClosed;
        }
        // The explicit cast throws if the DataContext is set to any other non-null type.
        _viewModel = (LicenseAgreementViewModel) DataContext;
        if (_viewModel != null)
        {
            _viewModel.RequestClosed += RequestClosed;
        }
    }

    private void RequestClosed(object sender, EventArgs e)
    {
        if (_viewModel != null)
        {
            // Unsubscribes before closing so a second request is not handled.
            _viewModel.RequestClosed -= RequestClosed;
            DialogResult = _viewModel.Result;
        }
        Close();
    }
}
