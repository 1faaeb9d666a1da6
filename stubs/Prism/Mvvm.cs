// Stand-in for Prism's MVVM pieces: BindableBase, ViewModelLocator and the view-model lookup.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Prism's BindableBase also has an overload with an onChanged callback, run after the
        /// value is stored and before the event is raised. This stub has only this one.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    // Which view model a view gets: a registered one, else by convention (Views.X -> ViewModels.XViewModel).
    public static class ViewModelLocationProvider
    {
        static readonly Dictionary<Type, Type> _registered = new Dictionary<Type, Type>();
        static Func<Type, object> _factory = Activator.CreateInstance;

        public static void Register(Type viewType, Type viewModelType)
        {
            _registered[viewType] = viewModelType;
        }

        /// <summary>
        /// Prism also lets the view-to-view-model naming rule be replaced through
        /// SetDefaultViewTypeToViewModelTypeResolver. Here the convention in GetViewModelType is
        /// fixed.
        /// </summary>
        public static void SetDefaultViewModelFactory(Func<Type, object> factory)
        {
            _factory = factory;
        }

        public static Type GetViewModelType(Type viewType)
        {
            if (_registered.TryGetValue(viewType, out Type registered))
            {
                return registered;
            }
            string name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }

        public static object CreateViewModel(Type viewModelType)
        {
            return _factory(viewModelType);
        }
    }

    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached("AutowireViewModel",
            typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true)
            {
                Autowire(bindable);
            }
        }

        // Gives the view its view model unless it already has a binding context or autowiring is turned off.
        public static void Autowire(BindableObject view)
        {
            if (view.BindingContext != null || GetAutowireViewModel(view) == false)
            {
                return;
            }
            Type viewModelType = ViewModelLocationProvider.GetViewModelType(view.GetType());
            if (viewModelType != null)
            {
                view.BindingContext = ViewModelLocationProvider.CreateViewModel(viewModelType);
            }
        }
    }
}
