/*
 * Backs the profile screen for a given user, or for App.CurrentUser when none is passed. The
 * gender picker is a list of enum names: choosing one writes the matching GenderEnum value into
 * CurrentUser at once through the SelectedGender setter, and PopulateGenderList does the reverse
 * after loading or saving. A new image is picked or taken through Plugin.Media, uploaded through
 * BlobStorageService, and its address stored in CurrentUser.Image. SaveUserData then checks the
 * age, sends the profile to the service and stores the returned user locally.
 */
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class UserProfileViewModel: MvvmHelpers.BaseViewModel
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

        private MvvmHelpers.ObservableRangeCollection<String> genders;

        public MvvmHelpers.ObservableRangeCollection<String> Genders
        {
            get { return genders; }
            // Raises no change notification; it is assigned once in the constructor, before the
            // list is filled.
            set { genders = value;}
        }

        private string selectedGender;

        public string SelectedGender
        {
            get { return selectedGender; }
            set { selectedGender = value;
                OnPropertyChanged();
                // Runs on every assignment, so CurrentUser must already be set before
                // SelectedGender is given a value.
                UpdateGenderForUser();
            }
        }

        void UpdateGenderForUser()
        {
            if (!string.IsNullOrEmpty(SelectedGender))
            {
                // The labels match GenderEnum names as produced by ToString, e.g. "Male" maps to
                // GenderEnum.Male; any other non-empty text falls back to Female.
                switch (SelectedGender)
                {
                    case "Female":
                        CurrentUser.Gender = GenderEnum.Female;
                        break;
                    case "Male":
                        CurrentUser.Gender = GenderEnum.Male;
                        break;
                    case "NotDisclosed":
                        CurrentUser.Gender = GenderEnum.NotDisclosed;
                        break;
                    default:
                        CurrentUser.Gender = GenderEnum.Female;
                        break;
                }
            }
        }

        public ICommand SelectImageCommand { get; set; }

        private bool isInEditMode;

        public bool IsInEditMode
        {
            get { return isInEditMode; }
            set { isInEditMode = value;
                OnPropertyChanged();
            }
        }

        public UserProfileViewModel(User _user)
        {
            SelectImageCommand = new Command(OnSelectImageCommandClicked);
            Genders = new MvvmHelpers.ObservableRangeCollection<string>();
            // CurrentUser is set before PopulateGenderList, which assigns SelectedGender and so
            // writes into CurrentUser.
            CurrentUser = _user == null ? App.CurrentUser : _user;

            PopulateGenderList();
        }

        void PopulateGenderList()
        {
            Genders.Clear();
            Genders.Add(GenderEnum.Female.ToString());
            Genders.Add(GenderEnum.Male.ToString());
            Genders.Add(GenderEnum.NotDisclosed.ToString());
            
            // Unknown enum values select NotDisclosed here, whereas unknown strings map to Female
            // in UpdateGenderForUser.
            switch(CurrentUser.Gender)
            {
                case GenderEnum.Female:
                    SelectedGender = GenderEnum.Female.ToString();
                    break;
                case GenderEnum.Male:
                    SelectedGender = GenderEnum.Male.ToString();
                    break;
                case GenderEnum.NotDisclosed:
                    SelectedGender = GenderEnum.NotDisclosed.ToString();
                    break;
                default:
                    SelectedGender = GenderEnum.NotDisclosed.ToString();
                    break;
            }
        }

        public async Task UpdateCurrentUser()
        {
            UserDialogs.Instance.ShowLoading("Please Wait..");
            // On failure only an alert is shown; CurrentUser is still reassigned and the dialog
            // hidden.
            if (!await LocalAppUserHelper.UpdateLocalUserData(App.CurrentUser))
            {
                UserDialogs.Instance.Alert("Something went wrong. Please try again.");
            }
            CurrentUser = App.CurrentUser;
            UserDialogs.Instance.HideLoading();
        }

        async void OnSelectImageCommandClicked(object obj)
        {
           try
            {
                // The returned text is the chosen button's label; Cancel or any other result falls
                // to the default case and does nothing.
                var choice = await UserDialogs.Instance.ActionSheetAsync("Select Image source", "Cancel", null, null,
                    "Camera",
                    "Gallery"
                    );
                switch (choice)
                {
                    case "Camera":
                        // These helpers are async void and not awaited, so their errors are caught
                        // in their own try blocks, not by the catch below.
                        TakePicFromCamera();
                        break;
                    case "Gallery":
                        PickAPicFromGallery();
                        break;
                    default:
                        break;
                }

            }
            catch (Exception)
            {
            }
        }

        async void PickAPicFromGallery()
        {
            // for reducing intial wait time we are initializing on select image
            try
            {
                IsBusy = true;
                // The loading dialog is shown before Initialize, so it also covers the wait for
                // the media plugin.
                UserDialogs.Instance.ShowLoading("Please Wait..");
                await CrossMedia.Current.Initialize();

                using MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    CustomPhotoSize = 15,
                    CompressionQuality = 30,
                });

                // A null file, when no photo is picked, skips the upload but still clears the busy
                // state below.
                if (file != null)
                {
                    using var stream = file.GetStream();
                    var uri = await BlobStorageService.SaveBlockBlob(stream);

                    if(uri != null)
                    {
                        // Nothing here saves the user; the new address stays on CurrentUser until
                        // it is saved elsewhere, e.g. by SaveUserData.
                        CurrentUser.Image = uri.Uri.ToString();
                    } 
                }

                IsBusy = false;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Something went wrong: " + ex, null, null);
            }
        }

        async void TakePicFromCamera()
        {
            // for reducing intial wait time we are initializing on select image
            try
            {
                IsBusy = true;
                await CrossMedia.Current.Initialize();
                // Stops with an alert if the device has no usable camera; the loading dialog has
                // not been shown yet, so only IsBusy is reset.
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    IsBusy = false;
                    UserDialogs.Instance.Alert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                using MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    CustomPhotoSize = 15,
                    CompressionQuality = 30,
                    AllowCropping = true,
                });

                if (file == null)
                {
                    IsBusy = false;
                    return;
                }

                // Shown only once a photo has come back, unlike the gallery path, which shows it
                // before initializing.
                UserDialogs.Instance.ShowLoading("Please Wait..");
                using var stream = file.GetStream();

                var uri = await BlobStorageService.SaveBlockBlob(stream);

                if (uri != null)
                {
                    CurrentUser.Image = uri.Uri.ToString();
                }
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                IsBusy = false;
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Something went wrong: " + ex, null, null);
            }
        }

        public async void SaveUserData()
        {
            var dob = CurrentUser.DOB;
            // Whole years, so a birthday still ahead this year does not count yet.
            var yearsSinceDOBChosen = CurrentUser.Age;

            // Stops before the loading dialog is shown, e.g. an Age of 17 gives the alert and
            // nothing is sent.
            if(yearsSinceDOBChosen < 18)
            {
                await UserDialogs.Instance.AlertAsync("Your Date of Birth should be at least 18 years ago.");
                return;
            }

            UserDialogs.Instance.ShowLoading("Please Wait..");
            // Writes SelectedGender into CurrentUser again so the sent profile carries the
            // picker's value.
            UpdateGenderForUser();
            var updatedUser = await ServiceHelper.UpdateUserProfile(CurrentUser);
            
            if(updatedUser !=null)
            {
                // The service's copy replaces the edited user and is saved locally, and the picker
                // is rebuilt from its Gender.
                CurrentUser = updatedUser;
                await LocalAppUserHelper.UpdateLocalUserData(CurrentUser);
                PopulateGenderList();
            }
            else
            {
                UserDialogs.Instance.Alert("Something went wrong. Please try again.");
            }

            UserDialogs.Instance.HideLoading();
        }
    }
}
