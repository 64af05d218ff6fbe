/*
 * Backs the modal page for asking a question in a chosen city. The user searches cities through
 * LoadCities, which preselects the first match; SendCommand requires a city and non-blank text,
 * fills in the author, sends the question through ServiceHelper.PostNewQuestion and, on a non-null
 * response, sends RELOAD_QUETSIONS, which MyQuestionsViewModel subscribes to, and closes the
 * modal.
 */
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using MvvmHelpers;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class NewQuestionViewModel : BaseViewModel
    {
        Question question = new Question();

        public Question Question { get => question; set { question = value; OnPropertyChanged("Question"); } }

        ObservableRangeCollection<Models.City> cities = new ObservableRangeCollection<Models.City>();

        public ObservableRangeCollection<Models.City> Cities { get => cities; set { cities = value; OnPropertyChanged("Cities"); } }

        private Models.City selectedCity;

        public Models.City SelectedCity
        {
            get => selectedCity; set { selectedCity = value; OnPropertyChanged("SelectedCity"); }
        }

        public ICommand CancelCommand { get; set; }

        public ICommand SendCommand { get; set; }

        public NewQuestionViewModel()
        {
            CancelCommand = new Command(OnCancelCommandClick);
            SendCommand = new Command(OnNewQuestionPostClick);
        }

        private async void OnNewQuestionPostClick(object obj)
        {
            // The city is checked first, so with neither a city nor text only the city alert
            // appears.
            if (SelectedCity == null)
            {
                await UserDialogs.Instance.AlertAsync("Please select a city to post the question to.");
                return;
            }

            // Content must contain a non-whitespace character; two spaces fail the trimmed test
            // even though the string is not empty.
            if (Question != null && !string.IsNullOrEmpty(Question.Content) && !string.IsNullOrEmpty(Question.Content.Trim()))
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");

                Question.AskedBy = App.CurrentUser;
                Question.AskedById = App.CurrentUser.Id;
                //Override the user city.
                Question.City = SelectedCity;
                // Stored trimmed, so the service receives the same text that passed the blank
                // check.
                Question.Content = Question.Content.Trim();

                var serviceResponse = await ServiceHelper.PostNewQuestion(Question);

                if (serviceResponse != null)
                {
                    // Sent without an argument; MyQuestionsViewModel reloads with the overlay on
                    // this message, while FavouritesViewModel listens only to
                    // QuestionDetailsViewModel.
                    MessagingCenter.Send(this, "RELOAD_QUETSIONS");

                    UserDialogs.Instance.HideLoading();
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                    await UserDialogs.Instance.AlertAsync("Something went wrong. Please try again.");
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync("Question text is required.");
            }
        }

        private void OnCancelCommandClick(object obj)
        {
            Application.Current.MainPage.Navigation.PopModalAsync();
        }
        
        /// <summary>
        /// Load Cities for Autocomplete
        /// </summary>
        public async void LoadCities(string searchTerm)
        {
            var responseCities = await WorldCityHelper.LoadWorldCities(searchTerm);
            Cities.Clear();
            Cities.AddRange(responseCities, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

            // Selects the first search result, or null when nothing matched, so a search with no
            // results blocks posting until another search finds a city.
            SelectedCity = Cities.FirstOrDefault();
        }
    }
}
