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
    static User NewUser(string name) =>
        ServiceHelper.RegisterUser(new User { Name = name, Email = $"{name}.{Guid.NewGuid():N}@example.org" }).Result;

    static Question NewQuestion(User user) =>
        ServiceHelper.PostNewQuestion(new Question { AskedById = user.Id, Content = "Rule?", City = new Models.City { Name = "Oslo", GoogleId = "oslo-rules" } }).Result;

    static Answer NewAnswer(User user, Question question) =>
        ServiceHelper.PostNewAnswer(new Answer { AnsweredBy = user, Question = question, Content = "Rule." }).Result;

    [Fact]
    public void EveryPageOpensWithItsViewModel()
    {
        var dashboard = SignIn("Pat");
        var question = NewQuestion(App.CurrentUser);
        var tabs = dashboard.FindByName<SfTabView>("dashboardTabView").Items.Select(i => i.Content.BindingContext);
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
        Assert.All(pages, p => Assert.IsType(p.Value, p.Key.BindingContext));
        Assert.NotNull(new MainPage().FindByName("loadingQuestions"));
    }

    [Fact]
    public void CitySearch_ThroughAPicker()
    {
        SignIn("Quin");
        var page = new NewQuestion();
        var picker = Find<SfAutoComplete>(page).Single();
        picker.Text = "pa";
        picker.Text = "par";
        Until(() => page.NewQuestionViewModel.Cities.Count == 3, "three cities for 'par'");
        Assert.Equal(["Paris", "Parma", "Paramaribo"], page.NewQuestionViewModel.Cities.Select(c => c.Name));
        Assert.Equal("Paris, Île-de-France, France", page.NewQuestionViewModel.SelectedCity.FullCityName);
        picker.Text = "zzzq";
        Until(() => page.NewQuestionViewModel.SelectedCity == null, "no city for 'zzzq'");
        Assert.Empty(page.NewQuestionViewModel.Cities);
    }

    [Fact]
    public void CitySearch_ServiceMatchesWithinNames()
    {
        var cities = WorldCityHelper.LoadWorldCities("ANCH").Result;
        Assert.Equal(["Manchester, England, United Kingdom"], cities.Select(c => c.FullCityName));
        Assert.Equal(2, WorldCityHelper.LoadWorldCities("Mumbai").Result.Concat(WorldCityHelper.LoadWorldCities("pune").Result).Select(c => c.GoogleId).Distinct().Count());
        var none = new HttpClient().GetStringAsync(Environment.GetEnvironmentVariable("CITY_PLACES_URL") + "json?input=zzzq&types=(cities)").Result;
        Assert.Equal("{\"predictions\":[],\"status\":\"ZERO_RESULTS\"}", none);
    }

    [Fact]
    public void SignUpAgain_KeepsTheUserWithAFreshPin()
    {
        var user = NewUser("Rae");
        var again = Enumerable.Range(0, 5).Select(_ => ServiceHelper.RegisterUser(new User { Name = "Rae", Email = user.Email.ToUpperInvariant() }).Result).ToList();
        Assert.All(again, u => Assert.Equal(user.Id, u.Id));
        Assert.Contains(again, u => u.Pin != user.Pin);
        Assert.Null(ServiceHelper.GetUpdatedUserDetails(user.Id).Result.Pin);
    }

    [Fact]
    public void LikesToggle_VotesAreOnePerUserAndMove()
    {
        var asker = NewUser("Sam");
        var fan = NewUser("Tia");
        var question = NewQuestion(asker);
        Assert.Equal(1, ServiceHelper.LikeQuestion(new QuestionLikes { Question = question, LikedByUser = fan }).Result.Likes);
        Assert.Equal(2, ServiceHelper.LikeQuestion(new QuestionLikes { Question = question, LikedByUser = asker }).Result.Likes);
        Assert.Equal(1, ServiceHelper.LikeQuestion(new QuestionLikes { Question = question, LikedByUser = fan }).Result.Likes);
        Assert.False(ServiceHelper.GetUserLikeValue(fan.Id, question.Id).Result);
        Assert.True(ServiceHelper.GetUserLikeValue(asker.Id, question.Id).Result);

        var answer = NewAnswer(asker, question);
        var vote = new AnswerVotes { AnswerId = answer.Id, UserId = fan.Id };
        ServiceHelper.VoteUpAnswer(vote).Wait();
        var twice = ServiceHelper.VoteUpAnswer(vote).Result;
        Assert.Equal((1, 0), (twice.UpVotes, twice.DownVotes));
        var moved = ServiceHelper.VoteDownAnswer(vote).Result;
        Assert.Equal((0, 1), (moved.UpVotes, moved.DownVotes));
        var other = ServiceHelper.VoteDownAnswer(new AnswerVotes { AnswerId = answer.Id, UserId = asker.Id }).Result;
        Assert.Equal((0, 2), (other.UpVotes, other.DownVotes));
    }

    [Fact]
    public void UserCounts_AndReputation_FollowTheData()
    {
        var author = NewUser("Uma");
        var voter = NewUser("Vic");
        var question = NewQuestion(author);
        NewQuestion(author);
        ServiceHelper.LikeQuestion(new QuestionLikes { Question = question, LikedByUser = voter }).Wait();
        var up = NewAnswer(author, NewQuestion(voter));
        var down = NewAnswer(author, question);
        ServiceHelper.VoteUpAnswer(new AnswerVotes { AnswerId = up.Id, UserId = voter.Id }).Wait();
        ServiceHelper.VoteUpAnswer(new AnswerVotes { AnswerId = up.Id, UserId = author.Id }).Wait();
        ServiceHelper.VoteDownAnswer(new AnswerVotes { AnswerId = down.Id, UserId = voter.Id }).Wait();

        var details = ServiceHelper.GetUpdatedUserDetails(author.Id).Result;
        Assert.Equal((2, 2, 1 + 2 - 1), (details.NumberOfQuestions, details.NumberOfAnswers, details.Reputation));
    }

    [Fact]
    public void DeletingAQuestion_TakesItsAnswersAndLikes_UnknownIdsFail()
    {
        var user = NewUser("Wes");
        var question = NewQuestion(user);
        var answer = NewAnswer(user, question);
        ServiceHelper.LikeQuestion(new QuestionLikes { Question = question, LikedByUser = user }).Wait();
        Assert.Equal(1, answer.Question.AnswerCount);

        Assert.True(ServiceHelper.DeleteQuestion(question.Id).Result);
        Assert.Empty(ServiceHelper.GetFavouriteQuestions(user.Id).Result);
        Assert.Equal(0, ServiceHelper.GetUpdatedUserDetails(user.Id).Result.NumberOfAnswers);
        Assert.False(ServiceHelper.DeleteQuestion(question.Id).Result);
        Assert.Null(ServiceHelper.GetAnswersForQuestion(question.Id).Result);
        Assert.False(ServiceHelper.DeleteAnswer(answer.Id).Result);
        Assert.Null(ServiceHelper.GetUpdatedUserDetails("nobody").Result);
        Assert.Null(ServiceHelper.GetMyQuestions("nobody").Result);
        Assert.Null(ServiceHelper.VoteUpAnswer(new AnswerVotes { AnswerId = answer.Id, UserId = user.Id }).Result);
    }
}
