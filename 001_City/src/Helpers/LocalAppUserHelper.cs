/*
 * Refreshes the current user from the server by id and, when a user comes back, stores it as JSON
 * under the USERDATA key in the application's persisted properties, returning whether that
 * succeeded.
 */
using City.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace City.Helpers
{
    public class LocalAppUserHelper
    {
        public static async Task<bool> UpdateLocalUserData(User user)
        {
            var tcs = new TaskCompletionSource<bool>();
            // App.CurrentUser must already be set, since its Id drives the lookup; a null result
            // overwrites it with null.
            App.CurrentUser = await ServiceHelper.GetUpdatedUserDetails(App.CurrentUser.Id);
            if (App.CurrentUser != null)
            {
                // Properties.Add throws on an existing key, so any earlier entry is removed first.
                if (Xamarin.Forms.Application.Current.Properties.ContainsKey("USERDATA"))
                {
                    Xamarin.Forms.Application.Current.Properties.Remove("USERDATA");
                }
                Xamarin.Forms.Application.Current.Properties.Add("USERDATA", JsonConvert.SerializeObject(App.CurrentUser));
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                tcs.SetResult(true);
            }
            else
            {
                tcs.SetResult(false);
            }
            return tcs.Task.Result;
        }
    }
}
