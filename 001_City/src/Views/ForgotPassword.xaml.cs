/*
 * Builds the page from compiled XAML, then makes a new ForgotPasswordViewModel its binding context
 * and exposes that view model as a property.
 */
using City.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassword : ContentPage
    {
        public ForgotPasswordViewModel ForgotPasswordViewModel { get; set; }

        public ForgotPassword()
        {
            InitializeComponent();
            ForgotPasswordViewModel = new ForgotPasswordViewModel();
            BindingContext = ForgotPasswordViewModel;
        }
    }
}
