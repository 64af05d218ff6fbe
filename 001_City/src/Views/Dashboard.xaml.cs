/*
 * Shows the dashboard with its back arrow hidden, binds a DashboardViewModel and loads the first
 * tab's data at once, then reloads each tab's view model whenever it is selected, except settings.
 * The back button asks for confirmation and closes the app only on Android, via the IQuitApp
 * dependency service.
 */
using City.Interfaces;
using City.Models;
using Syncfusion.XForms.TabView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Dashboard : ContentPage
    {
        public Dashboard(User _user)
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            this.BindingContext = new ViewModels.DashboardViewModel();
            ((Base.CityBaseViewModel)this.dashboardTabView.Items[0].Content.BindingContext).LoadData();
        }

        protected override bool OnBackButtonPressed()
        {
            // The override must answer at once, so the dialog runs later on the main thread;
            // returning true consumes the press, so the page never pops, and on other platforms
            // Yes does nothing.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var result1 = await this.DisplayAlert("Alert!", "Do you really want to exit the application?", "Yes", "No");
                if (result1)
                {
                    if (Device.RuntimePlatform == Device.Android)
                        DependencyService.Get<IQuitApp>()?.CloseApplication();
                    else
                        return;
                }
            });

            return true;
        }

        void Dashboard_BindingContextChanged(object sender, EventArgs e)
        {
           
        }

        private void SfTabView_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            this.Title = e.Name;
            // Lowercasing makes the match case-insensitive; every other tab's content must have a
            // CityBaseViewModel binding context or the cast throws.
            switch(e.Name.ToLower())
            {
                case "settings":
                    break;
                default:
                    ((Base.CityBaseViewModel)((SfTabView)sender).Items[e.Index].Content.BindingContext).LoadData();
                    break;
            }
        }
    }
}
