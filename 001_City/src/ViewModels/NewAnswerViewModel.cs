/*
 * Backs a modal page for answering a question: PostNewAnswerCommand fills in the author and the
 * question given to the constructor, sends the answer through ServiceHelper.PostNewAnswer and, on
 * a non-null response, broadcasts RELOAD_ANSWERS with that response and closes the modal;
 * CancelCommand just closes it.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using MvvmHelpers;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class NewAnswerViewModel : BaseViewModel
    {
        private Answer answer = new Answer();

        public Answer Answer { get => answer; set { answer = value; OnPropertyChanged("Answer"); } }

        public Question CurrentQuestion { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand PostNewAnswerCommand { get; set; }

        public NewAnswerViewModel(Question _question)
        {
            CancelCommand = new Command(OnCancelCommandClick);
            PostNewAnswerCommand = new Command(OnPostNewAnswerCommandClick);

            // A null question leaves CurrentQuestion null, and the answer is then posted with a
            // null Question.
            if (_question != null)
            {
                CurrentQuestion = _question;
            }
        }

        private async void OnPostNewAnswerCommandClick(object obj)
        {
            // Text made only of whitespace fails the trimmed check, so three spaces are rejected;
            // accepted text is stored trimmed before sending.
            if (Answer != null && !string.IsNullOrEmpty(Answer.Content) && !string.IsNullOrEmpty(Answer.Content.Trim()))
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");

                Answer.AnsweredBy = App.CurrentUser;
                Answer.Question = CurrentQuestion;
                Answer.Content = Answer.Content.Trim();

                var serviceResponse = await ServiceHelper.PostNewAnswer(Answer);

                if (serviceResponse != null)
                {
                    // The response travels as the message argument, so subscribers receive the
                    // service's returned object rather than the local Answer.
                    MessagingCenter.Send(this, "RELOAD_ANSWERS", serviceResponse);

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
                await UserDialogs.Instance.AlertAsync("Answer text is required.");
            }
        }

        private void OnCancelCommandClick(object obj)
        {
            Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
