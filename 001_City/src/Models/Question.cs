/*
 * Bindable question record holding who asked it, when, its text, its city and its like and answer
 * totals, with every setter raising a change notification. QuestionDetailsViewModel checks
 * AskedById against the signed-in user before deleting. It replaces whole Question objects
 * returned by the service after a like or a new answer, and edits AnswerCount in place after an
 * answer is deleted.
 */
using System;

namespace City.Models
{
    public class Question : MvvmHelpers.ObservableObject
    {
        private string id;

        public string Id
        {
            get { return id; }
            set { id = value;
                OnPropertyChanged();
            }
        }

        private string askedById;
        public string AskedById
        {
            get { return askedById; }
            set { askedById = value;
                OnPropertyChanged();
            }
        }

        private User askedBy;
        public User AskedBy
        {
            get { return askedBy; }
            set { askedBy = value;
                OnPropertyChanged();
            }
        }

        private DateTime timestamp;

        public DateTime TimeStamp
        {
            get { return timestamp; }
            set { timestamp = value;
                OnPropertyChanged();
            }
        }

        private string content;
        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                OnPropertyChanged();
            }
        }

        private string cityId;
        public string CityId
        {
            get { return cityId; }
            set { cityId = value;
                OnPropertyChanged();
            }
        }

        private City city;

        public City City
        {
            get { return city; }
            set { city = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Replaced rather than incremented locally: after a like, the view model takes the
        /// Question returned by the like service.
        /// </summary>
        private int likes;

        public int Likes
        {
            get { return likes; }
            set { likes = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Lowered by one locally when an answer is deleted, e.g. 3 becomes 2, without refetching
        /// the question.
        /// </summary>
        private int answerCount;

        public int AnswerCount
        {
            get { return answerCount; }
            set { answerCount = value; OnPropertyChanged(); }
        }
    }
}
