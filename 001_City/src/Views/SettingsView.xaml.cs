/*
 * Builds a settings panel bound to its own new SettingsViewModel; pull-to-refresh reloads the
 * current user through that view model while the refresh indicator is shown.
 */
using System;
using City.Models;
using City.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsView : ContentView
    {

        public SettingsViewModel SettingsViewModel { get; set; }
        public SettingsView()
        {
            InitializeComponent();
            SettingsViewModel = new SettingsViewModel();
            BindingContext = SettingsViewModel;
        }

        async void PullToRefresh_Refreshing(object sender, System.EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;
            await SettingsViewModel.UpdateCurrentUser();
            // Reached only after the user update completes, so the spinner covers the whole
            // reload.
            pullToRefresh.IsRefreshing = false;
        }
    }
}
