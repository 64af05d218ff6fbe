/*
 * One event log line: its time, its level and its text.
 */
namespace City.Models.Dtos;

/// <summary>Запись журнала событий.</summary>
public class EventLogEntryDto
{
    public DateTimeOffset Time { get; set; }
    public EventLevel Level { get; set; }
    public string Text { get; set; } = "";
}
