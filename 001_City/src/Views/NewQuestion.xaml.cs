/*
 * Code-behind for a page that binds to its own view model and asks it to load cities once the
 * autocomplete text has three or more characters.
 */
using City.ViewModels;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewQuestion : ContentPage
    {
        public NewQuestionViewModel NewQuestionViewModel { get; set; }

        public NewQuestion()
        {
            InitializeComponent();

            NewQuestionViewModel = new NewQuestionViewModel();
            BindingContext = NewQuestionViewModel;
        }

        private void SfAutoComplete_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            // The null check covers an event raised before the constructor sets the view model;
            // "Pa" is ignored, "Par" loads.
            if (NewQuestionViewModel != null && !string.IsNullOrEmpty(e.Value) && e.Value.Length >= 3)
            {
                NewQuestionViewModel.LoadCities(e.Value);
            }
        }
    }
}
