namespace City.Models;

/// <summary>Уровень события в журнале мониторинга.</summary>
public enum EventLevel
{
    /// <summary>
    /// Info is 0 and the default. Reordering members changes their integer values.
    /// </summary>
    Info,
    Warning,
    Alarm
}
