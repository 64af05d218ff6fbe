/*
 * Sends each request through one shared MobileServiceClient: methods that submit a model serialize
 * it to a JToken and post it, while lookups and deletes pass their ids in a string dictionary over
 * GET. Each method awaits a ContinueWith on the call, which runs whether the call succeeded,
 * faulted or was cancelled, and writes the outcome into a TaskCompletionSource. A completed reply
 * is mapped with ToObject onto the return type. Anything thrown inside the try, including a
 * failing ToObject, is stored with SetException and rethrown from Result wrapped in an
 * AggregateException, which faults the returned task.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsAzure.MobileServices;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using City.Models;

namespace City.Helpers
{
    /// <summary>
    /// Static gateway to the backend custom APIs. Each call posts or queries one route and maps a
    /// faulted or cancelled request to null or false instead of throwing.
    /// </summary>
    public class ServiceHelper
    {
        #region Private Variables

        /// <summary>
        /// Shared by every method here; the backend address is read from the CITY_BACKEND_URL
        /// environment variable once, during static initialization, with a fixed default when the
        /// variable is unset.
        /// </summary>
        public static readonly MobileServiceClient MobileService = new MobileServiceClient(Environment.GetEnvironmentVariable("CITY_BACKEND_URL") ?? "https://mobile-backend.example/");
        private static IMobileServiceTable<Answer> answerTable= ServiceHelper.MobileService.GetTable<Answer>();
        private static IMobileServiceTable<Models.City> cityTable = ServiceHelper.MobileService.GetTable<Models.City>();
        private static IMobileServiceTable<Question> questionTable = ServiceHelper.MobileService.GetTable<Question>();
        private static IMobileServiceTable<QuestionLikes> questionLikesTable = ServiceHelper.MobileService.GetTable<QuestionLikes>();
        private static IMobileServiceTable<User> userTable = ServiceHelper.MobileService.GetTable<User>();
        private static IMobileServiceTable<UserCities> userCitiesTable = ServiceHelper.MobileService.GetTable<UserCities>();

        #endregion

        #region User Actions
        /// <summary>
        /// Posts the user as JSON to User/Register/. Returns the server's user, or null if the call
        /// faulted or was cancelled.
        /// </summary>
        public static async Task<User> RegisterUser(User user)
        {
            // Both the continuation and the catch block complete this one source, which carries
            // the outcome from the continuation back to the method.
            var tcs = new TaskCompletionSource<User>();

            try
            {
                // Newtonsoft's default serializer turns the user's properties into the JSON body.
                JToken j = JToken.FromObject(user);
                // The JToken overload posts the body; ContinueWith is awaited instead of the call
                // itself, so a failed call never throws at this await.
                await MobileService.InvokeApiAsync("User/Register/", j)
                    .ContinueWith(t =>
                    {
                        // Every ending sets a result, so the Result read at the end never blocks.
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // If ToObject throws, the continuation task faults, the await above
                            // rethrows, and the catch below records the exception.
                            tcs.SetResult(t.Result.ToObject<User>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                // Nothing has set the source when this runs, because SetResult only follows a
                // successful ToObject, so SetException cannot conflict with it.
                tcs.SetException(ex);
            }

            // A stored exception comes out here as an AggregateException, faulting the returned
            // task.
            return tcs.Task.Result;
        }

        /// <summary>
        /// Sends the same User/Register/ request and maps the reply exactly as RegisterUser does.
        /// </summary>
        public static async Task<User>RegisterUser2(User user)
        {
            var tcs = new TaskCompletionSource<User>();

            try
	{
                JToken j = JToken.FromObject(user);
                await MobileService.InvokeApiAsync("User/Register/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<User>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Posts the whole user to User/UpdateUser/ and returns the server's reply as a User, or
        /// null if the call faulted or was cancelled.
        /// </summary>
        public static async Task<User> UpdateUserProfile(User user)
        {
            var tcs = new TaskCompletionSource<User>();

            try
            {
                JToken j = JToken.FromObject(user);
                await MobileService.InvokeApiAsync("User/UpdateUser/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<User>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Same flow as UpdateUserProfile on the User/UpdateUserCity/ route; the full user object
        /// is posted, not only its city.
        /// </summary>
        public static async Task<User> UpdateUserCity(User user)
        {
            var tcs = new TaskCompletionSource<User>();

            try
            {
                JToken j = JToken.FromObject(user);
                await MobileService.InvokeApiAsync("User/UpdateUserCity/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<User>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        #endregion

        #region Question Actions
        /// <summary>
        /// Fetches a city's questions over GET; cityGoogleId travels as a query parameter rather
        /// than in a body.
        /// </summary>
        public static async Task<List<Question>> GetQuestionsForCity(string cityGoogleId)
        {
            TaskCompletionSource<List<Question>> tcs = new TaskCompletionSource<List<Question>>();

            try
	{
                var dict = new Dictionary<string, string> {
                    { "cityGoogleId", cityGoogleId },
                };

                // The GET overload turns each dictionary entry into a query-string pair, and no
                // body is sent.
                await MobileService.InvokeApiAsync("Question/GetQuestionsForCity/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        // Cancelled and faulted calls both fall to the else branch, so the cause
                        // is not passed on to the caller.
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // A JSON array maps item by item: [] gives an empty list, which
                            // callers can tell apart from the null of a failed call.
                            tcs.SetResult(t.Result.ToObject<List<Question>>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                // Reached when ToObject fails on the reply, for instance when the body is not a
                // JSON array.
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Posts the new question to Question/PostNewQuestion/ and returns the server's reply as a
        /// Question, or null on a failed call.
        /// </summary>
        public static async Task<Question> PostNewQuestion(Question question)
        {
            var tcs = new TaskCompletionSource<Question>();

            try
            {
                // Every property the serializer picks up is sent, with whatever values the caller
                // left in it.
                JToken j = JToken.FromObject(question);
                await MobileService.InvokeApiAsync("Question/PostNewQuestion/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<Question>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
            
            return tcs.Task.Result;
        }

        /// <summary>
        /// Takes a QuestionLikes record but returns a Question: the reply of Question/LikeQuestion/
        /// is mapped onto Question, or null when the call faulted or was cancelled.
        /// </summary>
        public static async Task<Question> LikeQuestion(QuestionLikes questionLike)
        {
            var tcs = new TaskCompletionSource<Question>();

            try
            {
                // The QuestionLikes record is serialized whole into the POST body.
                JToken j = JToken.FromObject(questionLike);
                await MobileService.InvokeApiAsync("Question/LikeQuestion/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // Reply keys with no matching Question property are skipped, and
                            // properties the reply lacks keep their defaults.
                            tcs.SetResult(t.Result.ToObject<Question>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }
        #endregion

        #region Answer Actions

        /// <summary>
        /// Lists the answers of one question via GET with questionId in the query string; null
        /// means the request failed.
        /// </summary>
        public static async Task<List<Answer>> GetAnswersForQuestion(string questionId)
        {
            TaskCompletionSource<List<Answer>> tcs = new TaskCompletionSource<List<Answer>>();

            try
            {
                var dict = new Dictionary<string, string> {
                    { "questionId", questionId },
                };

                await MobileService.InvokeApiAsync("Answer/GetAnswersForQuestion/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // Maps the reply array onto Answer objects, keeping the order the
                            // server sent.
                            tcs.SetResult(t.Result.ToObject<List<Answer>>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// GET on Question/GetFavouriteQuestions/ with the userId; returns the server's question
        /// list, or null if the request faulted or was cancelled.
        /// </summary>
        public static async Task<List<Question>> GetFavouriteQuestions(string userId)
        {
            TaskCompletionSource<List<Question>> tcs = new TaskCompletionSource<List<Question>>();

            try
            {
                var dict = new Dictionary<string, string> {
                    { "userId", userId },
                };

                await MobileService.InvokeApiAsync("Question/GetFavouriteQuestions/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<List<Question>>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Same GET flow as GetFavouriteQuestions but on Question/GetMyQuestions/, keyed by the
        /// same userId parameter name.
        /// </summary>
        public static async Task<List<Question>> GetMyQuestions(string userId)
        {
            TaskCompletionSource<List<Question>> tcs = new TaskCompletionSource<List<Question>>();

            try
            {
                var dict = new Dictionary<string, string> {
                    { "userId", userId },
                };

                await MobileService.InvokeApiAsync("Question/GetMyQuestions/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<List<Question>>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// The reply body is ignored; the bool reports only whether the GET to
        /// Question/DeleteQuestion/ ran to completion.
        /// </summary>
        public static async Task<bool> DeleteQuestion(string questionId)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            try
            {
                var dict = new Dictionary<string, string> {
                    { "questionId", questionId },
                };

                await MobileService.InvokeApiAsync("Question/DeleteQuestion/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // Set without reading t.Result, so any reply, even an empty one,
                            // counts as success.
                            tcs.SetResult(true);
                        }
                        else
                        {
                            tcs.SetResult(false);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Posts the answer to Answer/PostNewAnswer/ and returns the server's reply as an Answer,
        /// or null on a failed call.
        /// </summary>
        public static async Task<Answer> PostNewAnswer(Answer answer)
        {
            var tcs = new TaskCompletionSource<Answer>();

            try
            {
                JToken j = JToken.FromObject(answer);
                await MobileService.InvokeApiAsync("Answer/PostNewAnswer/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<Answer>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Posts the AnswerVotes record and maps the reply of Answer/VoteUpAnswer/ onto an Answer,
        /// null when the call faulted or was cancelled.
        /// </summary>
        public static async Task<Answer>VoteUpAnswer(AnswerVotes voteDetails)
        {
            var tcs = new TaskCompletionSource<Answer>();

            try
            {
                // The whole vote record, as Newtonsoft serializes it, is the request body.
                JToken j = JToken.FromObject(voteDetails);
                await MobileService.InvokeApiAsync("Answer/VoteUpAnswer/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<Answer>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// Same as VoteUpAnswer apart from the route, Answer/VoteDownAnswer/; input and result
        /// types match.
        /// </summary>
        public static async Task<Answer> VoteDownAnswer(AnswerVotes voteDetails)
        {
            var tcs = new TaskCompletionSource<Answer>();

            try
            {
                JToken j = JToken.FromObject(voteDetails);
                await MobileService.InvokeApiAsync("Answer/VoteDownAnswer/", j)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(t.Result.ToObject<Answer>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        /// <summary>
        /// True only means the request completed; false means it faulted or was cancelled.
        /// </summary>
        public static async Task<bool> DeleteAnswer(string answerId)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            try
            {
                var dict = new Dictionary<string, string> {
                    { "answerId", answerId },
                };

                // answerId travels in the query string of a GET, and the reply body is never read.
                await MobileService.InvokeApiAsync("Answer/DeleteAnswer/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            tcs.SetResult(true);
                        }
                        else
                        {
                            tcs.SetResult(false);
                        }
                    });

            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }

            return tcs.Task.Result;
        }

        #endregion

        #region Like Actions
        /// <summary>
        /// Asks over GET, with userId and questionId both in the query string, for a single like
        /// flag.
        /// </summary>
        public static async Task<bool> GetUserLikeValue(string userId, string questionId)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            try
            {
                // Both pairs go into the query string of one request.
                var dict = new Dictionary<string, string> {
                    { "userId", userId },
                    { "questionId", questionId }
                };

                await MobileService.InvokeApiAsync("Question/GetUserLikeValue/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // The explicit JToken-to-bool conversion throws when the reply cannot
                            // be read as a bool; that exception reaches the catch and is rethrown
                            // from Result.
                            tcs.SetResult((bool)t.Result);
                        }
                        else
                        {
                            // A failed call returns the same false as a reply of false, so callers
                            // cannot tell the two apart.
                            tcs.SetResult(false);
                        }
                    });
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
            return tcs.Task.Result;
        }
        #endregion

        #region User Actions

        /// <summary>
        /// Reloads one user by id over GET and returns the server's copy, or null if the request
        /// faulted or was cancelled.
        /// </summary>
        public static async Task<User> GetUpdatedUserDetails(string userId)
        {
            var tcs = new TaskCompletionSource<User>();

            try
            {
                var dict = new Dictionary<string, string> {
                    { "userId", userId },
                };

                await MobileService.InvokeApiAsync("User/GetUpdatedUserDetails/", System.Net.Http.HttpMethod.Get, dict)
                    .ContinueWith(t =>
                    {
                        if (t.Status == TaskStatus.RanToCompletion)
                        {
                            // ToObject fills a new User from the reply; JSON keys without a
                            // matching property are skipped.
                            tcs.SetResult(t.Result.ToObject<User>());
                        }
                        else
                        {
                            tcs.SetResult(null);
                        }
                    });
            }
            catch (Exception ex)
            {
                tcs.SetException(ex);
            }
            return tcs.Task.Result;
        }

        #endregion
    }
}
