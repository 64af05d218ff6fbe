/*
 * Variable message sign endpoints: listing displays and updating a display's text or backlight
 * brightness through CityDataStore, answering 404 when the store reports the id as unknown.
 */
using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Табло переменной информации (заглушка).</summary>
[ApiController]
[Route("api/v1/signs")]
public class SignsController : ControllerBase
{
    private readonly CityDataStore _store;

    public SignsController(CityDataStore store) => _store = store;

    /// <summary>Список табло.</summary>
    [HttpGet("displays")]
    [ProducesResponseType(typeof(IReadOnlyList<VariableSignDto>), StatusCodes.Status200OK)]
    public IReadOnlyList<VariableSignDto> Displays() => _store.GetSigns();

    /// <summary>Обновить текст на табло.</summary>
    [HttpPut("{id:guid}/content")]
    [ProducesResponseType(StatusCodes.Status204NoContent)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    public IActionResult SetContent(Guid id, [FromBody] SetSignContentRequest body)
    {
        // Line1 is forwarded as sent, while a missing Line2 becomes an empty string so the store
        // always receives a non-null second line.
        if (!_store.SetSignContent(id, body.Line1, body.Line2 ?? ""))
            return NotFound();
        return NoContent();
    }

    /// <summary>Установить яркость подсветки.</summary>
    [HttpPut("{id:guid}/brightness")]
    [ProducesResponseType(StatusCodes.Status204NoContent)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    public IActionResult SetBrightness(Guid id, [FromBody] SetBrightnessRequest body)
    {
        // Percent is not range-checked here; any bounds on brightness are left to the store, whose
        // false result alone produces 404.
        if (!_store.SetBrightness(id, body.Percent))
            return NotFound();
        return NoContent();
    }
}
