/*
 * A Xamarin.Forms view of questions: it makes its own MyQuestionsViewModel as binding context,
 * hands a tapped question to ShowAnswers, and reloads questions on pull-to-refresh.
 */
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyQuestionsView : ContentView
	{
        public ViewModels.MyQuestionsViewModel MyQuestionsViewModel { get; set; }
        public MyQuestionsView()
		{
			InitializeComponent();
            MyQuestionsViewModel = new ViewModels.MyQuestionsViewModel();
            BindingContext = MyQuestionsViewModel;
        }
        private void ListMyQuestions_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The first added item is passed as the question, then the selection is cleared so the
            // list keeps no selected row.
            MyQuestionsViewModel.ShowAnswers(e.AddedItems[0] as Models.Question);
            (sender as SfListView).SelectedItem = null;
        }
        private async void PullToRefresh_Refreshing(object sender, EventArgs e)
        {
            pullToRefresh.IsRefreshing = true;
            // The refresh indicator stays on until this awaited load finishes.
            await MyQuestionsViewModel.LoadQuestions(false);
            pullToRefresh.IsRefreshing = false;
        }
    }
}
