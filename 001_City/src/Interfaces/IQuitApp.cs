/*
 * Lets shared code ask platform code to close the app.
 */
namespace City.Interfaces
{
    public interface IQuitApp
    {
        void CloseApplication();    
    }
}
