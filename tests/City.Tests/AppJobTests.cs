/*
 * Drives the app end to end against the backend started by the shared App collection fixture. Most
 * tests sign in fresh through Driver, then act on view models, pages and Syncfusion controls the
 * way a user would. Commands and backend calls finish in the background, so each step waits with
 * Until for the visible result. Refused clears the recorded dialogs first, then waits for the
 * expected message. Ask posts a question through the NewQuestion page and polls the backend until
 * it is stored, and Open pushes a detail page for a given question. All tests share one backend,
 * so they use unique emails and rely on StartFresh deleting the saved properties file.
 */
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using City.ViewModels;
using City.Views;
using FormsHost;
using Syncfusion.ListView.XForms;
using Syncfusion.SfAutoComplete.XForms;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using static City.Tests.Driver;

namespace City.Tests;

[Collection("App")]
public class AppJobTests
{
    /// <summary>
    /// The first tab of the dashboard's tab view holds the recent-questions view, so its content is
    /// cast directly.
    /// </summary>
    static RecentQuestionsView Recent(Dashboard d) => (RecentQuestionsView)d.FindByName<SfTabView>("dashboardTabView").Items[0].Content;

    /// <summary>
    /// Returns the question as the backend stores it, with the Id assigned there, so callers can
    /// match list entries by Id.
    /// </summary>
    static Question Ask(Dashboard dashboard, string text)
    {
        ((DashboardViewModel)dashboard.BindingContext).NewQuestionCommand.Execute(null);
        Until(() => Top is NewQuestion, "NewQuestion");
        var page = (NewQuestion)Top;
        // Typing "par" starts a city search; the wait below holds until the view model has picked
        // a city from the results.
        Find<SfAutoComplete>(page).Single().Text = "par";
        Until(() => page.NewQuestionViewModel.SelectedCity != null, "a city");
        page.NewQuestionViewModel.Question.Content = text;
        page.NewQuestionViewModel.SendCommand.Execute(null);
        Until(() => Top is Dashboard, "question posted");
        Question question = null;
        // The page closing does not mean the post is stored, so the backend is polled until a
        // question with exactly this text appears among the user's own.
        Until(() => (question = ServiceHelper.GetMyQuestions(App.CurrentUser.Id).Result.FirstOrDefault(q => q.Content == text)) != null);
        return question;
    }

    static QuestionDetail Open(Question question)
    {
        // The push is not awaited and Top is read straight after it, so the new detail page must
        // already be current when PushAsync returns.
        Navigation.PushAsync(new QuestionDetail(question));
        return (QuestionDetail)Top;
    }

    [Fact]
    public void Start_ShowsSignUp_ThenTheDashboardForARememberedUser()
    {
        // Host.Describe gives the navigation root, the top page's type and its title. A fresh
        // start with no saved user must land on the sign-up page.
        Assert.Equal("NavigationPage > City.Views.LoginStep1 \"Sign up\"", Host.Describe(StartFresh().MainPage));
        SignIn("Remembered");
        // The signed-in user is saved in the background, so the test waits until the properties
        // file holds the USERDATA key before restarting.
        Until(() => File.Exists(Host.PropertiesFile) && File.ReadAllText(Host.PropertiesFile).Contains("USERDATA"), "USERDATA saved");

        // The properties file is kept and only the in-memory user is cleared, so the second start
        // must restore the same user from the file and open the Dashboard.
        var id = App.CurrentUser.Id;
        App.CurrentUser = null;
        Assert.Equal("NavigationPage > City.Views.Dashboard \"Recent\"", Host.Describe(Host.Start().MainPage));
        Assert.Equal(id, App.CurrentUser.Id);
    }

    [Fact]
    public void SignUp_RefusesAnEmptyFieldAndABadEmail_ThenSendsAPin()
    {
        StartFresh();
        var vm = (LoginStep1ViewModel)Top.BindingContext;
        vm.User.Name = "Bea";
        // With only a name set, the empty email triggers the required-fields message before the
        // format check runs.
        Refused(() => vm.SignUpCommand.Execute(null), "Name & Email are both required.");
        vm.User.Email = "not an email";
        Refused(() => vm.SignUpCommand.Execute(null), "The email entered is not in valid format, please check & try again.");

        vm.User.Email = $"bea.{Guid.NewGuid():N}@example.org";
        vm.SignUpCommand.Execute(null);
        Until(() => Top is LoginStep2, "LoginStep2");
        // A successful sign-up gives the current user a four-digit numeric PIN.
        Assert.Matches("^[0-9]{4}$", App.CurrentUser.Pin);
    }

