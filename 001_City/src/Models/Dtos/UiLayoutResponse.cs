namespace City.Models.Dtos;

/// <summary>Секции рабочего стола с их маршрутами.</summary>
public class UiLayoutResponse
{
    public IReadOnlyList<Section> Sections { get; set; } = [];

    public record Section(string Id, string Route);
}
