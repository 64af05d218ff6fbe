/*
 * Contract for the token store shared by login, logout and the auth middleware.
 */
namespace City.Services;

public interface IDemoSessionService
{
    string CreateSession(bool isDemo, string role, TimeSpan lifetime);
    bool TryGet(string token, out SessionEntry? entry);
    void Remove(string token);
}
