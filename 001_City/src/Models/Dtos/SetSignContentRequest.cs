/*
 * Two lines of sign text; Line1 defaults to empty, and Line2 may be null.
 */
namespace City.Models.Dtos;

/// <summary>Текст для табло.</summary>
public class SetSignContentRequest
{
    public string Line1 { get; set; } = "";
    public string? Line2 { get; set; }
}
