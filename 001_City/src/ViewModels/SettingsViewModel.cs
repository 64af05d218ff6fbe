/*
 * Backs the settings screen: it exposes the signed-in user and commands that open the profile and
 * city management pages or share an invite through the platform share sheet. UpdateCurrentUser
 * writes App.CurrentUser to local storage through LocalAppUserHelper and then reassigns
 * CurrentUser so bound views re-read it.
 */
using City.Helpers;
using City.Models;
using City.Views;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class SettingsViewModel : MvvmHelpers.BaseViewModel
    {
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

        public ICommand InviteFriendsCommand { get; set; }
        public ICommand EditProfileCommand { get; set; }
        public ICommand ManageCitiesCommand { get; set; }

        public SettingsViewModel()
        {
            CurrentUser = App.CurrentUser;

            InviteFriendsCommand = new Command(OnInviteFriendsClicked);
            EditProfileCommand = new Command(OnEditProfileCommandClick);
            ManageCitiesCommand = new Command(OnManageCitiesClicked);
        }

        private void OnManageCitiesClicked(object obj)
        {
            Application.Current.MainPage.Navigation.PushAsync(new ManageMyCities());
        }

        private void OnEditProfileCommandClick(object obj)
        {
            // Always edits App.CurrentUser, not the CurrentUser property, though both start as the
            // same reference.
            Application.Current.MainPage.Navigation.PushAsync(new UserProfile(App.CurrentUser));
        }

        private void OnInviteFriendsClicked(object obj)
        {
            // Returns silently when the device cannot share.
            if (!CrossShare.IsSupported)
                return;

            CrossShare.Current.Share(
                new ShareMessage
                {
                    Title = "Download City App",
                    Text = "Find more about any city in the world",
                    Url = "https://download.example/"
                });
        }

        public async Task<bool> UpdateCurrentUser()
        {
            var result = await LocalAppUserHelper.UpdateLocalUserData(App.CurrentUser);
            // The setter raises a change even when the reference is unchanged, which refreshes
            // bindings after an edit.
            CurrentUser = App.CurrentUser;

            return result;
        }
    }
}
