/*
 * Observable record of one like on a question, pairing the question's and liker's ids with their
 * loaded Question and User objects. Each setter stores the value and then raises a change
 * notification naming the property as a literal string, so renaming a property needs the matching
 * string changed too. Id and object pairs are independent: setting QuestionId does not load or
 * clear Question.
 */
namespace City.Models
{
    public class QuestionLikes : MvvmHelpers.ObservableObject
    {
        private string id = null;
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        private string questionId;

        public string QuestionId
        {
            get { return questionId; }
            set
            {
                questionId = value;
                OnPropertyChanged("QuestionId");
            }
        }

        private Question question;
        public Question Question
        {
            get { return question; }
            set
            {
                question = value;
                OnPropertyChanged("Question");
            }
        }

        private string likedByUserId;
        public string LikedByUserId
        {
            get { return likedByUserId; }
            set
            {
                likedByUserId = value;
                OnPropertyChanged("LikedByUserId");
            }
        }

        private User likedByUser;

        public User LikedByUser
        {
            get { return likedByUser; }
            set
            {
                likedByUser = value;
                OnPropertyChanged("LikedByUser");
            }
        }
    }
}
