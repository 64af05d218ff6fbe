/*
 * Bindable model with only an Id, whose setter raises a change notification on each assignment.
 */
namespace City.Models
{
    class AnswerLikes: MvvmHelpers.ObservableObject
    {
        private string id;
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged();
            }
        }
    }
}