    [Fact]
    public void ForgotPassword_GetPinOpensStep2_SignUpGoesBack()
    {
        StartFresh();
        var step1 = Top;
        ((LoginStep1ViewModel)step1.BindingContext).ForgotPasswordCommand.Execute(null);
        Until(() => Top is ForgotPassword);
        ((ForgotPasswordViewModel)Top.BindingContext).SignUpCommand.Execute(null);
        // SignUp on the forgot-password page goes back to the same LoginStep1 instance that was
        // captured earlier, not to a new one.
        Until(() => Top == step1, "back to sign up");

        ((LoginStep1ViewModel)step1.BindingContext).ForgotPasswordCommand.Execute(null);
        Until(() => Top is ForgotPassword);
        ((ForgotPasswordViewModel)Top.BindingContext).GetPinCommand.Execute(null);
        Until(() => Top is LoginStep2);
    }

    [Fact]
    public void FinishSignIn_RefusesAWrongPinAndNoCity_ThenOpensTheDashboard()
    {
        StartFresh();
        var step1 = (LoginStep1ViewModel)Top.BindingContext;
        step1.User.Name = "Cid";
        step1.User.Email = $"cid.{Guid.NewGuid():N}@example.org";
        step1.SignUpCommand.Execute(null);
        Until(() => Top is LoginStep2);
        var vm = ((LoginStep2)Top).LoginStep2ViewModel;

        // Picks a PIN that is sure to differ from the real one. If the real PIN is "0000" the test
        // enters "1111"; otherwise it enters "0000".
        vm.InputPin = App.CurrentUser.Pin == "0000" ? "1111" : "0000";
        Refused(() => vm.GetStartedCommand.Execute(null), "Key is invalid. Please try again.");
        vm.InputPin = App.CurrentUser.Pin;
        // With the correct PIN but no city chosen, the next check refuses.
        Refused(() => vm.GetStartedCommand.Execute(null), "Please select a city.");

        // The city is set directly on the view model, without a search. Completing the picker is
        // then enough to finish sign-in, and the backend must record this city's GoogleId.
        vm.SelectedCity = new Models.City { Name = "Lyon", Country = "France", GoogleId = "lyon-test" };
        Top.FindByName<SfAutoComplete>("cityAutoComplete").Complete();
        Until(() => Top is Dashboard);
        Assert.Equal("lyon-test", ServiceHelper.GetUpdatedUserDetails(App.CurrentUser.Id).Result.City.GoogleId);
    }

    [Fact]
    public void RecentQuestions_ListChangeResetRefreshAndOpen()
    {
        var dashboard = SignIn("Dee");
        var asked = Ask(dashboard, "Where is the best bakery?");
        var view = Recent(dashboard);
        var vm = view.RecentQuestionsViewModel;
        // The new question shows up in Recent only once the list has loaded from the backend.
        Until(() => vm.RecentQuestions.Any(q => q.Id == asked.Id), "question listed");

        var picker = Find<SfAutoComplete>(view).Single();
        picker.Text = "lond";
        // "lond" must give exactly one result, London. Selecting it reloads the list for London,
        // which has no questions, so the list ends up empty.
        Until(() => vm.Cities.SingleOrDefault()?.Name == "London", "London found");
        picker.SelectedItem = vm.Cities[0];
        Until(() => vm.SelectedCity.Name == "London" && !vm.RecentQuestions.Any(), "London's questions");

        // Resetting the city name hides the list. The user's own city is then put back, and a
        // pull-to-refresh reloads its questions.
        vm.ResetCityName.Execute(null);
        Assert.False(vm.ShouldShowList);
        vm.SelectedCity = App.CurrentUser.City;
        Find<SfPullToRefresh>(view).Single().Pull();
        Until(() => vm.RecentQuestions.Any(q => q.Id == asked.Id), "refreshed");

        var list = Find<SfListView>(view).Single();
        // Rows are not realised without a renderer, so one is built from the list's template and
        // bound to the asked question. Tapping its BoxView opens the question, and tapping its
        // CachedImage opens the asker's profile.
        var row = Row(list, vm.RecentQuestions.First(q => q.Id == asked.Id));
        Tap(Find<BoxView>(row).Single());
        Until(() => Top is QuestionDetail d && d.QuestionDetailsViewModel.CurrentQuestion.Id == asked.Id, "question opened");
        Navigation.PopAsync();
        Tap(Find<FFImageLoading.Forms.CachedImage>(row).Single());
        // The asker is the signed-in user, so the opened profile must be the current user's.
        Until(() => Top is UserProfile p && p.UserProfileViewModel.CurrentUser.Id == App.CurrentUser.Id, "asker's profile");
    }

