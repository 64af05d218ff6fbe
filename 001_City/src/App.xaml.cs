/*
 * Starts the Forms app: the constructor shows a MainPage, then OnStart replaces it with a black
 * navigation stack. That stack opens on Dashboard when a saved user exists and on LoginStep1
 * otherwise.
 */
using City.Models;
using City.Views;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace City
{
    public partial class App : Application
    {
        /// <summary>
        /// The signed-in user; LocalAppUserHelper keeps it under "USERDATA" in Properties.
        /// </summary>
        public static User CurrentUser { get; set; }

        public App()
        {
            InitializeComponent();
            MainPage = new MainPage();
        }

        protected override void OnStart()
        {
            Page startPage;
            // The "USERDATA" value is cast to string and read as JSON into CurrentUser; a value of
            // any other type would throw at the cast.
            if (Properties.TryGetValue("USERDATA", out var userData))
            {
                CurrentUser = JsonConvert.DeserializeObject<User>((string)userData);
                startPage = new Dashboard(CurrentUser);
            }
            else
            {
                startPage = new LoginStep1();
            }
            MainPage = new NavigationPage(startPage) { BarBackgroundColor = Color.Black, BarTextColor = Color.FromHex("#EACC20") };
        }
    }
}
