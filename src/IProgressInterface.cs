/*
 * Declares showing a progress indicator with a default title, and hiding it.
 */
namespace JaldeZo
{
    public interface IProgressInterface
    {
        void Show(string title= "Loading");
        void Hide();
    }
}