    [Fact]
    public void MyQuestions_ListsOwnQuestionsAndOpensOne()
    {
        var dashboard = SignIn("Eve");
        var asked = Ask(dashboard, "Which park is quiet?");
        var tabs = dashboard.FindByName<SfTabView>("dashboardTabView");
        // Selecting the second tab also changes the dashboard title to match the tab.
        tabs.SelectedIndex = 1;
        Assert.Equal("My Questions", dashboard.Title);
        var view = (MyQuestionsView)tabs.Items[1].Content;
        Until(() => view.MyQuestionsViewModel.MyQuestions.Any(q => q.Id == asked.Id), "my question listed");

        // Selecting an item on the list itself opens its detail page.
        Find<SfListView>(view).Single().Select(view.MyQuestionsViewModel.MyQuestions[0]);
        Until(() => Top is QuestionDetail);
    }

    [Fact]
    public void Favourites_ListTheQuestionsTheUserLikes()
    {
        var dashboard = SignIn("Fay");
        var asked = Ask(dashboard, "Is the museum open on Mondays?");
        var detail = Open(asked);
        // Liking is confirmed on the detail page before switching to the third tab, which lists
        // the liked question.
        detail.QuestionDetailsViewModel.LikeQuestionCommand.Execute(null);
        Until(() => detail.QuestionDetailsViewModel.UserLikesThisQuestion, "liked");
        Navigation.PopAsync();

        var tabs = dashboard.FindByName<SfTabView>("dashboardTabView");
        tabs.SelectedIndex = 2;
        var favourites = ((FavouritesView)tabs.Items[2].Content).FavouritesViewModel;
        Until(() => favourites.FavouriteQuestions.Any(q => q.Id == asked.Id), "favourite listed");
    }

    [Fact]
    public void NewQuestion_RefusesNoCityAndEmptyText_ThenShowsInTheLists()
    {
        var dashboard = SignIn("Gus");
        ((DashboardViewModel)dashboard.BindingContext).NewQuestionCommand.Execute(null);
        Until(() => Top is NewQuestion);
        var vm = ((NewQuestion)Top).NewQuestionViewModel;
        // The first send has no city selected. The second has a city, but its text is only
        // whitespace, which counts as empty.
        Refused(() => vm.SendCommand.Execute(null), "Please select a city to post the question to.");
        vm.SelectedCity = App.CurrentUser.City;
        vm.Question.Content = "   ";
        Refused(() => vm.SendCommand.Execute(null), "Question text is required.");
        var gus = App.CurrentUser;
        // The current user is swapped for an Id the backend does not know. Sending fails with the
        // generic message, and the loading indicator must be hidden afterwards.
        App.CurrentUser = new User { Id = "no-longer-held" };
        vm.Question.Content = "Anyone there?";
        Refused(() => vm.SendCommand.Execute(null), "Something went wrong. Please try again.");
        Assert.False(UserDialogs.Instance.IsLoading);
        // Gus is restored before cancelling, so the next Ask posts as a real user.
        App.CurrentUser = gus;
        vm.CancelCommand.Execute(null);
        Until(() => Top is Dashboard);

        var asked = Ask(dashboard, "Where can I rent a bike?");
        Until(() => Recent(dashboard).RecentQuestionsViewModel.RecentQuestions.Any(q => q.Id == asked.Id), "in Recent");
    }

