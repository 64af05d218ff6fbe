/*
 * Base view model adding a LoadData hook that does nothing unless overridden.
 */
using MvvmHelpers;
using Humanizer.Localisation.CollectionFormatters;

namespace City.Base
{
    public class CityBaseViewModel : BaseViewModel
    {
        public CityBaseViewModel()
        {
        }

        public virtual void LoadData()
        {

        }
    }
}
