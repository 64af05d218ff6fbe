/*
 * Backs the recent-questions screen: it holds the city picked by the user, the questions for that
 * city and the city search results. Choosing a different city, or clearing it, runs LoadQuestions
 * at once through the SelectedCity setter, so most refreshes start from that assignment. LoadData
 * seeds the selection from App.CurrentUser's city. RELOAD_QUETSIONS messages from
 * NewQuestionViewModel and QuestionDetailsViewModel also trigger reloads, the first with the
 * loading dialog and the second without.
 */
using Acr.UserDialogs;
using City.Base;
using City.Helpers;
using City.Models;
using City.Views;
using MvvmHelpers;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;

namespace City.ViewModels
{
    public class RecentQuestionsViewModel : CityBaseViewModel
    {
        private ObservableRangeCollection<Models.Question> recentQuestions = new ObservableRangeCollection<Models.Question>();
        public ObservableRangeCollection<Models.Question> RecentQuestions
        {
            get
            {
                return recentQuestions;
            }
            set
            {
                recentQuestions = value;
                OnPropertyChanged();
            }
        }

        private ObservableRangeCollection<Models.City> cities = new ObservableRangeCollection<Models.City>();
        public ObservableRangeCollection<Models.City> Cities
        {
            get
            {
                return this.cities;
            }
            set
            {
                cities = value;
                OnPropertyChanged();
            }
        }

        private Models.City selectedCity;
        public Models.City SelectedCity
        {
            get { return selectedCity; }
            set
            {
                // The old value is compared before it is overwritten, so only an actual change
                // triggers a reload; assigning the same object again only raises the property
                // change.
                var shouldLoadQuestions = false;
                if (SelectedCity != value)
                {
                    shouldLoadQuestions = true;
                }
                selectedCity = value;
                OnPropertyChanged();
                if (shouldLoadQuestions)
                {
                    // Also runs for null, which takes the empty branch of LoadQuestions and hides
                    // the list.
                    LoadQuestions(true);
                }

            }
        }

        private User currentUser;
        public User CurrentUser
        {
            get { return currentUser; }
            set
            {
                currentUser = value;
                OnPropertyChanged();
            }
        }

        private bool shouldShowList;

        public bool ShouldShowList
        {
            get { return shouldShowList; }
            set 
            { 
                shouldShowList = value;
                OnPropertyChanged();
            }
        }


        public ICommand LoadMoreItemsCommand { get; set; }
        public ICommand ResetCityName { get; set; }

        public RecentQuestionsViewModel()
        {
            LoadMoreItemsCommand = new Command(OnLoadMoreClicked);
            ResetCityName = new Command(OnResetCityNameClick);

            // Both subscriptions use the same message name and are told apart by sender type; each
            // must match the sender's Send call exactly.
            MessagingCenter.Subscribe<NewQuestionViewModel>(this, "RELOAD_QUETSIONS",
                (sender) => {
                    LoadQuestions(true);
            });

            MessagingCenter.Subscribe<QuestionDetailsViewModel>(this, "RELOAD_QUETSIONS",
                (sender) => {
                    LoadQuestions(false);
                });
        }

        public void NavigateToUserProfile(User selectedUser)
        {
            if(selectedUser != null)
            {
                Application.Current.MainPage.Navigation.PushAsync(new UserProfile(selectedUser));
            }
        }

        private void OnResetCityNameClick(object obj)
        {
            // Goes through the setter, which clears the questions and hides the list.
            SelectedCity = null;
        }

        private async void OnLoadMoreClicked(object obj)
        {
            var eventListView = obj as SfListView;
            eventListView.IsBusy = true;
            // Waits 2.5 seconds before fetching, and the fetch reloads all of the city's questions
            // rather than adding a page.
            await Task.Delay(2500);
            await LoadQuestions();
            eventListView.IsBusy = false;
        }

        public async void LoadCities(string searchTerm)
        {
            var cities = await WorldCityHelper.LoadWorldCities(searchTerm);

            // The old results are cleared after the await, so overlapping searches do not add up.
            this.Cities.Clear();
            Cities.AddRange(cities, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
        }

        public async Task<bool> LoadQuestions(bool showBusyIndicator = true)
        {
            // Every branch sets the result before the method returns, so reading tcs.Task.Result
            // below does not block.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            if (SelectedCity != null)
            {
                IsBusy = true;

                if (showBusyIndicator){
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // Questions are looked up by the city's GoogleId, not its Id.
                var _cityQuestions = await ServiceHelper.GetQuestionsForCity(SelectedCity.GoogleId);

                if (_cityQuestions != null)
                {
                    RecentQuestions.Clear();
                    RecentQuestions.AddRange(_cityQuestions, System.Collections.Specialized.NotifyCollectionChangedAction.Add);
                    ShouldShowList = true;
                    tcs.SetResult(true);
                } else
                {
                    // A null result leaves the current questions and ShouldShowList as they were,
                    // but the dialog is still hidden.
                    tcs.SetResult(false);
                }

                UserDialogs.Instance.HideLoading();
                IsBusy = false;
            } else {
                RecentQuestions.Clear();
                ShouldShowList = false;
                tcs.SetResult(false);
            }

            // True only when the service returned a list; false for a failed call or when no city
            // is selected.
            return tcs.Task.Result;
        }

        public override void LoadData()
        {
            if(App.CurrentUser != null)
            {
                CurrentUser = App.CurrentUser;
                // May start a question load through the setter before the city is added to Cities.
                SelectedCity = CurrentUser.City;
                AddSelectedCity();
            }
        }

        void AddSelectedCity()
        {
            // Cities are matched by GoogleId, so the selection is not added again when a different
            // object with the same GoogleId is already listed.
            if (Cities != null && SelectedCity != null && !Cities.Any(x => x.GoogleId == SelectedCity.GoogleId))
            {
                Cities.Add(SelectedCity);
            }
        }

        public void ShowAnswers(Models.Question selectedQuestion)
        {
            if(selectedQuestion != null)
            {
                Application.Current.MainPage.Navigation.PushAsync(new Views.QuestionDetail(selectedQuestion));
            }
        }
    }
}
