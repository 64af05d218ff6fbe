using Acr.UserDialogs;
using City.ViewModels;
using City.Views;
using FormsHost;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;

namespace City.Tests;

/// <summary>
/// Starts the backend stand-in on a free loopback port and points the app's settings at it; the app itself is
/// started through FormsHost, as the program starts it.
/// </summary>
public sealed class AppFixture : IDisposable
{
    readonly WebApplication backend;

    public AppFixture()
    {
        backend = CityBackend.Program.Create(["--urls", "http://127.0.0.1:0"]);
        backend.StartAsync().GetAwaiter().GetResult();
        var url = backend.Urls.First() + "/";
        Environment.SetEnvironmentVariable("CITY_BACKEND_URL", url);
        Environment.SetEnvironmentVariable("CITY_PLACES_URL", url + "places/");
        Environment.SetEnvironmentVariable("CITY_STORAGE_CONNECTION", Environment.GetEnvironmentVariable("CITY_STORAGE_CONNECTION") ?? "UseDevelopmentStorage=true");
        Host.PropertiesFile = Path.Combine(Path.GetTempPath(), $"city-tests-{Guid.NewGuid():N}.json");
    }

    public void Dispose() => backend.StopAsync().GetAwaiter().GetResult();
}

[CollectionDefinition("App")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}

public static class Driver
{
    public static App StartFresh()
    {
        // The app saves the signed-in user in the background; let the last test's saves land first.
        Thread.Sleep(300);
        File.Delete(Host.PropertiesFile);
        App.CurrentUser = null;
        return Host.Start();
    }

    public static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

    public static Page Top => Navigation.Navigation.ModalStack.LastOrDefault() ?? Navigation.CurrentPage;

    public static void Until(Func<bool> condition, string what = "condition")
    {
        var end = DateTime.UtcNow.AddSeconds(15);
        while (!condition())
        {
            if (DateTime.UtcNow > end)
                throw new TimeoutException($"{what}; dialogs: {string.Join(" | ", UserDialogs.Instance.Shown)}");
            Thread.Sleep(25);
        }
    }

    /// <summary>Runs a user's action and waits for the dialog it must show.</summary>
    public static void Refused(Action action, string message)
    {
        UserDialogs.Instance.Shown.Clear();
        action();
        Until(() => UserDialogs.Instance.Shown.Any(s => s.Contains(message)), message);
    }

    public static IEnumerable<T> Find<T>(Element root) =>
        ((IElementController)root).LogicalChildren.SelectMany(c => c is T t ? new[] { t }.Concat(Find<T>(c)) : Find<T>(c));

    public static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view);

    /// <summary>Builds a list row from its template as the renderer would.</summary>
    public static View Row(Syncfusion.ListView.XForms.SfListView list, object item)
    {
        var row = (View)list.ItemTemplate.CreateContent();
        row.Parent = list;
        row.BindingContext = item;
        return row;
    }

    /// <summary>Signs a user up (a known email signs in again) through LoginStep1 and LoginStep2, taking the first city found.</summary>
    public static Dashboard SignIn(string name, string email = null, string citySearch = "par")
    {
        StartFresh();
        var step1 = (LoginStep1ViewModel)Top.BindingContext;
        step1.User.Name = name;
        step1.User.Email = email ?? $"{name.ToLowerInvariant()}.{Guid.NewGuid():N}@example.org";
        step1.SignUpCommand.Execute(null);
        Until(() => Top is LoginStep2, "LoginStep2");

        var step2 = (LoginStep2)Top;
        step2.FindByName<Syncfusion.XForms.MaskedEdit.SfMaskedEdit>("maskedEdit").Value = App.CurrentUser.Pin;
        step2.FindByName<Syncfusion.SfAutoComplete.XForms.SfAutoComplete>("cityAutoComplete").Text = citySearch;
        Until(() => step2.LoginStep2ViewModel.SelectedCity != null, "a city");
        step2.LoginStep2ViewModel.GetStartedCommand.Execute(null);
        Until(() => Top is Dashboard && App.CurrentUser.City != null, "Dashboard");
        return (Dashboard)Top;
    }
}
