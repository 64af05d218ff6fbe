/*
 * Guards every request under /api/v1 with a bearer token looked up in the session service, letting
 * other paths and the two POST login routes through untouched. A valid token's role and demo flag
 * are placed in HttpContext.Items for later handlers; a missing, malformed or unknown token ends
 * the request with an empty 401.
 */
using City.Services;

namespace City.Middleware;

/// <summary>Для всех запросов к REST API (кроме входа) требуется Bearer-токен с оператором или демо-сессией.</summary>
public class DemoTokenAuthMiddleware
{
    private readonly RequestDelegate _next;

    public DemoTokenAuthMiddleware(RequestDelegate next)
    {
        _next = next;
    }

    public async Task InvokeAsync(HttpContext context, IDemoSessionService sessions)
    {
        var path = context.Request.Path;
        // StartsWithSegments matches whole segments, so a path such as /api/v1x is not treated as
        // API traffic.
        if (!path.StartsWithSegments("/api/v1"))
        {
            await _next(context);
            return;
        }

        if (string.Equals(context.Request.Method, HttpMethods.Post, StringComparison.OrdinalIgnoreCase))
        {
            // Only these exact paths with POST are exempt; a GET to them, or the same path with a
            // trailing slash, still requires a token.
            if (path.Equals("/api/v1/auth/login", StringComparison.OrdinalIgnoreCase) ||
                path.Equals("/api/v1/auth/demo", StringComparison.OrdinalIgnoreCase))
            {
                await _next(context);
                return;
            }
        }

        if (!context.Request.Headers.TryGetValue("Authorization", out var header) || header.Count == 0)
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        var raw = header.ToString();
        if (!raw.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        // Whitespace after the prefix is trimmed before the lookup.
        var token = raw["Bearer ".Length..].Trim();
        if (!sessions.TryGet(token, out var entry) || entry is null)
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }

        context.Items["SessionRole"] = entry.Role;
        context.Items["IsDemo"] = entry.IsDemo;

        await _next(context);
    }
}

public static class DemoTokenAuthMiddlewareExtensions
{
    public static IApplicationBuilder UseDemoTokenAuth(this IApplicationBuilder app)
        => app.UseMiddleware<DemoTokenAuthMiddleware>();
}
