/*
 * Gender options with implicit values 0, 1 and 2 in order.
 */
namespace City.Models
{
    public enum GenderEnum
    {
        NotDisclosed,
        Female,
        Male
    }
}
