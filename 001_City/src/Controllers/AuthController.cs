/*
 * Issues and revokes bearer tokens through the session service: a configured operator password
 * yields a non-demo session with role So, a parameterless call yields a demo session with role Se,
 * and logout drops a token. Both login paths share one eight-hour lifetime and return the token
 * with its role, demo flag and expiry.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using City.Models;
using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Демо-аутентификация.</summary>
[ApiController]
[Route("api/v1/auth")]
public class AuthController : ControllerBase
{
    /// <summary>
    /// Used both as the server-side session lifetime and to compute the ExpiresAt returned to the
    /// client.
    /// </summary>
    private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(8);

    private readonly IDemoSessionService _sessions;
    private readonly IConfiguration _configuration;

    public AuthController(IDemoSessionService sessions, IConfiguration configuration)
    {
        _sessions = sessions;
        _configuration = configuration;
    }

    /// <summary>Вход оператором (роль «Старший оператор»). Пароль сверяется с настройкой CITY_OPERATOR_PASSWORD; без неё вход по паролю закрыт.</summary>
    [HttpPost("login")]
    [ProducesResponseType(typeof(AuthResponse), StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    public ActionResult<AuthResponse> Login([FromBody] LoginRequest body)
    {
        var password = _configuration["CITY_OPERATOR_PASSWORD"];
        // Fails closed: a blank submitted password or an unset setting gives 401, so password
        // login is impossible until the setting exists. FixedTimeEquals returns false for
        // differing byte lengths and otherwise takes the same time wherever the bytes differ.
        if (string.IsNullOrWhiteSpace(body.Password) || string.IsNullOrEmpty(password) ||
            !CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(body.Password), Encoding.UTF8.GetBytes(password)))
            return Unauthorized();
        var role = UserRole.So.ToString();
        var token = _sessions.CreateSession(isDemo: false, role, TokenLifetime);
        // ExpiresAt is recomputed from the current clock here rather than read back from the
        // stored session.
        return Ok(new AuthResponse
        {
            Token = token,
            Role = role,
            IsDemo = false,
            ExpiresAt = DateTimeOffset.UtcNow.Add(TokenLifetime),
        });
    }

    /// <summary>Вход в демо-режим.</summary>
    [HttpPost("demo")]
    [ProducesResponseType(typeof(AuthResponse), StatusCodes.Status200OK)]
    public ActionResult<AuthResponse> Demo()
    {
        var role = UserRole.Se.ToString();
        var token = _sessions.CreateSession(isDemo: true, role, TokenLifetime);
        return Ok(new AuthResponse
        {
            Token = token,
            Role = role,
            IsDemo = true,
            ExpiresAt = DateTimeOffset.UtcNow.Add(TokenLifetime),
        });
    }

    /// <summary>Выход: токен из заголовка Authorization удаляется на сервере.</summary>
    [HttpPost("logout")]
    [ProducesResponseType(StatusCodes.Status204NoContent)]
    public IActionResult Logout()
    {
        // The middleware also requires a valid token on this route, so an unknown token gets 401
        // before reaching here; a header without the Bearer prefix is simply ignored and still
        // yields 204.
        if (Request.Headers.TryGetValue("Authorization", out var header) && header.Count > 0)
        {
            var raw = header.ToString();
            if (raw.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                _sessions.Remove(raw["Bearer ".Length..].Trim());
        }
        return NoContent();
    }
}
