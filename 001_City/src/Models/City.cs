using System.Collections.Generic;

namespace City.Models
{
    /// <summary>
    /// A city. GoogleId is the key used to fetch questions and to avoid duplicate cities in the
    /// list.
    /// </summary>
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

        public string FullCityName
        {
            // For example Name "Paris" and Country "France" gives "Paris, France". A null part
            // shows as empty text, leaving the comma.
            get
            {
                return this.Name + ", " + this.Country;
            }
        }
    }

    /// <summary>
    /// Property names are lowercase and snake case so they match the JSON field names of a place
    /// autocomplete response.
    /// </summary>
    public class GoogleCityClasses
    {
        public class MatchedSubstring
        {
            public int length { get; set; }
            public int offset { get; set; }
        }

        public class Term
        {
            public int offset { get; set; }
            public string value { get; set; }
        }

        public class Prediction
        {
            public string description { get; set; }
            public string id { get; set; }
            public List<MatchedSubstring> matched_substrings { get; set; }
            public string place_id { get; set; }
            public string reference { get; set; }
            public List<Term> terms { get; set; }
            public List<string> types { get; set; }
        }

        public class GoogleCity
        {
            public List<Prediction> predictions { get; set; }
            public string status { get; set; }
        }
    }
}
