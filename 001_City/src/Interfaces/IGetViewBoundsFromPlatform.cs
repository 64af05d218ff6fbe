/*
 * Platform code reports view bounds as four doubles through this.
 */
using System;
namespace City.Interfaces
{
    public interface IGetViewBoundsFromPlatform
    {
        ValueTuple<double, double, double, double> GetViewBoundsFromPlatform();
    }
}
