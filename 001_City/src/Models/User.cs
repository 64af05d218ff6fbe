/*
 * Observable user profile whose setters store a value and raise a change notification under the
 * property's literal name. Age is derived from DOB on each read, and Image falls back to a
 * gender-based default picture whenever no picture is stored. CityId and City, like the other id
 * and object pairs, are set independently of each other.
 */
using System;

namespace City.Models
{
    public class User : MvvmHelpers.ObservableObject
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

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Computed on every read and has no notification of its own, so setting DOB raises a
        /// change only for DOB.
        /// </summary>
        public int Age
        {
            get
            {
                var today = DateTime.Today;
                var age = today.Year - DOB.Year;
                // Lowers the year difference when the birthday has not yet come this year: born in
                // June of year Y and read in March of Y+24, age starts at 24, today minus 24 years
                // falls in March of Y, DOB is later, so 23 is returned.
                if (DOB > today.AddYears(-age)) age--;
                return age;
            }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue until set, which makes Age the current year minus one,
        /// give or take the birthday check.
        /// </summary>
        private DateTime dob;

        public DateTime DOB
        {
            get { return dob; }
            set
            {
                dob = value;
                OnPropertyChanged("DOB");
            }
        }

        private string email;

        public string Email
        {
            get { return email; }
            set 
            { 
                email = value;
                OnPropertyChanged("Email");
            }
        }


        /// <summary>
        /// Read by Image to choose a default picture, so it should be set before Image is first
        /// read or assigned.
        /// </summary>
        private GenderEnum gender;

        public GenderEnum Gender
        {
            get { return gender; }
            set 
            { 
                gender = value;
                OnPropertyChanged("Gender");
            }
        }
        /// <summary>
        /// Holds either a real picture name or the default cached by the getter or setter; after
        /// the first read it is never blank.
        /// </summary>
        private string image;

        public string Image
        {
            get
            {
                // The chosen default is written back into the field, so a Gender change after this
                // read does not change the picture.
                if(string.IsNullOrWhiteSpace(image))
                {
                    switch (Gender)
                    {
                        case GenderEnum.Male:
                            image = "usermale.png";
                            break;
                        case GenderEnum.Female:
                            image = "userfemale.png";
                            break;
                        case GenderEnum.NotDisclosed:
                            image = "defaultuser.png";
                            break;
                        // Values outside the enum's named cases get the same neutral picture as
                        // NotDisclosed.
                        default:
                            image = "defaultuser.png";
                            break;
                    }
                }
                return image;
            }
            set
            {
                image = value;
                // Assigning null or whitespace stores the gender default instead, so a blank value
                // is never kept.
                if (string.IsNullOrWhiteSpace(image))
                {
                    switch (Gender)
                    {
                        case GenderEnum.Male:
                            image = "usermale.png";
                            break;
                        case GenderEnum.Female:
                            image = "userfemale.png";
                            break;
                        case GenderEnum.NotDisclosed:
                            image = "defaultuser.png";
                            break;
                        default:
                            image = "defaultuser.png";
                            break;
                    }
                }
                OnPropertyChanged("Image");
            }
        }

        private string cityId;
        public string CityId
        {
            get { return cityId; }
            set { 
                cityId = value;
                OnPropertyChanged("CityId");
            }
        }

        private City city;

        /// <summary>
        /// Loaded city object; setting it does not change CityId.
        /// </summary>
        public City City
        {
            get { return city; }
            set {
                city = value;
                OnPropertyChanged("City");
            }
        }

        private string pin;

        public string Pin
        {
            get { return pin; }
            set
            {
                pin = value;
                OnPropertyChanged("Pin");
            }
        }

        private int reputation;

        /// <summary>
        /// Stored as given; this class neither adds to it nor checks its range.
        /// </summary>
        public int Reputation
        {
            get { return reputation; }
            set { 
                reputation = value;
                OnPropertyChanged("Reputation");
            }
        }

        private int numberOfQuestions;

        /// <summary>
        /// Count kept as received; asking or answering elsewhere does not update it here.
        /// </summary>
        public int NumberOfQuestions
        {
            get { return numberOfQuestions; }
            set { 
                numberOfQuestions = value;
                OnPropertyChanged("NumberOfQuestions");
            }
        }

        private int numberOfAnswers;

        public int NumberOfAnswers
        {
            get { return numberOfAnswers; }
            set { 
                numberOfAnswers = value;
                OnPropertyChanged("NumberOfAnswers");
            }
        }


    }
}
