/*
 * Code-behind for a page that shows one question and its answers, passing votes, pull-to-refresh,
 * profile taps and answer deletion to a QuestionDetailsViewModel that also serves as the binding
 * context. A swipe on an answer row records that row's index, and tapping the delete image in the
 * swipe area runs the view model's delete command with the recorded index.
 */
using City.Helpers;
using City.Models;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionDetail : ContentPage
    {
        /// <summary>
        /// Cached swipe-area image, so the delete tap recognizer is attached only once.
        /// </summary>
        private Image rightImage;

        public ViewModels.QuestionDetailsViewModel QuestionDetailsViewModel { get; set; }
        /// <summary>
        /// Holds -1 while a swipe is in progress or before any swipe has ended.
        /// </summary>
        private int itemIndex = -1;
        public QuestionDetail()
        {
            InitializeComponent();
            SetToolbarItemVisibility();

        }

        private void SetToolbarItemVisibility()
        {
            // When the view model is null the left side is null, so the button is kept only if the
            // current user or its Id is also null.
            if(QuestionDetailsViewModel?.CurrentQuestion?.AskedById != App.CurrentUser?.Id)
            {
                ToolbarItems.Remove(btnDelete);
            }
                
        }

        public QuestionDetail(Question _selectedQuestion)
        {
            InitializeComponent();
            QuestionDetailsViewModel = new ViewModels.QuestionDetailsViewModel(_selectedQuestion);
            BindingContext = QuestionDetailsViewModel;
            SetToolbarItemVisibility();


        }

        private void OnVoteUpClick(object sender, EventArgs e)
        {
            if(QuestionDetailsViewModel != null)
            {
                // The tap's parameter is cast directly to Answer, so any other parameter type
                // throws.
                QuestionDetailsViewModel.VoteUpCommandClick((Answer)((TappedEventArgs)e).Parameter);
            }
        }
        private void OnVoteDownClick(object sender, EventArgs e)
        {
            if (QuestionDetailsViewModel != null)
            {
                QuestionDetailsViewModel.VoteDownCommandClick((Answer)((TappedEventArgs)e).Parameter);
            }
        }

        private void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            // The indicator is cleared as soon as LoadAnswers returns.
            pullToRefresh.IsRefreshing = true;
            QuestionDetailsViewModel.LoadAnswers();
            pullToRefresh.IsRefreshing = false;
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            QuestionDetailsViewModel.NavigateToUserProfile((User)((TappedEventArgs)e).Parameter);
        }

        private void Delete()
        {
            // The index may still be -1 if the swipe has not ended, and CanExecute receives it as
            // is.
            if (QuestionDetailsViewModel.DeleteAnswerCommand.CanExecute(itemIndex))
            {
                QuestionDetailsViewModel.DeleteAnswerCommand.Execute(itemIndex);

            }
            // The swipe is closed whether or not the command ran.
            listAnswers.ResetSwipe(false);
        }
        private void ListView_SwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            itemIndex = -1;
        }

        private void ListView_SwipeEnded(object sender, Syncfusion.ListView.XForms.SwipeEndedEventArgs e)
        {
            itemIndex = e.ItemIndex;
        }

        private void rightImage_BindingContextChanged(object sender, EventArgs e)
        {
            if (rightImage == null)
            {
                rightImage = sender as Image;
                (rightImage.Parent as View).GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { Delete(); }) });
                rightImage.Source = "delete.png";
            }
        }
    }

}
