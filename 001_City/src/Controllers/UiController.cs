using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Структура интерфейса рабочего стола (статическая).</summary>
[ApiController]
[Route("api/v1/ui")]
public class UiController : ControllerBase
{
    private readonly CityDataStore _store;

    public UiController(CityDataStore store) => _store = store;

    /// <summary>Идентификаторы секций и маршруты для клиента.</summary>
    [HttpGet("layout")]
    [ProducesResponseType(typeof(UiLayoutResponse), StatusCodes.Status200OK)]
    public UiLayoutResponse Layout() => _store.GetUiLayout();
}
