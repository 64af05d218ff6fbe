// Stand-in for Acr.UserDialogs (not served here). No screen: every dialog is printed to standard output and
// kept in Shown for a caller to read; an action sheet answers what a caller queued, else its cancel button.
using System.Collections.Concurrent;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public ConcurrentQueue<string> Shown { get; } = new ConcurrentQueue<string>();
        public ConcurrentQueue<string> ActionSheetAnswers { get; } = new ConcurrentQueue<string>();
        public bool IsLoading { get; private set; }

        public void ShowLoading(string title = null)
        {
            IsLoading = true;
            Print("Loading", title);
        }

        public void HideLoading() => IsLoading = false;

        public void Alert(string message, string title = null, string okText = null) => Print("Alert", title == null ? message : $"{title}: {message}");

        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }

        public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
        {
            var answer = ActionSheetAnswers.TryDequeue(out var queued) ? queued : cancel;
            Print("ActionSheet", $"{title} [{string.Join(", ", buttons)}] -> {answer}");
            return Task.FromResult(answer);
        }

        void Print(string kind, string text)
        {
            Shown.Enqueue(text);
            Console.WriteLine($"[{kind}] {text}");
        }
    }
}
