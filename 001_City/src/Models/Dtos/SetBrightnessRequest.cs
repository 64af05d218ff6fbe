namespace City.Models.Dtos;

/// <summary>Яркость подсветки, в процентах.</summary>
public class SetBrightnessRequest
{
    public int Percent { get; set; }
}
