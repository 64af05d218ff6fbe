/*
 * Completes sign-up: the user enters a key and picks a city found through LoadCities, and
 * GetStartedCommand checks the key with ValidatePin, attaches the city to App.CurrentUser and
 * sends it through ServiceHelper.RegisterUser2. On a non-null response the returned user is passed
 * to LocalAppUserHelper, becomes App.CurrentUser, and a new NavigationPage rooted at Dashboard
 * replaces the whole main page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using MvvmHelpers;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class LoginStep2ViewModel : BaseViewModel
    {
        public ICommand GetStartedCommand { get; set; }

        public ObservableRangeCollection<Models.City> Cities { get => cities; set { cities = value; OnPropertyChanged("Cities"); } }

        ObservableRangeCollection<Models.City> cities = new ObservableRangeCollection<Models.City>();

        string inputPin;

        public string InputPin
        {
            get => inputPin;
            set { inputPin = value; OnPropertyChanged("InputPin"); }
        }

        City.Models.City selectedCity;
        public City.Models.City SelectedCity
        {
            get => selectedCity; set { selectedCity = value; OnPropertyChanged("SelectedCity"); }
        }

        public LoginStep2ViewModel()
        {
            GetStartedCommand = new Command<string>(OnGetStartedClicked);
        }

        public bool ValidatePin()
        {
            // All four conditions must hold: an empty input fails even if the stored Pin is also
            // empty, a missing current user fails, and the comparison is exact string equality, so
            // case and surrounding spaces matter.
            if (!string.IsNullOrEmpty(InputPin) && App.CurrentUser != null && !string.IsNullOrEmpty(App.CurrentUser.Pin) && InputPin == App.CurrentUser.Pin)
            {
                return true;
            }

            return false;
        }

        private async void OnGetStartedClicked(string obj)
        {
            try
            {
                if (ValidatePin())
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");

                    //check if city is selected or not

                    if (SelectedCity != null)
                    {
                        // The city is set on the shared App.CurrentUser before the call and stays
                        // set even if the service returns null.
                        App.CurrentUser.City = SelectedCity;
                        var response = await ServiceHelper.RegisterUser2(App.CurrentUser);

                        if (response != null)
                        {
                            LocalAppUserHelper.UpdateLocalUserData(response);

                            App.CurrentUser = response;
                            // Assigning MainPage rather than pushing discards the sign-up pages,
                            // so back navigation cannot return to them.
                            Application.Current.MainPage = new NavigationPage(new Views.Dashboard(response)) { BarBackgroundColor = Color.Black, BarTextColor = Color.FromHex("#EACC20") };
                            UserDialogs.Instance.HideLoading();
                        }
                        else
                        {
                            UserDialogs.Instance.HideLoading();
                            UserDialogs.Instance.Alert("Something went wrong. Please try again.");
                        }
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        await UserDialogs.Instance.AlertAsync("Please select a city.");
                    }

                }
                else
                {
                    // A failed key check shows only this alert; the loading overlay is shown only
                    // after the key passes.
                    await UserDialogs.Instance.AlertAsync("Key is invalid. Please try again.");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Load Cities for Autocomplete
        /// </summary>
        public async void LoadCities(string searchTerm)
        {
            var responseCities = await WorldCityHelper.LoadWorldCities(searchTerm);
            Cities.Clear();
            Cities.AddRange(responseCities, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
            // Preselects the first search result, or null when the search returned nothing, so a
            // user who never picks from the list still has a city to send.
            SelectedCity = Cities.FirstOrDefault();
        }
    }
}