    [Fact]
    public void QuestionDetail_LikeVoteAndDeleteOwnOnly()
    {
        var dashboard = SignIn("Hal");
        var asked = Ask(dashboard, "Good coffee near the station?");
        var hal = App.CurrentUser;
        // Hal's answer is posted straight through ServiceHelper. Ida then sees one answer on a
        // question she does not own.
        ServiceHelper.PostNewAnswer(new Answer { Content = "Try the corner café.", AnsweredBy = hal, Question = asked }).Wait();

        SignIn("Ida");
        var detail = Open(asked);
        var vm = detail.QuestionDetailsViewModel;
        Until(() => vm.Answers.Count == 1, "answers");
        // Non-owners get no Delete toolbar item, and running the delete command anyway is refused.
        Assert.DoesNotContain(detail.ToolbarItems, t => t.Text == "Delete");
        Refused(() => vm.DeleteQuestionCommand.Execute(null), "You can only delete your own questions.");
        var list = detail.FindByName<SfListView>("listAnswers");
        // Swiping the first row reveals the swipe view. The tapped element is the parent of its
        // only Image, which carries the delete gesture.
        list.Swipe(0);
        Refused(() => Tap((View)Find<Image>(list.SwipeView).Single().Parent), "You can only delete your own answers");

        vm.LikeQuestionCommand.Execute(null);
        // Liking twice toggles the like. The count goes from 0 to 1 and back to 0, and the flag
        // follows it.
        Until(() => vm.CurrentQuestion.Likes == 1 && vm.UserLikesThisQuestion, "liked");
        vm.LikeQuestionCommand.Execute(null);
        Until(() => vm.CurrentQuestion.Likes == 0 && !vm.UserLikesThisQuestion, "unliked");
        // The row's StackLayouts that carry gesture recognizers are the vote buttons. The
        // assertions show that votes[0] votes up and votes[1] votes down.
        var votes = Find<StackLayout>(Row(list, vm.Answers[0])).Where(s => s.GestureRecognizers.Count > 0).ToList();
        Tap(votes[1]);
        Until(() => vm.Answers[0].DownVotes == 1, "voted down");
        Tap(votes[0]);
        // Voting up after voting down moves the single vote, giving UpVotes 1 and DownVotes 0.
        Until(() => vm.Answers[0].UpVotes == 1 && vm.Answers[0].DownVotes == 0, "vote moved up");

        // Signing in with Hal's existing email signs him back in as the same user, so his question
        // is found by his Id.
        SignIn("Hal", hal.Email);
        detail = Open(ServiceHelper.GetMyQuestions(hal.Id).Result.Single());
        Until(() => detail.QuestionDetailsViewModel.Answers.Count == 1);
        Assert.Contains(detail.ToolbarItems, t => t.Text == "Delete");
        list = detail.FindByName<SfListView>("listAnswers");
        list.Swipe(0);
        Tap((View)Find<Image>(list.SwipeView).Single().Parent);
        // Deleting the answer lowers the question's count, empties the list and hides it. The
        // backend then has no answers for the question.
        Until(() => detail.QuestionDetailsViewModel.CurrentQuestion.AnswerCount == 0, "answer count lowered");
        Until(() => detail.QuestionDetailsViewModel.Answers.Count == 0 && !detail.QuestionDetailsViewModel.IsListVisible, "deleted answer gone");
        Assert.Empty(ServiceHelper.GetAnswersForQuestion(asked.Id).Result);
        // The answer object still belongs to Ida's view model, and votes were taken from a row
        // bound to it. Voting on it after deletion must end both in-progress flags and leave its
        // counts unchanged at one up, zero down.
        var stale = vm.Answers[0];
        Tap(votes[0]);
        Tap(votes[1]);
        Until(() => !stale.VoteUpInProgress && !stale.VoteDownInProgress, "votes on a deleted answer ended");
        Assert.Equal((1, 0), (stale.UpVotes, stale.DownVotes));
        // Only the owner may delete, so the question disappears from Hal's list.
        detail.QuestionDetailsViewModel.DeleteQuestionCommand.Execute(null);
        Until(() => ServiceHelper.GetMyQuestions(hal.Id).Result.Count == 0, "question deleted");
    }

