/*
 * Plain classes the autocomplete JSON is deserialized into; property names mirror the JSON keys so
 * Newtonsoft maps them without attributes.
 */
using System.Collections.Generic;

namespace City.Models.GoogleCityClasses
{
    public class MatchedSubstring
    {
        public int length { get; set; }
        public int offset { get; set; }
    }

    public class Prediction
    {
        public List<MatchedSubstring> matched_substrings { get; set; }
        public string place_id { get; set; }
        public string id { get; set; }
        public string description { get; set; }
        /// <summary>
        /// WorldCityHelper reads value from the first three terms: the first as city name, the next
        /// two as country.
        /// </summary>
        public List<Term> terms { get; set; }
        public List<string> types { get; set; }
    }

    public class GoogleCity
    {
        public string status { get; set; }
        public List<string> html_attributions { get; set; }
        public List<Prediction> predictions { get; set; }
    }

    public class Term
    {
        public int offset { get; set; }
        public string value { get; set; }
    }

}
