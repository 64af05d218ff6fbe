/*
 * Holds the current user's favourite questions for a list view and decides whether the list or an
 * empty state is shown. LoadQuestions is the one path that fetches data. LoadData calls it only
 * while the collection is empty, the load-more command calls it after a delay, and a
 * RELOAD_QUETSIONS message from QuestionDetailsViewModel reloads it without the loading overlay.
 * ShowAnswers and NavigateToUserProfile push detail pages on the main navigation stack.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using City.Base;
using City.Helpers;
using City.Models;
using Xamarin.Forms;
using System;
using MvvmHelpers;
using City.Views;
using Syncfusion.ListView.XForms;

namespace City.ViewModels
{
    public class FavouritesViewModel : CityBaseViewModel
    {
       
        private ObservableRangeCollection<Question> favouriteQuestions;
        public ObservableRangeCollection<Question> FavouriteQuestions
        {
            get => favouriteQuestions;
            set { favouriteQuestions = value; OnPropertyChanged("FavouriteQuestions"); }
        }

        public bool ShouldShowList
        {
            get => shouldShowList;
            set { shouldShowList = value; OnPropertyChanged("ShouldShowList"); }
        }

        /// <summary>
        /// Starts false, so the list stays hidden until a load returns at least one question.
        /// </summary>
        bool shouldShowList = false;

        public ICommand LoadMoreItemsCommand { get; set; }

        public FavouritesViewModel()
        {
            LoadMoreItemsCommand = new Command(OnLoadMoreClicked);
            FavouriteQuestions = new ObservableRangeCollection<Question>();


            // Only messages sent by a QuestionDetailsViewModel reach this handler, and the
            // returned task is not awaited, so the handler returns before the reload ends.
            MessagingCenter.Subscribe<QuestionDetailsViewModel>(this, "RELOAD_QUETSIONS", (sender) => {
                LoadQuestions(false);
            });
        }

        private async void OnLoadMoreClicked(object obj)
        {
            // The command parameter is taken to be the SfListView itself, so its IsBusy flag can
            // show the list's own busy state around the delay and reload.
            var listView = obj as SfListView;
            listView.IsBusy = true;
            await Task.Delay(2500);
            await LoadQuestions(true);
            listView.IsBusy = false;
        }

        /// <summary>
        /// Loads the Questions list
        /// </summary>
        public async Task<bool> LoadQuestions(bool shouldShowBusyIndicator = true)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            if (shouldShowBusyIndicator)
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }

            //Get Questions from the service
            var responseQuestions = await ServiceHelper.GetFavouriteQuestions(App.CurrentUser.Id);

            // A null or empty response leaves the previous items in the collection but hides the
            // list.
            if (responseQuestions != null && responseQuestions.Count > 0)
            {
                //Update the list of Questions
                FavouriteQuestions.Clear();
                FavouriteQuestions.AddRange(responseQuestions, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                ShouldShowList = true;
                tcs.SetResult(true);
            }
            else
            {
                ShouldShowList = false;
                tcs.SetResult(false);
            }

            UserDialogs.Instance.HideLoading();
            // The source was already completed on both branches above, so reading Result returns
            // at once without blocking.
            return tcs.Task.Result;
        }

        /// <summary>
        /// Lifecycle method that is called when Questions tab is tapped
        /// </summary>
        public override void LoadData()
        {
            //Only load the questions when previous instance is not already present
            if (FavouriteQuestions.Count == 0)
            {
                // Not awaited, so LoadData returns while the fetch is still running.
                LoadQuestions();
            }
        }

        /// <summary>
        /// Navigate to Question detail view showing answers
        /// </summary>
        /// <param name="selectedQuestion">Selected question.</param>
        public void ShowAnswers(Question selectedQuestion)
        {
            if (selectedQuestion != null)
            {
                Application.Current.MainPage.Navigation.PushAsync(new QuestionDetail(selectedQuestion));
            }
        }

        public void NavigateToUserProfile(User selectedUser)
        {
            if (selectedUser != null)
            {
                Application.Current.MainPage.Navigation.PushAsync(new UserProfile(selectedUser));
            }
        }
    }
}