    [Fact]
    public void NewAnswer_RefusesEmptyText_ThenUpdatesTheListAndCount()
    {
        var dashboard = SignIn("Jo");
        var detail = Open(Ask(dashboard, "Best view of the city?"));
        var vm = detail.QuestionDetailsViewModel;
        vm.NewAnswerCommand.Execute(null);
        Until(() => Top is NewAnswer);
        var answer = ((NewAnswer)Top).NewAnswerViewModel;
        // Posting with no content is refused before any backend call.
        Refused(() => answer.PostNewAnswerCommand.Execute(null), "Answer text is required.");

        answer.Answer.Content = "The old tower.";
        answer.PostNewAnswerCommand.Execute(null);
        Until(() => vm.Answers.Count == 1 && vm.CurrentQuestion.AnswerCount == 1, "answer listed");
        // After a successful post the NewAnswer page is closed and the same detail page is on top
        // again.
        Assert.Same(detail, Top);

        vm.NewAnswerCommand.Execute(null);
        Until(() => Top is NewAnswer);
        answer = ((NewAnswer)Top).NewAnswerViewModel;
        answer.Answer.Content = "The river bank.";
        // The question is deleted underneath the open answer page. The post then fails with the
        // generic message, and the loading indicator must not be left on.
        ServiceHelper.DeleteQuestion(vm.CurrentQuestion.Id).Wait();
        Refused(() => answer.PostNewAnswerCommand.Execute(null), "Something went wrong. Please try again.");
        Assert.False(UserDialogs.Instance.IsLoading);
    }

    [Fact]
    public void Settings_InviteEditProfileManageCitiesAndRefresh()
    {
        var dashboard = SignIn("Kim");
        var view = (SettingsView)dashboard.FindByName<SfTabView>("dashboardTabView").Items[3].Content;
        var vm = view.SettingsViewModel;

        vm.InviteFriendsCommand.Execute(null);
        // Shared records the texts passed to the share call, so the last one must be the
        // invitation.
        Assert.Contains("Download City App", Plugin.Share.CrossShare.Current.Shared.Last());
        vm.EditProfileCommand.Execute(null);
        Until(() => Top is UserProfile);
        Navigation.PopAsync();
        vm.ManageCitiesCommand.Execute(null);
        Until(() => Top is ManageMyCities);
        Navigation.PopAsync();

        // A question is posted straight to the backend. Only a pull-to-refresh brings the raised
        // question count into the settings view model.
        ServiceHelper.PostNewQuestion(new Question { AskedById = App.CurrentUser.Id, Content = "Refresh me", City = App.CurrentUser.City }).Wait();
        Find<SfPullToRefresh>(view).Single().Pull();
        Until(() => vm.CurrentUser.NumberOfQuestions == 1, "refreshed counts");
    }

    [Fact]
    public void UserProfile_ViewOthers_EditAndSaveOwn_RefusesUnder18()
    {
        SignIn("Lou");
        var other = App.CurrentUser;
        SignIn("Max");
        var others = new UserProfile(other);
        // Another user's profile has no toolbar items. Pulling to refresh it ends at once, with
        // IsRefreshing false.
        Assert.Empty(others.ToolbarItems);
        Assert.Equal("Lou", others.UserProfileViewModel.CurrentUser.Name);
        var refresh = Find<SfPullToRefresh>(others).Single();
        refresh.Pull();
        Assert.False(refresh.IsRefreshing);

        var page = new UserProfile(App.CurrentUser);
        var vm = page.UserProfileViewModel;
        // The single toolbar item on the user's own profile switches into edit mode. Activated
        // again, it tries to save.
        var edit = (IMenuItemController)page.ToolbarItems.Single();
        edit.Activate();
        Assert.True(vm.IsInEditMode);
        vm.CurrentUser.Name = "Maxine";
        // The date of birth is one day short of 18 years before today, so saving is refused.
        vm.CurrentUser.DOB = DateTime.Today.AddYears(-18).AddDays(1);
        vm.SelectedGender = "Female";
        Refused(() => edit.Activate(), "Your Date of Birth should be at least 18 years ago.");

        edit.Activate();
        vm.CurrentUser.DOB = new DateTime(1990, 5, 1);
        edit.Activate();
        // The saved profile must carry the new name, the Female gender and the 1990 birth year.
        Until(() => ServiceHelper.GetUpdatedUserDetails(App.CurrentUser.Id).Result is { Name: "Maxine", Gender: GenderEnum.Female } u && u.DOB.Year == 1990, "profile saved");
    }

