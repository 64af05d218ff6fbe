/*
 * A sign's two text lines and its brightness, which the store copies field by field.
 */
namespace City.Models.Dtos;

/// <summary>Табло переменной информации.</summary>
public class VariableSignDto
{
    public Guid Id { get; set; }
    public string Line1 { get; set; } = "";
    public string Line2 { get; set; } = "";
    public int Brightness { get; set; }
}
