/*
 * Checks rules that hold across the app: each page gets its view model type, and the dashboard's
 * tabs come in a fixed order. It also checks how the city picker searches and narrows results, and
 * what ServiceHelper returns for ids the backend does not know. Tests run in the shared App
 * collection against the fixture's backend.
 */
using City.Helpers;
using City.Models;
using City.ViewModels;
using City.Views;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using static City.Tests.Driver;

namespace City.Tests;

[Collection("App")]
public class RuleTests
{
    /// <summary>
    /// Posts straight through ServiceHelper and blocks on the result. Pages that need an existing
    /// question can then be built without going through the UI.
    /// </summary>
    static Question NewQuestion(User user) =>
        ServiceHelper.PostNewQuestion(new Question { AskedById = user.Id, Content = "Rule?", City = new Models.City { Name = "Oslo", GoogleId = "oslo-rules" } }).Result;

    [Fact]
    public void EveryPageOpensWithItsViewModel()
    {
        var dashboard = SignIn("Pat");
        var question = NewQuestion(App.CurrentUser);
        var tabs = dashboard.FindByName<SfTabView>("dashboardTabView").Items.Select(i => i.Content.BindingContext);
        // The four tabs must hold these view models, in this order.
        Assert.Equal([typeof(RecentQuestionsViewModel), typeof(MyQuestionsViewModel), typeof(FavouritesViewModel), typeof(SettingsViewModel)], tabs.Select(t => t.GetType()));
        var pages = new Dictionary<Page, Type>
        {
            [new LoginStep1()] = typeof(LoginStep1ViewModel),
            [new ForgotPassword()] = typeof(ForgotPasswordViewModel),
            [new LoginStep2()] = typeof(LoginStep2ViewModel),
            [dashboard] = typeof(DashboardViewModel),
            [new NewQuestion()] = typeof(NewQuestionViewModel),
            [new NewAnswer(question)] = typeof(NewAnswerViewModel),
            [new QuestionDetail(question)] = typeof(QuestionDetailsViewModel),
            [new UserProfile(App.CurrentUser)] = typeof(UserProfileViewModel),
            [new ManageMyCities()] = typeof(ManageMyCitiesViewModel),
        };
        // Each page, built directly or taken from the signed-in dashboard, must have its matching
        // view model as its BindingContext.
        Assert.All(pages, p => Assert.IsType(p.Value, p.Key.BindingContext));
        Assert.NotNull(new MainPage().FindByName("loadingQuestions"));
    }

    [Fact]
    public void CitySearch_ThroughAPicker()
    {
        SignIn("Quin");
        var page = new NewQuestion();
        var picker = Find<SfAutoComplete>(page).Single();
        // Two searches run in quick succession, and only the results for "par" must remain: three
        // cities, in this order. The first one is selected automatically.
        picker.Text = "pa";
        picker.Text = "par";
        Until(() => page.NewQuestionViewModel.Cities.Count == 3, "three cities for 'par'");
        Assert.Equal(["Paris", "Parma", "Paramaribo"], page.NewQuestionViewModel.Cities.Select(c => c.Name));
        Assert.Equal("Paris, Île-de-France, France", page.NewQuestionViewModel.SelectedCity.FullCityName);
        // A search with no matches clears both the selection and the city list.
        picker.Text = "zzzq";
        Until(() => page.NewQuestionViewModel.SelectedCity == null, "no city for 'zzzq'");
        Assert.Empty(page.NewQuestionViewModel.Cities);
    }

    [Fact]
    public void UnknownIds_DeletesFailAndReadsGiveNull()
    {
        // For an unknown id, deletes report false and reads return null rather than an empty
        // result.
        Assert.False(ServiceHelper.DeleteQuestion("nobody").Result);
        Assert.False(ServiceHelper.DeleteAnswer("nobody").Result);
        Assert.Null(ServiceHelper.GetAnswersForQuestion("nobody").Result);
        Assert.Null(ServiceHelper.GetUpdatedUserDetails("nobody").Result);
        Assert.Null(ServiceHelper.GetMyQuestions("nobody").Result);
        Assert.Null(ServiceHelper.VoteUpAnswer(new AnswerVotes { AnswerId = "nobody", UserId = "nobody" }).Result);
    }
}
