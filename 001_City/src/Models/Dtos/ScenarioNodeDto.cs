/*
 * A scenario tree node with its device groups and child nodes; both lists start empty, not null.
 */
namespace City.Models.Dtos;

/// <summary>Узел иерархии сценариев.</summary>
public class ScenarioNodeDto
{
    public string Id { get; set; } = "";
    public string Name { get; set; } = "";
    public string? Rule { get; set; }
    public List<string> DeviceGroupIds { get; set; } = [];
    public List<ScenarioNodeDto> Children { get; set; } = [];
}
