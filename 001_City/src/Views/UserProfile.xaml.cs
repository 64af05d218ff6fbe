using City.Models;
using City.ViewModels;
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfile : ContentPage
    {
        public UserProfileViewModel UserProfileViewModel { get; set; }

        public TapGestureRecognizer TapGestureRecognizer { get; set; }

        public ToolbarItem EditCommand { get; set; }

        public UserProfile(User _user)
        {
            InitializeComponent();

            // The view model doubles as the page's binding context, so XAML bindings and the
            // "SelectImageCommand" path set on the tap recognizer resolve against it.
            UserProfileViewModel = new UserProfileViewModel(_user);
            BindingContext = UserProfileViewModel;

            // One recognizer instance is kept for the page's lifetime, so the Remove on save
            // detaches exactly the object that entering edit mode added.
            TapGestureRecognizer = new TapGestureRecognizer();

            //ToolBarItem
            AddToolBarItem();
        }

        private void AddToolBarItem()
        {
            // The edit item appears only when the signed-in user's Id matches the shown profile's;
            // if either user is null, the item is skipped.
            if (App.CurrentUser != null && UserProfileViewModel.CurrentUser != null && App.CurrentUser.Id.Equals(UserProfileViewModel.CurrentUser.Id))
            {
                EditCommand = new ToolbarItem
                {
                    Text = "Edit",
                    Icon = "edit.png"
                };

                EditCommand.Clicked += ToolbarItem_Clicked;
                ToolbarItems.Add(EditCommand);
            }
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // A single toolbar item serves as both Edit and Save; this flip decides which branch
            // runs.
            UserProfileViewModel.IsInEditMode = !UserProfileViewModel.IsInEditMode;

            if (UserProfileViewModel.IsInEditMode)
            {
                EditCommand.Text = "Save";
                EditCommand.Icon = "save.png";

                // An age of 0 is taken as no birth date yet, so the picker is seeded with a fixed
                // default instead of its own initial value.
                if (UserProfileViewModel.CurrentUser.Age == 0)
                {
                    dateDOB.Date = new DateTime(1990, 1, 1);
                }

                //Image Focus
                TapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, "SelectImageCommand");
                TapGestureRecognizer.NumberOfTapsRequired = 1;
                imgUserProfile.GestureRecognizers.Add(TapGestureRecognizer);
            }
            else
            {
                // Leaving edit mode is the save point; data is written before the item reverts to
                // Edit.
                UserProfileViewModel.SaveUserData();
                EditCommand.Text = "Edit";
                EditCommand.Icon = "edit.png";

                //Image Focus
                imgUserProfile.GestureRecognizers.Remove(TapGestureRecognizer);
            }
        }

        private async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            if (App.CurrentUser != null && UserProfileViewModel.CurrentUser != null && App.CurrentUser.Id.Equals(UserProfileViewModel.CurrentUser.Id))
            {
                // The refresh runs only for the owner's profile; IsRefreshing is cleared for every
                // profile, once UpdateCurrentUser has finished.
                pullToRefresh.IsRefreshing = true;
                await UserProfileViewModel.UpdateCurrentUser();
            }
            // Runs on both paths so the spinner stops even for other users' profiles.
            pullToRefresh.IsRefreshing = false;
        }
    }
}
