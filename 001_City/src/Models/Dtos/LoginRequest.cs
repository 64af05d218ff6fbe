namespace City.Models.Dtos;

/// <summary>Вход оператора по паролю.</summary>
public class LoginRequest
{
    public string? Password { get; set; }
}
