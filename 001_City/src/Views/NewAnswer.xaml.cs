/*
 * Builds the page from compiled XAML, then passes the given Question to a new NewAnswerViewModel,
 * which becomes the binding context and a property.
 */
using City.Models;
using City.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewAnswer : ContentPage
    {
        public NewAnswerViewModel NewAnswerViewModel { get; set; }

        public NewAnswer(Question _question)
        {
            InitializeComponent();
            NewAnswerViewModel = new NewAnswerViewModel(_question);
            BindingContext = NewAnswerViewModel;
        }
    }
}
