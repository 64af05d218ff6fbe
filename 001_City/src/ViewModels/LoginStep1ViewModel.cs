/*
 * Handles the first sign-up step: it checks that a name and a well-formed email were entered,
 * registers the User through ServiceHelper.RegisterUser, stores the returned user in
 * App.CurrentUser and pushes LoginStep2. ForgotPasswordCommand pushes the ForgotPassword page
 * instead.
 */
using System;
using System.Windows.Input;
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using MvvmHelpers;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class LoginStep1ViewModel : BaseViewModel
    {
        public ICommand SignUpCommand { get; set; }

        public ICommand ForgotPasswordCommand { get; set; }

        public User User { get => user; set { user = value; OnPropertyChanged("User"); } }

        User user = new User();

        public LoginStep1ViewModel()
        {
            SignUpCommand = new Command(OnSignUpClick);
            ForgotPasswordCommand = new Command(OnForgotPasswordClick);
        }

        private void OnForgotPasswordClick(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new Views.ForgotPassword());
        }

        private async void OnSignUpClick(object obj)
        {
            // Both fields are checked before the format test, so IsValid only ever sees a
            // non-empty string here.
            if (string.IsNullOrEmpty(User.Name) || string.IsNullOrEmpty(User.Email))
            {
                await UserDialogs.Instance.AlertAsync("Name & Email are both required.");
                return;
            }

            if (!IsValid(User.Email))
            {
                await UserDialogs.Instance.AlertAsync("The email entered is not in valid format, please check & try again.");
                return;
            }

            UserDialogs.Instance.ShowLoading("Please Wait..");

            // A null response is the failure signal; the overlay is hidden on both branches, after
            // navigation on success.
            var response = await ServiceHelper.RegisterUser(User);

            if (response != null)
            {
                // The returned user replaces App.CurrentUser, whose Pin
                // LoginStep2ViewModel.ValidatePin later compares the entered key against.
                App.CurrentUser = response;
                //Go to next page.
                await Application.Current.MainPage.Navigation.PushAsync(new Views.LoginStep2());
                UserDialogs.Instance.HideLoading();
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Something went wrong. Please try again.");
            }

        }

        /// <summary>
        /// Uses MailAddress parsing as the format test: a FormatException, as for a string without
        /// an @ such as abc, yields false.
        /// </summary>
        public bool IsValid(string emailaddress)
        {
            try
            {
                System.Net.Mail.MailAddress m = new System.Net.Mail.MailAddress(emailaddress);

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

    }
}
