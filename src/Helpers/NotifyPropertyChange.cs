/*
 * A base for bindable models: the two short SetProperty overloads take the caller's property name
 * and funnel into the four-argument one, which stores the value and raises PropertyChanged only
 * when it differs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JaldeZo.Helpers
{
    public class NotifyPropertyChange : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, value, propertyName, null);
        }

        public bool SetProperty<T>(ref T field, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, value, propertyName, onChanged);
        }

        public bool SetProperty<T>(ref T field, T value, string propertyName, Action onChanged)
        {
            // Equal values, as judged by EqualityComparer<T>.Default, return false with no
            // callback and no event.
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            // onChanged runs after the field is set but before listeners hear of the change.
            onChanged?.Invoke();
            NotifyPropertyChanged(propertyName);
            return true;
        }
    }
}
