/*
 * Observable link between one user and one city, holding each side's id alongside the loaded User
 * and City objects. Every setter stores its value and raises a change notification using the
 * property name as a string literal.
 */
namespace City.Models
{
    public class UserCities : MvvmHelpers.ObservableObject
    {
        private string id;

        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }


        private string userId;

        /// <summary>
        /// UserId and User are set separately, so assigning one leaves the other unchanged and the
        /// two can disagree.
        /// </summary>
        public string UserId
        {
            get { return userId; }
            set
            {
                userId = value;
                OnPropertyChanged("UserId");
            }
        }

        private User user;
        public User User
        {
            get { return user; }
            set
            {
                user = value;
                OnPropertyChanged("User");
            }
        }

        private string cityId;

        /// <summary>
        /// Like UserId, this id is not kept in step with the City object below.
        /// </summary>
        public string CityId
        {
            get { return cityId; }
            set
            {
                cityId = value;
                OnPropertyChanged("CityId");
            }
        }

        private City city;
        public City City
        {
            get { return city; }
            set
            {
                city = value;
                OnPropertyChanged("City");
            }
        }

    }
}
