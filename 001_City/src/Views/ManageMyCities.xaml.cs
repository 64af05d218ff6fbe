/*
 * Page that creates its own view model, binds to it, and asks it to load cities as the user types
 * into an autocomplete box.
 */
namespace City.Views
{
    using Syncfusion.SfAutoComplete.XForms;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageMyCities : ContentPage
    {
        public ManageMyCitiesViewModel ManageMyCitiesViewModel { get; set; }

        public ManageMyCities()
        {
            InitializeComponent();
            ManageMyCitiesViewModel = new ManageMyCitiesViewModel();
            // Bindings in the page resolve against this view model.
            BindingContext = ManageMyCitiesViewModel;
        }
        private void SfAutoComplete_ValueChanged(object sender, Syncfusion.SfAutoComplete.XForms.ValueChangedEventArgs e)
        {
            // Lookups run only for text of three or more characters without a comma, so "Par"
            // loads but "Pa" and "Paris, FR" do not.
            if(ManageMyCitiesViewModel != null && !string.IsNullOrEmpty(e.Value) && e.Value.Length >= 3 && !e.Value.Contains(","))
            {
                ManageMyCitiesViewModel.LoadCities(e.Value);
            }
        }
    }
}
