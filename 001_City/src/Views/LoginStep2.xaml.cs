/*
 * Code-behind for a login page that creates its own view model and binds it. City text of three or
 * more characters triggers a city lookup, masked PIN input is passed to the view model only when
 * complete, and finishing the city entry runs the start command if it is allowed.
 */
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.XForms.MaskedEdit;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using City.ViewModels;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginStep2 : ContentPage
    {
        public LoginStep2ViewModel LoginStep2ViewModel { get; set; }
        public LoginStep2()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LoginStep2ViewModel = new LoginStep2ViewModel();
            // The same instance is kept in the property so the event handlers and the XAML
            // bindings share one state.
            BindingContext = LoginStep2ViewModel;
        }
        private void SfAutoComplete_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            // Lookups start at three characters, so typing "Ber" calls LoadCities but "Be" does
            // not.
            if (LoginStep2ViewModel != null && !string.IsNullOrEmpty(e.Value) && e.Value.Length >= 3)
            {
                LoginStep2ViewModel.LoadCities(e.Value);
            }
        }

        private void MaskedEdit_ValueChanged(object sender, Syncfusion.XForms.MaskedEdit.ValueChangedEventArgs eventArgs)
        {
            var text = eventArgs.Value.ToString();
            if(text.Length == 4)
            {
                // InputPin is set only once all four digits are present; shorter or cleared
                // entries clear it.
                LoginStep2ViewModel.InputPin = text;
            }
            else
            {
                LoginStep2ViewModel.InputPin = null;
            }
        }

        private void CityAutoComplete_Completed(object sender, EventArgs e)
        {
            // The CanExecute check keeps completion from starting the command when its conditions
            // are not yet met.
            if (LoginStep2ViewModel.GetStartedCommand.CanExecute(null))
            {
                LoginStep2ViewModel.GetStartedCommand.Execute(null);
            }
        }
    }
}
