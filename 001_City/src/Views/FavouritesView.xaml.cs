/*
 * Creates its own FavouritesViewModel, binds the view to it, and passes pull-to-refresh and tap
 * events on to it. Taps read the gesture's Parameter as a User or a Question.
 */
using System;
using City.Models;
using City.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavouritesView : ContentView
    {
        public FavouritesViewModel FavouritesViewModel { get; set; }

        public FavouritesView()
        {
            InitializeComponent();
            FavouritesViewModel = new FavouritesViewModel();
            BindingContext = FavouritesViewModel;
        }

        private async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // The spinner stays on until the awaited load finishes.
            pullToRefresh.IsRefreshing = true;
            await FavouritesViewModel.LoadQuestions(false);
            pullToRefresh.IsRefreshing = false;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, EventArgs e)
        {
            // The direct cast requires the tap parameter to be a User.
            FavouritesViewModel.NavigateToUserProfile((User)(((TappedEventArgs)e).Parameter));
        }

        void ListViewItem_Tapped(System.Object sender, EventArgs e)
        {
           // `as` passes null to ShowAnswers when the parameter is not a Question.
           FavouritesViewModel.ShowAnswers( ((TappedEventArgs)e).Parameter as Question);
        }
    }
}
