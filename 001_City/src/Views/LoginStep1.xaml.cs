/*
 * Builds the page from compiled XAML and hides the navigation bar that its NavigationPage would
 * show. It then binds the page to a new LoginStep1ViewModel, exposed as a property.
 */
using City.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace City.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginStep1 : ContentPage
    {
        public LoginStep1ViewModel LoginStep1ViewModel { get; set; }

        public LoginStep1()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            LoginStep1ViewModel = new LoginStep1ViewModel();
            BindingContext = LoginStep1ViewModel;
        }
    }
}
