/*
 * Drives the screen for one question: it loads and lists the question's answers and tracks whether
 * the signed-in user likes the question. It also handles liking, voting on answers, adding
 * answers, and deleting answers or the question itself. Every server action goes through
 * ServiceHelper, and the results are copied back into CurrentQuestion or the Answer objects so
 * bindings update. Screens are kept in step through MessagingCenter: a RELOAD_ANSWERS message from
 * NewAnswerViewModel triggers a reload here, and this class sends RELOAD_QUETSIONS, which
 * RecentQuestionsViewModel listens for to refresh its list. Most handlers are async void, so
 * callers do not wait for them to finish.
 */
using Acr.UserDialogs;
using City.Helpers;
using City.Models;
using City.Views;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace City.ViewModels
{
    public class QuestionDetailsViewModel : MvvmHelpers.BaseViewModel
    {
        private MvvmHelpers.ObservableRangeCollection<Answer> answers;

        public MvvmHelpers.ObservableRangeCollection<Answer> Answers
        {
            get { return answers; }
            set { answers = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Read by LoadAnswers, DoesUserLikeThisQuestion and the delete and like handlers, so it
        /// must be set before any of them runs.
        /// </summary>
        private Models.Question currentQuestion;
        public Models.Question CurrentQuestion
        {
            get { return currentQuestion; }
            set { currentQuestion = value;
                OnPropertyChanged();
            }
        }

        private bool isListVisible;

        public bool IsListVisible
        {
            get { return isListVisible; }
            set { isListVisible = value;
                OnPropertyChanged();
            }
        }

        private bool likeInProgress;

        public bool LikeInProgress
        {
            get { return likeInProgress; }
            set { likeInProgress = value;
                OnPropertyChanged();
            }
        }


        public ICommand NewAnswerCommand { get; set; }
        public ICommand LikeQuestionCommand { get; set; }
        public ICommand DeleteQuestionCommand { get; set; }
        public ICommand DeleteAnswerCommand { get; set; }

        private bool userLikesThisQuestion;

        public bool UserLikesThisQuestion
        {
            get { return userLikesThisQuestion; }
            set { userLikesThisQuestion = value;
                OnPropertyChanged();
            }
        }

        public QuestionDetailsViewModel(Models.Question _selectedQuestion)
        {
            // Created before LoadAnswers runs, because LoadAnswers clears and fills this
            // collection in place.
            Answers = new MvvmHelpers.ObservableRangeCollection<Answer>();

            NewAnswerCommand = new Command(OnNewAnswerCommandClick);
            LikeQuestionCommand = new Command(OnLikeQuestionCommandClick);
            DeleteQuestionCommand = new Command(OnDeleteQuestionCommandClicked);
            DeleteAnswerCommand = new Command(OnDeleteAnswerCommandClicked);

            // Set before the two load calls below, which both read CurrentQuestion.Id.
            CurrentQuestion = _selectedQuestion;

            UserDialogs.Instance.ShowLoading("Please Wait..");
            LoadAnswers();
            DoesUserLikeThisQuestion();

            // The message name and the sender and argument types must match the Send call exactly,
            // or this handler never fires.
            MessagingCenter.Subscribe<NewAnswerViewModel, Answer>(this, "RELOAD_ANSWERS", (sender, arg) => {
                var newAnswer = arg as Answer;

                //load current question in order to get updated answer count
                CurrentQuestion = newAnswer.Question;

                LoadAnswers();
                // Tells the recent questions list to refresh without its loading dialog, since the
                // answer count shown there has changed.
                MessagingCenter.Send<QuestionDetailsViewModel>(this, "RELOAD_QUETSIONS");
            });

            UserDialogs.Instance.HideLoading();
        }

        private async void OnDeleteAnswerCommandClicked(object obj)
        {
            // The command parameter must be a boxed int index into Answers; -1 means no row is
            // selected and does nothing.
            var index = (int)obj;

            if (index > -1)
            {
                var selectedAnswer = Answers.ElementAt(index);

                if (selectedAnswer != null)
                {
                    // Only the author may delete; the ids are compared as strings.
                    if (selectedAnswer.AnsweredById != App.CurrentUser?.Id)
                    {
                        UserDialogs.Instance.Alert("You can only delete your own answers");
                        return;
                    }

                    var deletionResult = await ServiceHelper.DeleteAnswer(selectedAnswer.Id);

                    if (!deletionResult)
                    {
                        UserDialogs.Instance.Alert("The answer could not be deleted, please try again later");
                        return;
                    } else
                    {
                        // Adjusts the count locally instead of refetching the question, then
                        // reloads the rows from the service.
                        CurrentQuestion.AnswerCount = CurrentQuestion.AnswerCount - 1;
                        LoadAnswers();
                        return;
                    }
                }
            }
        }

        private async void OnDeleteQuestionCommandClicked(object obj)
        {
            if (CurrentQuestion != null)
            {
                if(CurrentQuestion?.AskedById != App.CurrentUser?.Id)
                {
                    UserDialogs.Instance.Alert("You can only delete your own questions.");
                    return;
                }

                var deletionResult = await ServiceHelper.DeleteQuestion(CurrentQuestion.Id);

                if(!deletionResult)
                {
                    UserDialogs.Instance.Alert("The question could not be deleted, please try again later");
                    return;
                } else
                {
                    // Refreshes the question list before leaving, then pops this page off the
                    // navigation stack.
                    MessagingCenter.Send<QuestionDetailsViewModel>(this, "RELOAD_QUETSIONS");
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            } 
        }

        private async void DoesUserLikeThisQuestion()
        {
            // Reads App.CurrentUser.Id without a null check, so it needs a signed-in user.
            UserLikesThisQuestion = await ServiceHelper.GetUserLikeValue(App.CurrentUser.Id, CurrentQuestion.Id);
        }

        public async void VoteDownCommandClick(Answer answer)
        {
            if (answer!= null)
            {
                // Raised before the call and lowered once it returns, whatever the result.
                answer.VoteDownInProgress = true;
                var answerVotes = new AnswerVotes
                {
                    AnswerId = answer?.Id,
                    UserId = App.CurrentUser?.Id
                };

                // If the service returns null, the counts stay as they were.
                var updatedAnswer = await ServiceHelper.VoteDownAnswer(answerVotes);
                answer.VoteDownInProgress = false;
                if (updatedAnswer != null)
                {
                    answer.UpVotes = updatedAnswer.UpVotes;
                    answer.DownVotes = updatedAnswer.DownVotes;
                }
            }

        }

        public async void VoteUpCommandClick(Answer answer)
        {
            if (answer != null)
            {
                answer.VoteUpInProgress = true;
                var answerVotes = new AnswerVotes
                {
                    AnswerId = answer?.Id,
                    UserId = App.CurrentUser?.Id
                };

                // Same flow as VoteDownCommandClick, using the up-vote flag and service call.
                var updatedAnswer = await ServiceHelper.VoteUpAnswer(answerVotes);
                answer.VoteUpInProgress = false;
                if (updatedAnswer != null)
                {
                    answer.UpVotes = updatedAnswer.UpVotes;
                    answer.DownVotes = updatedAnswer.DownVotes;
                }
            }
        }

        private async void OnLikeQuestionCommandClick(object obj)
        {
            LikeInProgress = true;

            var likes = new QuestionLikes
            {
                Question = CurrentQuestion,
                LikedByUser = App.CurrentUser
            };

            // On success the returned question carries the new like total; on null nothing changes
            // except that LikeInProgress is cleared.
            var updatedQuestion = await ServiceHelper.LikeQuestion(likes);

            if(updatedQuestion != null)
            {
                MessagingCenter.Send<QuestionDetailsViewModel>(this, "RELOAD_QUETSIONS");

                CurrentQuestion = updatedQuestion;
                // Re-reads the user's like state from the service after the change rather than
                // assuming it.
                DoesUserLikeThisQuestion();
            }

            LikeInProgress = false;
        }

        private void OnNewAnswerCommandClick(object obj)
        {
            // Opens the answer form modally; the call is not awaited.
            Application.Current.MainPage.Navigation.PushModalAsync(new NewAnswer(this.CurrentQuestion));
        }

        public async void LoadAnswers()
        {
            var questionAnswers = await ServiceHelper.GetAnswersForQuestion(CurrentQuestion.Id);

            // A null result (a failed call) leaves the current rows and visibility unchanged.
            if (questionAnswers != null)
            {
                // Sorted ascending by UpVotes, e.g. answers with 5, 0 and 2 up votes appear as 0,
                // 2, 5.
                questionAnswers = questionAnswers.OrderBy(x => x.UpVotes).ToList();
                Answers.Clear();
                // Added as one range after clearing, so the list is replaced, not appended to.
                Answers.AddRange(questionAnswers, NotifyCollectionChangedAction.Add);
                // Hides the list when the question has no answers.
                IsListVisible = questionAnswers.Count > 0;
            } 
        }

        public void NavigateToUserProfile(User selectedUser)
        {
            if (selectedUser != null) 
            {
                Application.Current.MainPage.Navigation.PushAsync(new UserProfile(selectedUser));
            }
        }
    }
}
