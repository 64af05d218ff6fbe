/*
 * Builds its own RecentQuestionsViewModel, makes it the binding context and forwards UI events to
 * it: autocomplete text loads cities, pull-to-refresh reloads questions, and taps open a user
 * profile or a question's answers.
 */
using System;
using Acr.UserDialogs;
using City.Models;
using City.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfAutoComplete.XForms;
using Humanizer;
using Plugin.Share;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecentQuestionsView : ContentView
    {
        public RecentQuestionsViewModel RecentQuestionsViewModel { get; set; }

        public RecentQuestionsView()
        {
            try
            {
                InitializeComponent();
                RecentQuestionsViewModel = new RecentQuestionsViewModel();
                this.BindingContext = RecentQuestionsViewModel;
            }
            catch (Exception ex)
            {
                var temp = ex.Message;
                // The bare throw rethrows the original exception with its stack, so construction
                // still fails if the XAML or the view model fails.
                throw;
            }

        }

        void SfAutoComplete_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            // Cities load only for at least three characters and no comma: "Par" triggers a load,
            // while "Pa" and "Paris, FR" do not.
            if (RecentQuestionsViewModel != null && !string.IsNullOrEmpty(e.Value) && e.Value.Length >= 3 && !e.Value.Contains(","))
            {
                RecentQuestionsViewModel.LoadCities(e.Value);
            }
        }

        async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // The indicator stays on until LoadQuestions completes.
            pullToRefresh.IsRefreshing = true;
            await RecentQuestionsViewModel.LoadQuestions(false);
            pullToRefresh.IsRefreshing = false;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The direct cast throws if the tap parameter is not a User.
            RecentQuestionsViewModel.NavigateToUserProfile((User)((TappedEventArgs)e).Parameter);
        }

        void ListViewItem_Tapped(System.Object sender, System.EventArgs e)
        {
            // The "as" cast passes null to ShowAnswers when the parameter is not a Question.
            RecentQuestionsViewModel.ShowAnswers((((TappedEventArgs)e).Parameter as Question));
            // Clearing the selection removes the highlight left by the tap.
            listRecentQuestions.SelectedItem = null;
        }
    }
}
