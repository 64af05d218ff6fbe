namespace City.Models.Dtos;

/// <summary>Ответ на запрос экспорта отчёта.</summary>
public class ExportStubResponse
{
    public string Format { get; set; } = "";
    public string Message { get; set; } = "";
    public string? DownloadUrl { get; set; }
}
