/*
 * Drives the forgot-password page with navigation only: GetPinCommand pushes the LoginStep2 page
 * for entering a key, and SignUpCommand pops the current page to return to the one before it. No
 * service call is made here.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using City.Base;
using City.Helpers;
using City.Models;
using City.Views;
using MvvmHelpers;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        public ICommand GetPinCommand { get; set; }

        public ICommand SignUpCommand { get; set; }

        private User user;

        public User User
        {
            get => user;
            set { user = value; OnPropertyChanged("User"); }
        }

        public ForgotPasswordViewModel()
        {
            GetPinCommand = new Command(OnGetPinClick);
            SignUpCommand = new Command(OnSignUpClick);
        }

        private void OnSignUpClick(object obj)
        {
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private void OnGetPinClick(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new LoginStep2());
        }
    }
}
