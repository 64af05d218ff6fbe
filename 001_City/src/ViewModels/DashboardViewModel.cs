/*
 * Backs the dashboard page: its constructor passes App.CurrentUser to
 * LocalAppUserHelper.UpdateLocalUserData, and NewQuestionCommand opens the NewQuestion page
 * modally over the current main page.
 */
using System.Windows.Input;
using City.Views;
using MvvmHelpers;
using Acr.UserDialogs;
using Xamarin.Forms;
using City.Helpers;

namespace City.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        public ICommand NewQuestionCommand { get; set; }

        public DashboardViewModel()
        {
            NewQuestionCommand = new Command(OnNewQuestionClicked);

            LocalAppUserHelper.UpdateLocalUserData(App.CurrentUser);
        }

        private void OnNewQuestionClicked(object obj)
        {
            Application.Current.MainPage.Navigation.PushModalAsync(new NewQuestion());
        }
    }
}
