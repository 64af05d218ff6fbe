/*
 * Keeps sessions in a concurrent dictionary in process memory, keyed by token. CreateSession
 * issues a random 64-character hex token that expires after lifetime. TryGet answers only for
 * unexpired entries and removes an expired one it finds, while Remove ends a session at once.
 * Expired tokens that are never looked up stay stored.
 */
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace City.Services;

/// <summary>Сессия оператора или демо-пользователя.</summary>
public record SessionEntry(string Role, bool IsDemo, DateTimeOffset ExpiresAt);

/// <summary>Сессии в памяти процесса: токен живёт заданное время или до выхода.</summary>
public class DemoSessionService : IDemoSessionService
{
    private readonly ConcurrentDictionary<string, SessionEntry> _sessions = new();

    public string CreateSession(bool isDemo, string role, TimeSpan lifetime)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32));
        _sessions[token] = new SessionEntry(role, isDemo, DateTimeOffset.UtcNow.Add(lifetime));
        return token;
    }

    public bool TryGet(string token, out SessionEntry? entry)
    {
        if (_sessions.TryGetValue(token, out entry) && entry.ExpiresAt > DateTimeOffset.UtcNow)
            return true;
        // Only an expired hit reaches this point with a non-null entry.
        if (entry is not null)
            _sessions.TryRemove(token, out _);
        entry = null;
        return false;
    }

    public void Remove(string token) => _sessions.TryRemove(token, out _);
}
