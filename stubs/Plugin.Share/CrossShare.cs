// Stand-in for Plugin.Share (not served here). There is no share sheet: the message is printed and kept in
// Shared. It takes the caller's own message type, so the app shares its City.Models.ShareMessage.
using System.Collections.Concurrent;
using System.Text.Json;
using Plugin.Share.Abstractions;

namespace Plugin.Share
{
    public static class CrossShare
    {
        public static bool IsSupported => true;
        public static IShare Current { get; } = new ShareImplementation();
    }

    class ShareImplementation : IShare
    {
        public ConcurrentQueue<string> Shared { get; } = new ConcurrentQueue<string>();

        public Task<bool> Share(object message)
        {
            var text = JsonSerializer.Serialize(message, message.GetType());
            Shared.Enqueue(text);
            Console.WriteLine($"[Share] {text}");
            return Task.FromResult(true);
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public interface IShare
    {
        ConcurrentQueue<string> Shared { get; }
        Task<bool> Share(object message);
    }
}
