/*
 * A session token with its role, demo flag and expiry time; Token and Role start as empty strings,
 * not null.
 */
namespace City.Models.Dtos;

/// <summary>Выданный токен сессии.</summary>
public class AuthResponse
{
    public string Token { get; set; } = "";
    public string Role { get; set; } = "";
    public bool IsDemo { get; set; }
    public DateTimeOffset ExpiresAt { get; set; }
}
