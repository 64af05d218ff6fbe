/*
 * Lets the user change their saved city. The constructor preselects App.CurrentUser.City and puts
 * it into the otherwise empty Cities list so the picker can show it; LoadCities replaces the list
 * with search results, ResetCityName clears the selection, and SaveCommand sends the choice
 * through ServiceHelper.UpdateUserCity.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using City.Helpers;
using MvvmHelpers;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class ManageMyCitiesViewModel : BaseViewModel
    {
        ObservableRangeCollection<Models.City> cities = new ObservableRangeCollection<Models.City>();

        public ObservableRangeCollection<Models.City> Cities { get => cities; set { cities = value; OnPropertyChanged("Cities"); } }

        private Models.City selectedCity;

        public Models.City SelectedCity
        {
            get => selectedCity; set { selectedCity = value; OnPropertyChanged("SelectedCity"); }
        }

        public ICommand SaveCommand { get; set; }

        public ICommand ResetCityName { get; set; }

        public ManageMyCitiesViewModel()
        {
            SaveCommand = new Command(OnSaveCommandClick);
            ResetCityName = new Command(OnResetCityNameClick);

            if (App.CurrentUser.City != null)
            {
                SelectedCity = App.CurrentUser.City;
            }

            AddSelectedCity();
        }

        private void AddSelectedCity()
        {
            // Entries are matched by GoogleId, not by reference, so a city with the same GoogleId
            // as one already listed is not added twice.
            if (Cities != null && SelectedCity != null && !Cities.Any(x => x.GoogleId == SelectedCity.GoogleId))
            {
                Cities.Add(SelectedCity);
            }
        }

        private void OnResetCityNameClick(object obj)
        {
            // Removes the selected entry from the choices as well as clearing the selection, so
            // Save then does nothing until another city is chosen.
            Cities.Remove(SelectedCity);
            SelectedCity = null;
        }

        private async void OnSaveCommandClick(object obj)
        {
            if (SelectedCity != null)
            {

                UserDialogs.Instance.ShowLoading("Please Wait..");
                //save the appropriate details in the database, also replace the local city name
                var previousCity = App.CurrentUser.City;
                // The city is set on App.CurrentUser before the call because the whole user is
                // sent; on a null response the previous city is put back so the in-memory user
                // keeps its earlier city.
                App.CurrentUser.City = SelectedCity;

                var serviceResponse = await ServiceHelper.UpdateUserCity(App.CurrentUser);

                if (serviceResponse != null)
                {
                    LocalAppUserHelper.UpdateLocalUserData(App.CurrentUser);
                }
                else
                {
                    App.CurrentUser.City = previousCity;
                    UserDialogs.Instance.Alert("Something went wrong. Please try again.");
                }

            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Load Cities for Autocomplete
        /// </summary>
        public async void LoadCities(string searchTerm)
        {
            var responseCities = await WorldCityHelper.LoadWorldCities(searchTerm);
            Cities.Clear();
            Cities.AddRange(responseCities, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }
    }
}
