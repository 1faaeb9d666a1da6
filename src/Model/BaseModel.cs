/*
 * Exposes a public OnPropertyChanged that forwards to the base NotifyPropertyChanged.
 */
using JaldeZo.Helpers;

namespace JaldeZo.Model
{
    public class BaseModel : NotifyPropertyChange
    {
        public void OnPropertyChanged(string propertyName)
        {
            NotifyPropertyChanged(propertyName);
        }
    }
}
