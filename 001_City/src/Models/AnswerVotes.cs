/*
 * Bindable vote record linking an answer and a user, with each setter raising a change
 * notification for its property. QuestionDetailsViewModel builds one for each vote request,
 * filling only AnswerId and UserId. It reads the up and down totals from the Answer the service
 * returns, not from the count fields here.
 */
namespace City.Models
{
    public class AnswerVotes : MvvmHelpers.ObservableObject
    {
        private string id;

        public string Id
        {
            get { return id; }
            set { id = value;
                OnPropertyChanged();
            }
        }

        private string answerId;
        public string AnswerId
        {
            get { return answerId; }
            set { answerId = value; OnPropertyChanged(); }
        }

        private Answer answer;
        public Answer Answer
        {
            get { return answer; }
            set
            {
                answer = value;
                OnPropertyChanged();
            }
        }

        private string userId;

        public string UserId
        {
            get { return userId; }
            set { userId = value;
                OnPropertyChanged();
            }
        }

        private User user;
        public User User
        {
            get { return user; }
            set
            {
                user = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Not set by the vote handlers shown; the current totals come from the returned Answer's
        /// UpVotes and DownVotes.
        /// </summary>
        private int upVoteCount;
        public int UpVoteCount
        {
            get { return upVoteCount; }
            set { upVoteCount = value; OnPropertyChanged(); }
        }

        private int downVoteCount;
        public int DownVoteCount
        {
            get { return downVoteCount; }
            set { downVoteCount = value; OnPropertyChanged(); }
        }
    }
}
