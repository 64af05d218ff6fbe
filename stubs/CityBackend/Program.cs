// Stand-in for the City app's cloud backend (its server is not in this repository and can't be had): every
// custom API that ServiceHelper calls, under api/, and the place-autocomplete route that WorldCityHelper calls,
// on the address given with --urls. Its data lives in memory; the cities it searches come from cities.csv.
using System.Security.Cryptography;

namespace CityBackend
{
    public class Program
    {
        static void Main(string[] args) => Create(args).Run();

        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            var store = new Store();

            app.MapPost("api/User/Register/", (UserRec body) => store.Register(body));
            app.MapPost("api/User/UpdateUser/", (UserRec body) => store.UpdateUser(body, u =>
            {
                u.Name = body.Name;
                u.DOB = body.DOB;
                u.Gender = body.Gender;
                u.Image = body.Image;
            }));
            app.MapPost("api/User/UpdateUserCity/", (UserRec body) => store.UpdateUser(body, u => u.City = body.City));
            app.MapGet("api/User/GetUpdatedUserDetails/", (string userId) => store.UserDetails(userId));

            app.MapGet("api/Question/GetQuestionsForCity/", (string cityGoogleId) => store.Questions(q => q.City?.GoogleId == cityGoogleId));
            app.MapGet("api/Question/GetMyQuestions/", (string userId) => store.Known(userId, null, () => store.Questions(q => q.AskedById == userId)));
            app.MapGet("api/Question/GetFavouriteQuestions/", (string userId) => store.Known(userId, null, () => store.Questions(q => store.Likes(q.Id, userId))));
            app.MapGet("api/Question/GetUserLikeValue/", (string userId, string questionId) => store.Known(userId, questionId, () => store.Likes(questionId, userId)));
            app.MapPost("api/Question/PostNewQuestion/", (QuestionRec body) => store.PostQuestion(body));
            app.MapPost("api/Question/LikeQuestion/", (LikeRec body) => store.ToggleLike(body.Question?.Id, body.LikedByUser?.Id));
            app.MapGet("api/Question/DeleteQuestion/", (string questionId) => store.DeleteQuestion(questionId));

            app.MapGet("api/Answer/GetAnswersForQuestion/", (string questionId) => store.Known(null, questionId, () => store.Answers(questionId)));
            app.MapPost("api/Answer/PostNewAnswer/", (AnswerRec body) => store.PostAnswer(body));
            app.MapPost("api/Answer/VoteUpAnswer/", (VoteRec body) => store.Vote(body.AnswerId, body.UserId, 1));
            app.MapPost("api/Answer/VoteDownAnswer/", (VoteRec body) => store.Vote(body.AnswerId, body.UserId, -1));
            app.MapGet("api/Answer/DeleteAnswer/", (string answerId) => store.DeleteAnswer(answerId));

