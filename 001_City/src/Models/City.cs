/*
 * Bindable city record with id, name, country and GoogleId, where each stored property raises a
 * change notification when set. RecentQuestionsViewModel uses GoogleId both to fetch a city's
 * questions and to tell cities apart in its list.
 */
using System.Collections.Generic;

namespace City.Models
{
    public class City : MvvmHelpers.ObservableObject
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

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged();
            }
        }

        private string country;
        public string Country
        {
            get { return country; }
            set
            {
                country = value;
                OnPropertyChanged();
            }
        }

        private string googleId;
        public string GoogleId
        {
            get { return googleId; }
            set
            {
                googleId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Built on each read, e.g. Name "Lyon" and Country "France" give "Lyon, France", and a
        /// null Country gives "Lyon, ". Setting Name or Country raises no change for this property.
        /// </summary>
        public string FullCityName
        {
            get
            {
                return this.Name + ", " + this.Country;
            }
        }
    }
}
