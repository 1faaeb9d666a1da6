/*
 * Builds a StackLayout's children from a bound item list and a template. Setting either bindable
 * property rebuilds the children. If the list raises collection changes, each change clears all
 * children and recreates them from scratch, not only the changed item. A DataTemplateSelector
 * picks a template per item, and each created view gets its item as BindingContext.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace JaldeZo.Controls
{
    /// <summary>A StackLayout that makes one child per item of ItemsSource from ItemDataTemplate (kept in step with the collection).</summary>
    public class BindableStackLayout : StackLayout
    {
        /// <summary>
        /// The old source is unsubscribed before the new one is subscribed. A plain IEnumerable
        /// that raises no collection changes arrives as null here and is populated once.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableStackLayout), null,
            propertyChanged: (b, o, n) => ((BindableStackLayout)b).SourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty ItemDataTemplateProperty = BindableProperty.Create(nameof(ItemDataTemplate), typeof(DataTemplate), typeof(BindableStackLayout), null,
            propertyChanged: (b, o, n) => ((BindableStackLayout)b).Populate());

        public bool IsAnimation { get; set; }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemDataTemplate { get => (DataTemplate)GetValue(ItemDataTemplateProperty); set => SetValue(ItemDataTemplateProperty, value); }

        void SourceChanged(INotifyCollectionChanged oldSource, INotifyCollectionChanged newSource)
        {
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= OnCollectionChanged;
            }
            if (newSource != null)
            {
                newSource.CollectionChanged += OnCollectionChanged;
            }
            Populate();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        void Populate()
        {
            // Clearing first means a null source or a null template leaves the layout empty rather
            // than showing stale children.
            Children.Clear();
            if (ItemsSource == null || ItemDataTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                var template = ItemDataTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemDataTemplate;
                var content = template.CreateContent();
                // A template may give a View or a ViewCell whose View is used; any other content
                // gives null and that item is skipped.
                var view = content as View ?? (content as ViewCell)?.View;
                if (view != null)
                {
                    view.BindingContext = item;
                    Children.Add(view);
                }
            }
        }
    }
}
