/*
 * Name and optional rule of a new scenario; Name defaults to empty.
 */
namespace City.Models.Dtos;

/// <summary>Новый сценарий.</summary>
public class CreateScenarioRequest
{
    public string Name { get; set; } = "";
    public string? Rule { get; set; }
}
