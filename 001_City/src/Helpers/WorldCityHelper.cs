/*
 * Looks up cities matching a search term through a place autocomplete endpoint and turns each
 * prediction into a City. The response string is read in a continuation, deserialized into
 * GoogleCity, and each prediction's terms fill Name and Country; the finished list goes into a
 * TaskCompletionSource that the method reads at the end. A non-success status yields null.
 */
using City.Models;
using City.Models.GoogleCityClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace City.Helpers
{
    public static class WorldCityHelper
    {
        public static async Task<List<Models.City>> LoadWorldCities(string searchTerm)
        {
            TaskCompletionSource<List<Models.City>> tcs = new TaskCompletionSource<List<Models.City>>();
            using (var client = new HttpClient())
            {
                // The endpoint comes from CITY_PLACES_URL when set; the relative request path is
                // resolved against it, so the base must end with a slash.
                client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("CITY_PLACES_URL") ?? "https://maps.googleapis.com/maps/api/place/autocomplete/");
                // The search term is URL encoded, so spaces or '&' in it stay part of the input.
                HttpResponseMessage response = await client.GetAsync($"json?input={Uri.EscapeDataString(searchTerm)}&types=(cities)&key=YOUR_GOOGLE_PLACES_API_KEY&types=geocode" );
                if (response.IsSuccessStatusCode)
                {
                    await response.Content.ReadAsStringAsync().ContinueWith(t => {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            using (var stringReader = new StringReader(t.Result))
                            using (var jsonReader = new JsonTextReader(stringReader))
                            {
                                var serializer = new JsonSerializer();
                                GoogleCity cities = serializer.Deserialize<GoogleCity>(jsonReader);

                                var cityResults = new List<Models.City>();
                                foreach (var c in cities.predictions)
                                {
                                    var ci = new Models.City();
                                    ci.Name = c.terms[0].value.ToString();
                                    // Example: terms A, B, C give Name A and Country "B, C"; terms
                                    // A, B give Country B; a lone term leaves Country unset.
                                    if(c.terms.Count > 2)
                                    {
                                        ci.Country = c.terms[1].value.ToString() + ", " + c.terms[2].value.ToString();
                                    }
                                    else if(c.terms.Count > 1)
                                    {
                                        ci.Country = c.terms[1].value.ToString();
                                    }
                                    
                                    // The prediction's id, not its place_id, becomes GoogleId.
                                    ci.GoogleId = c.id;
                                    cityResults.Add(ci);
                                }
                                tcs.SetResult(cityResults);
                            }
                        }

                    });
                }
            }
            // Does nothing when the list was already set; otherwise, after a non-success status or
            // a read that did not run to completion, it supplies null so Result below cannot
            // block.
            tcs.TrySetResult(null);
            return tcs.Task.Result;
        }
    }
}