    [Fact]
    public void ProfilePicture_GalleryUploadsToBlobStorage_NoCamera()
    {
        SignIn("Yan");
        // The gallery folder is passed to the app through CITY_GALLERY and holds one file written
        // from these bytes. The same bytes are compared with the upload later.
        var gallery = Directory.CreateTempSubdirectory().FullName;
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        File.WriteAllBytes(Path.Combine(gallery, "me.png"), png);
        Environment.SetEnvironmentVariable("CITY_GALLERY", gallery);
        var page = new UserProfile(App.CurrentUser);
        var user = page.UserProfileViewModel.CurrentUser;
        var edit = (IMenuItemController)page.ToolbarItems.Single();
        edit.Activate();
        var image = page.FindByName<FFImageLoading.Forms.CachedImage>("imgUserProfile");

        // ActionSheetAnswers answers the next action sheet in order. "Camera" is refused because
        // no camera is available, and "Gallery" uploads the file, turning the user's Image into an
        // http URL.
        UserDialogs.Instance.ActionSheetAnswers.Enqueue("Camera");
        Refused(() => Tap(image), "No Camera");
        UserDialogs.Instance.ActionSheetAnswers.Enqueue("Gallery");
        Tap(image);
        Until(() => user.Image.StartsWith("http"), "picture uploaded");
        // Leaving edit mode saves the profile, so the backend must then hold the same Image URL.
        edit.Activate();
        Until(() => ServiceHelper.GetUpdatedUserDetails(user.Id).Result.Image == user.Image, "picture saved");

        // The blob is read back through the same storage connection the fixture set. The buffer is
        // sized to the source bytes, so the comparison checks that the upload is byte for byte the
        // same.
        var account = Microsoft.WindowsAzure.Storage.CloudStorageAccount.Parse(Environment.GetEnvironmentVariable("CITY_STORAGE_CONNECTION"));
        var blob = account.CreateCloudBlobClient().GetBlobReferenceFromServerAsync(new Uri(user.Image)).Result;
        var stored = new byte[png.Length];
        blob.DownloadToByteArrayAsync(stored, 0).Wait();
        Assert.Equal(png, stored);
    }

    [Fact]
    public void ManageCities_SearchPickAndSave()
    {
        SignIn("Ned");
        Navigation.PushAsync(new ManageMyCities());
        var page = (ManageMyCities)Top;
        var picker = Find<SfAutoComplete>(page).Single();
        picker.Text = "berl";
        // "berl" must return exactly one city, Berlin. It is selected and then saved as the user's
        // city.
        Until(() => page.ManageMyCitiesViewModel.Cities.SingleOrDefault()?.Name == "Berlin", "Berlin found");
        picker.SelectedItem = page.ManageMyCitiesViewModel.Cities[0];
        page.ManageMyCitiesViewModel.SaveCommand.Execute(null);
        Until(() => ServiceHelper.GetUpdatedUserDetails(App.CurrentUser.Id).Result.City?.Name == "Berlin", "city saved");
    }

    [Fact]
    public void DashboardBack_ConfirmQuits_NoStays()
    {
        var dashboard = SignIn("Oli");
        // AlertAnswers answers the next confirmation. With false, the back press is still handled
        // but the app stays on the Dashboard. With true, the app quits.
        Host.AlertAnswers.Enqueue(false);
        Assert.True(dashboard.SendBackButtonPressed());
        Assert.False(Host.HasQuit);
        Assert.Same(dashboard, Top);
        Host.AlertAnswers.Enqueue(true);
        dashboard.SendBackButtonPressed();
        Until(() => Host.HasQuit, "quit");
    }

    [Fact]
    public void GetScreenCoordinates_AddsTheViewAndItsParents()
    {
        var app = Host.Start();
        var page = new MainPage();
        app.MainPage = page;
        var animation = page.FindByName<Lottie.Forms.AnimationView>("loadingQuestions");
        page.Layout(new Rectangle(1, 2, 400, 800));
        ((View)animation.Parent.Parent).Layout(new Rectangle(10, 20, 300, 300));
        ((View)animation.Parent).Layout(new Rectangle(100, 200, 100, 100));
        animation.Layout(new Rectangle(1000, 2000, 10, 10));
        // Screen coordinates add each position up the parent chain: 1 + 10 + 100 + 1000 = 1111 and
        // 2 + 20 + 200 + 2000 = 2222.
        Assert.Equal((1111d, 2222d), page.GetScreenCoordinates(animation));
    }
}
