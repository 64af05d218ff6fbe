/*
 * Holds one answer to a question as a bindable object. Every setter stores its value and then
 * raises a change notification for that property, so bound views refresh on each assignment, even
 * when the new value equals the old one. It carries both the ids and the linked Question and User
 * objects. QuestionDetailsViewModel reads Question from a newly posted answer to refresh its
 * current question, and compares AnsweredById with the signed-in user's id before allowing a
 * delete.
 */
using System;

namespace City.Models
{
    public class Answer :MvvmHelpers.ObservableObject
    {
        private string id;

        public string Id
        {
            get { return id; }
            set { id = value;
                OnPropertyChanged();
            }
        }

        private string questionId;
        public string QuestionId
        {
            get { return questionId; }
            set { questionId = value; OnPropertyChanged(); }
        }

        private Question question;
        public Question Question
        {
            get { return question; }
            set
            {
                question = value;
                OnPropertyChanged();
            }
        }

        private string content;
        public string Content
        {
            get { return content; }
            set { content = value; OnPropertyChanged();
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

        private int upVotes;

        public int UpVotes
        {
            get { return upVotes; }
            set { upVotes = value;
                OnPropertyChanged();
            }
        }

        private int downVotes;

        public int DownVotes
        {
            get { return downVotes; }
            set { downVotes = value;
                OnPropertyChanged();
            }
        }

        private string answeredById;
        public string AnsweredById
        {
            get { return answeredById; }
            set { answeredById = value;
                OnPropertyChanged();
            }
        }

        private User answeredBy;
        public User AnsweredBy
        {
            get { return answeredBy; }
            set { answeredBy = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true by QuestionDetailsViewModel just before an up-vote service call and back to
        /// false once the call returns, so a view can show progress for each answer.
        /// </summary>
        private bool voteUpInProgress;

        public bool VoteUpInProgress
        {
            get { return voteUpInProgress; }
            set { voteUpInProgress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Follows the same pattern as VoteUpInProgress, around the down-vote call.
        /// </summary>
        private bool voteDownInProgress;

        public bool VoteDownInProgress
        {
            get { return voteDownInProgress; }
            set { voteDownInProgress = value;
                OnPropertyChanged();
            }
        }
    }
}
