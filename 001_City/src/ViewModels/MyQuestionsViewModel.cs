/*
 * Holds the questions the current user asked and toggles between the list and an empty state.
 * LoadQuestions fetches them through ServiceHelper.GetMyQuestions; LoadData calls it only while
 * the collection is empty, the load-more command after a delay, and two RELOAD_QUETSIONS
 * subscriptions reload it when a QuestionDetailsViewModel or NewQuestionViewModel sends that
 * message. ShowAnswers opens a question's detail page.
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
    public class MyQuestionsViewModel : CityBaseViewModel
    {
       
        private ObservableRangeCollection<Question> myQuestions;
        public ObservableRangeCollection<Question> MyQuestions
        {
            get => myQuestions;
            set { myQuestions = value; OnPropertyChanged("MyQuestions"); }
        }

        public bool ShouldShowList
        {
            get => shouldShowList;
            set { shouldShowList = value; OnPropertyChanged("ShouldShowList"); }
        }

        bool shouldShowList = false;

        public ICommand LoadMoreItemsCommand { get; set; }

        public MyQuestionsViewModel()
        {
            LoadMoreItemsCommand = new Command(OnLoadMoreClicked);
            MyQuestions = new ObservableRangeCollection<Question>();


            // Reloads triggered from a detail page skip the overlay; the subscription below, for a
            // newly posted question, shows it.
            MessagingCenter.Subscribe<QuestionDetailsViewModel>(this, "RELOAD_QUETSIONS", (sender) => {
                LoadQuestions(false);
            });

            MessagingCenter.Subscribe<NewQuestionViewModel>(this, "RELOAD_QUETSIONS", (sender) => {
                LoadQuestions();
            });
        }

        private async void OnLoadMoreClicked(object obj)
        {
            // The command parameter is taken as the SfListView so its own busy indicator covers
            // the delay and the reload, which also shows the full-screen overlay.
            var listView = obj as SfListView;
            listView.IsBusy = true;
            await Task.Delay(2500);
            await LoadQuestions();
            listView.IsBusy = false;
        }

        /// <summary>
        /// Loads the Questions list
        /// </summary>
        public async Task<bool> LoadQuestions(bool showBusyIndicator = true)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            if (showBusyIndicator)
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }

            //Get Questions from the service
            var responseQuestions = await ServiceHelper.GetMyQuestions(App.CurrentUser.Id);

            // On a null or empty response the old items stay in the collection but ShouldShowList
            // turns false, hiding them.
            if (responseQuestions != null && responseQuestions.Count > 0)
            {
                //Update the list of Questions
                MyQuestions.Clear();
                MyQuestions.AddRange(responseQuestions, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                ShouldShowList = true;
                tcs.SetResult(true);
            }
            else
            {
                ShouldShowList = false;
                tcs.SetResult(false);
            }

            UserDialogs.Instance.HideLoading();
            // Both branches completed the source already, so Result is read without blocking.
            return tcs.Task.Result;
        }

        /// <summary>
        /// Lifecycle method that is called when Questions tab is tapped
        /// </summary>
        public override async void LoadData()
        {
            //Only load the questions when previous instance is not already present
            if (MyQuestions.Count == 0)
            {
                await LoadQuestions();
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
                // The question's AskedBy is overwritten with App.CurrentUser, since this list is
                // fetched by the current user's Id.
                selectedQuestion.AskedBy = App.CurrentUser;
                Application.Current.MainPage.Navigation.PushAsync(new QuestionDetail(selectedQuestion));
            }
        }
    }
}