            var cities = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "cities.csv")).Select(l => l.Split(',')).ToList();
            app.MapGet("places/json", (string input) => Places.Search(cities, input));
            return app;
        }
    }

    /// <summary>The place-autocomplete answer: cities whose name holds the input, in the service's shape.</summary>
    public static class Places
    {
        public static object Search(List<string[]> cities, string input)
        {
            // This stub ignores any API key or other query parameter, matches by substring on each
            // row's first field and returns every match. The Places Autocomplete service returns
            // at most five predictions, each also carrying fields such as types and
            // matched_substrings, which these predictions lack.
            var predictions = cities.Where(c => c[0].Contains(input ?? "", StringComparison.OrdinalIgnoreCase)).Select(c => new
            {
                description = string.Join(", ", c),
                id = "city-" + string.Join("-", c).ToLowerInvariant().Replace(' ', '-'),
                place_id = "place-" + string.Join("-", c).ToLowerInvariant().Replace(' ', '-'),
                terms = c.Select((value, i) => new { offset = c.Take(i).Sum(t => t.Length + 2), value }),
            }).ToList();
            // This stub answers only OK or ZERO_RESULTS, whereas the service also answers with
            // statuses such as INVALID_REQUEST or REQUEST_DENIED.
            return new { predictions, status = predictions.Count > 0 ? "OK" : "ZERO_RESULTS" };
        }
    }

    public class CityRec
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Country { get; set; }
        public string GoogleId { get; set; }
    }

    public class UserRec
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public DateTime DOB { get; set; }
        public int Gender { get; set; }
        public string Image { get; set; }
        public CityRec City { get; set; }
        public string Pin { get; set; }
        public int Reputation { get; set; }
        public int NumberOfQuestions { get; set; }
        public int NumberOfAnswers { get; set; }
    }

    public class QuestionRec
    {
        public string Id { get; set; }
        public string AskedById { get; set; }
        public UserRec AskedBy { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Content { get; set; }
        public CityRec City { get; set; }
        public int Likes { get; set; }
        public int AnswerCount { get; set; }
    }

    public class AnswerRec
    {
        public string Id { get; set; }
        public string QuestionId { get; set; }
        public QuestionRec Question { get; set; }
        public string Content { get; set; }
        public DateTime TimeStamp { get; set; }
        public int UpVotes { get; set; }
        public int DownVotes { get; set; }
        public string AnsweredById { get; set; }
        public UserRec AnsweredBy { get; set; }
    }

    public class LikeRec
    {
        public QuestionRec Question { get; set; }
        public UserRec LikedByUser { get; set; }
    }

    public class VoteRec
    {
        public string AnswerId { get; set; }
        public string UserId { get; set; }
    }

    /// <summary>
    /// Users, questions, answers, likes and votes in memory. Questions and answers are answered with their
    /// authors and counts as they are now; reputation is the likes on a user's questions plus the up votes less
    /// the down votes on their answers.
    /// </summary>
    public class Store
    {
        readonly object gate = new();
        readonly Dictionary<string, UserRec> users = new();
        readonly List<QuestionRec> questions = new();
        readonly List<AnswerRec> answers = new();
        readonly HashSet<(string Question, string User)> likes = new();
        readonly Dictionary<(string Answer, string User), int> votes = new();

        static string NewId() => Guid.NewGuid().ToString("N");

        public IResult Register(UserRec body)
        {
            lock (gate)
            {
                if (body.Id != null)
                    return UpdateUser(body, u => u.City = body.City);
                var user = users.Values.FirstOrDefault(u => string.Equals(u.Email, body.Email, StringComparison.OrdinalIgnoreCase));
                if (user == null)
                {
                    user = new UserRec { Id = NewId(), Name = body.Name, Email = body.Email };
                    users[user.Id] = user;
                }
                user.Pin = RandomNumberGenerator.GetInt32(10000).ToString("D4");
                var answer = Details(user);
                answer.Pin = user.Pin;
                return Results.Json(answer);
            }
        }

        public IResult UpdateUser(UserRec body, Action<UserRec> change)
        {
            lock (gate)
            {
                if (body.Id == null || !users.TryGetValue(body.Id, out var user))
                    return Results.NotFound();
                change(user);
                return Results.Json(Details(user));
            }
        }

        public IResult UserDetails(string userId)
        {
            lock (gate)
                return users.TryGetValue(userId, out var user) ? Results.Json(Details(user)) : Results.NotFound();
        }

        /// <summary>A copy of the user with its counts as they are now; the PIN goes only with Register.</summary>
        UserRec Details(UserRec user)
        {
            var own = questions.Where(q => q.AskedById == user.Id).Select(q => q.Id).ToHashSet();
            var ownAnswers = answers.Where(a => a.AnsweredById == user.Id).Select(a => a.Id).ToHashSet();
            return new UserRec
            {
                Id = user.Id, Name = user.Name, Email = user.Email, DOB = user.DOB, Gender = user.Gender, Image = user.Image, City = user.City,
                NumberOfQuestions = own.Count,
                NumberOfAnswers = ownAnswers.Count,
                Reputation = likes.Count(l => own.Contains(l.Question)) + votes.Where(v => ownAnswers.Contains(v.Key.Answer)).Sum(v => v.Value),
            };
        }

        public List<QuestionRec> Questions(Func<QuestionRec, bool> filter)
        {
            lock (gate)
                return questions.Where(filter).OrderByDescending(q => q.TimeStamp).Select(Current).ToList();
        }

        QuestionRec Current(QuestionRec q) => new()
        {
            Id = q.Id, AskedById = q.AskedById, AskedBy = Details(users[q.AskedById]), TimeStamp = q.TimeStamp, Content = q.Content, City = q.City,
            Likes = likes.Count(l => l.Question == q.Id), AnswerCount = answers.Count(a => a.QuestionId == q.Id),
        };

        public bool Likes(string questionId, string userId)
        {
            lock (gate)
                return likes.Contains((questionId, userId));
        }

        public IResult PostQuestion(QuestionRec body)
        {
            lock (gate)
            {
                var askedById = body.AskedById ?? body.AskedBy?.Id;
                if (askedById == null || !users.ContainsKey(askedById))
                    return Results.NotFound();
                var question = new QuestionRec { Id = NewId(), AskedById = askedById, TimeStamp = DateTime.UtcNow, Content = body.Content, City = body.City };
                questions.Add(question);
                return Results.Json(Current(question));
            }
        }

        public IResult ToggleLike(string questionId, string userId)
        {
            lock (gate)
            {
                var question = questions.FirstOrDefault(q => q.Id == questionId);
                if (question == null || userId == null || !users.ContainsKey(userId))
                    return Results.NotFound();
                if (!likes.Remove((questionId, userId)))
                    likes.Add((questionId, userId));
                return Results.Json(Current(question));
            }
        }

        public IResult DeleteQuestion(string questionId)
        {
            lock (gate)
            {
                if (questions.RemoveAll(q => q.Id == questionId) == 0)
                    return Results.NotFound();
                foreach (var answer in answers.Where(a => a.QuestionId == questionId).ToList())
                    RemoveAnswer(answer);
                likes.RemoveWhere(l => l.Question == questionId);
                return Results.Json(true);
            }
        }

        public List<AnswerRec> Answers(string questionId)
        {
            lock (gate)
                return answers.Where(a => a.QuestionId == questionId).Select(CurrentAnswer).ToList();
        }

        /// <summary>The answer, or 404 when the user or the question named is not held.</summary>
        public IResult Known(string userId, string questionId, Func<object> answer)
        {
            lock (gate)
                return (userId == null || users.ContainsKey(userId)) && (questionId == null || questions.Any(q => q.Id == questionId))
                    ? Results.Json(answer())
                    : Results.NotFound();
        }

        AnswerRec CurrentAnswer(AnswerRec a) => new()
        {
            Id = a.Id, QuestionId = a.QuestionId, Question = Current(questions.First(q => q.Id == a.QuestionId)), Content = a.Content,
            TimeStamp = a.TimeStamp, AnsweredById = a.AnsweredById, AnsweredBy = Details(users[a.AnsweredById]),
            UpVotes = votes.Count(v => v.Key.Answer == a.Id && v.Value > 0), DownVotes = votes.Count(v => v.Key.Answer == a.Id && v.Value < 0),
        };

        public IResult PostAnswer(AnswerRec body)
        {
            lock (gate)
            {
                var questionId = body.QuestionId ?? body.Question?.Id;
                var answeredById = body.AnsweredById ?? body.AnsweredBy?.Id;
                if (!questions.Any(q => q.Id == questionId) || answeredById == null || !users.ContainsKey(answeredById))
                    return Results.NotFound();
                var answer = new AnswerRec { Id = NewId(), QuestionId = questionId, AnsweredById = answeredById, Content = body.Content, TimeStamp = DateTime.UtcNow };
                answers.Add(answer);
                return Results.Json(CurrentAnswer(answer));
            }
        }

        public IResult Vote(string answerId, string userId, int direction)
        {
            lock (gate)
            {
                var answer = answers.FirstOrDefault(a => a.Id == answerId);
                if (answer == null || userId == null || !users.ContainsKey(userId))
                    return Results.NotFound();
                votes[(answerId, userId)] = direction;
                return Results.Json(CurrentAnswer(answer));
            }
        }

        public IResult DeleteAnswer(string answerId)
        {
            lock (gate)
            {
                var answer = answers.FirstOrDefault(a => a.Id == answerId);
                if (answer == null)
                    return Results.NotFound();
                RemoveAnswer(answer);
                return Results.Json(true);
            }
        }

        void RemoveAnswer(AnswerRec answer)
        {
            answers.Remove(answer);
            foreach (var key in votes.Keys.Where(k => k.Answer == answer.Id).ToList())
                votes.Remove(key);
        }
    }
}
