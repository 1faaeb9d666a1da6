// Stand-in for DLToolkit.Forms.Controls.TagEntryView: the tags of TagItems, each made from TagItemTemplate with the tag as its
// binding context (the entry box for new tags is not shown).
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class TagEntryView : StackLayout
    {
        public static readonly BindableProperty TagItemsProperty = BindableProperty.Create(nameof(TagItems), typeof(IList), typeof(TagEntryView), null,
            propertyChanged: (b, o, n) => ((TagEntryView)b).OnTagItemsChanged((IList)o, (IList)n));
        public static readonly BindableProperty TagItemTemplateProperty = BindableProperty.Create(nameof(TagItemTemplate), typeof(DataTemplate), typeof(TagEntryView), null,
            propertyChanged: (b, o, n) => ((TagEntryView)b).Build());

        public IList TagItems
        {
            get => (IList)GetValue(TagItemsProperty);
            set => SetValue(TagItemsProperty, value);
        }

        public DataTemplate TagItemTemplate
        {
            get => (DataTemplate)GetValue(TagItemTemplateProperty);
            set => SetValue(TagItemTemplateProperty, value);
        }

        /// <summary>
        /// Both flags are stored but read nowhere here; in the library they control the entry box
        /// and adding a tag with the keyboard's return key.
        /// </summary>
        public bool AllowKeyboardReturnToAddNewTag { get; set; } = true;
        public bool ShowEntryBox { get; set; } = true;

        void OnTagItemsChanged(IList oldItems, IList newItems)
        {
            if (oldItems is INotifyCollectionChanged oldNotifier)
            {
                oldNotifier.CollectionChanged -= OnCollectionChanged;
            }
            if (newItems is INotifyCollectionChanged newNotifier)
            {
                newNotifier.CollectionChanged += OnCollectionChanged;
            }
            Build();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Build();

        void Build()
        {
            Children.Clear();
            if (TagItems == null)
            {
                return;
            }
            foreach (var item in TagItems)
            {
                var view = TagItemTemplate?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
