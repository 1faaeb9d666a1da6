// Stand-in for Xamarin.Forms: items views (CollectionView, CarouselView, ListView, cells) and the helper that realises an item.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the Xamarin.Forms items views with plain property storage and events that host code
    /// raises by hand through the Send, ScrollTo and Tap methods, not through a platform renderer.
    /// Each item view is made through ItemsViewHelpers.CreateFromTemplate, which resolves a
    /// template selector, unwraps ViewCell and TextCell content, sets BindingContext to the item
    /// and parents the result to the items view. ItemsView keeps the views it has made in
    /// RealizedItems, keyed by item reference and emptied whenever ItemsSource or ItemTemplate
    /// changes, so CreateItemView returns the same view for the same item until then.
    /// BindableLayout rebuilds a layout's children from its source on every change.
    /// </summary>
    public enum SnapPointsType { None, Mandatory, MandatorySingle }

    public enum SnapPointsAlignment { Start, Center, End }

    public enum ItemsUpdatingScrollMode { KeepItemsInView, KeepScrollOffset, KeepLastItemInView }

    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public abstract class ItemsLayout : BindableObject, IItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation)
        {
            Orientation = orientation;
        }

        public ItemsLayoutOrientation Orientation { get; set; }
        public SnapPointsType SnapPointsType { get; set; }
        public SnapPointsAlignment SnapPointsAlignment { get; set; }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public static readonly LinearItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly LinearItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
        public static readonly LinearItemsLayout CarouselVertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
        public static readonly LinearItemsLayout CarouselDefault = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);

        public LinearItemsLayout() : base(ItemsLayoutOrientation.Vertical)
        {
        }

        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation)
        {
        }

        public double ItemSpacing { get; set; }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public GridItemsLayout() : base(ItemsLayoutOrientation.Vertical)
        {
        }

        public GridItemsLayout(ItemsLayoutOrientation orientation) : base(orientation)
        {
        }

        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation)
        {
            Span = span;
        }

        public int Span { get; set; } = 1;
        public double HorizontalItemSpacing { get; set; }
        public double VerticalItemSpacing { get; set; }
    }

    public class ItemsLayoutTypeConverter : TypeConverter
    {
        /// <summary>
        /// Text that names no known layout, including null or empty text, gives a vertical list
        /// here, whereas Xamarin.Forms throws for text it cannot convert.
        /// </summary>
        public override object ConvertFromInvariantString(string value)
        {
            string[] parts = (value ?? "").Split(',');
            string kind = parts[0].Trim();
            int span = parts.Length > 1 ? int.Parse(parts[1].Trim()) : 1;
            switch (kind)
            {
                case "HorizontalList": return new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
                case "VerticalGrid": return new GridItemsLayout(span, ItemsLayoutOrientation.Vertical);
                case "HorizontalGrid": return new GridItemsLayout(span, ItemsLayoutOrientation.Horizontal);
                default: return new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
            }
        }
    }

    // What items views share: a source, a template, and the item views made from them (kept per item).
    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).RealizedItems.Clear());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
            propertyChanged: (b, o, n) => ((ItemsView)b).RealizedItems.Clear());
        public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null);
        public static readonly BindableProperty EmptyViewTemplateProperty = BindableProperty.Create(nameof(EmptyViewTemplate), typeof(DataTemplate), typeof(ItemsView), null);
        public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int), typeof(ItemsView), -1);
        public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = BindableProperty.Create(nameof(RemainingItemsThresholdReachedCommand), typeof(ICommand), typeof(ItemsView), null);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ItemsView), ScrollBarVisibility.Default);

        /// <summary>
        /// Cache filled by ItemsViewHelpers.CreateItemView and keyed by reference, so two equal but
        /// distinct items get separate views; Xamarin.Forms has no such store on the view and
        /// leaves making and recycling item views to its platform renderers.
        /// </summary>
        internal readonly Dictionary<object, View> RealizedItems = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);

        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }
        public object EmptyView { get { return GetValue(EmptyViewProperty); } set { SetValue(EmptyViewProperty, value); } }
        public DataTemplate EmptyViewTemplate { get { return (DataTemplate)GetValue(EmptyViewTemplateProperty); } set { SetValue(EmptyViewTemplateProperty, value); } }
        public int RemainingItemsThreshold { get { return (int)GetValue(RemainingItemsThresholdProperty); } set { SetValue(RemainingItemsThresholdProperty, value); } }
        public ICommand RemainingItemsThresholdReachedCommand { get { return (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty); } set { SetValue(RemainingItemsThresholdReachedCommandProperty, value); } }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); } set { SetValue(HorizontalScrollBarVisibilityProperty, value); } }
        public ScrollBarVisibility VerticalScrollBarVisibility { get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); } set { SetValue(VerticalScrollBarVisibilityProperty, value); } }
        public ItemsUpdatingScrollMode ItemsUpdatingScrollMode { get; set; }

        public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;
        public event EventHandler<ScrollToRequestEventArgs> ScrollToRequested;
        public event EventHandler RemainingItemsThresholdReached;

        /// <summary>
        /// Ignores groupIndex, position and animate, and raises Scrolled at once with only
        /// FirstVisibleItemIndex set; in Xamarin.Forms the request carries those arguments and
        /// Scrolled comes from the platform view as it actually scrolls.
        /// </summary>
        public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs(index, null));
            Scrolled?.Invoke(this, new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = index });
        }

        /// <summary>
        /// Ignores group, position and animate, so the request carries only the item, with Index
        /// -1; in Xamarin.Forms the request also carries the group, position and animation flag.
        /// </summary>
        public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
        {
            ScrollToRequested?.Invoke(this, new ScrollToRequestEventArgs(-1, item));
        }

        public void SendRemainingItemsThresholdReached()
        {
            RemainingItemsThresholdReached?.Invoke(this, EventArgs.Empty);
            if (RemainingItemsThresholdReachedCommand?.CanExecute(null) == true)
            {
                RemainingItemsThresholdReachedCommand.Execute(null);
            }
        }
    }

    public class ScrollToRequestEventArgs : EventArgs
    {
        public ScrollToRequestEventArgs(int index, object item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; }
        public object Item { get; }
    }

    public class StructuredItemsView : ItemsView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), null,
            defaultValueCreator: b => new LinearItemsLayout(ItemsLayoutOrientation.Vertical));

        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public object Footer { get { return GetValue(FooterProperty); } set { SetValue(FooterProperty, value); } }
        public DataTemplate HeaderTemplate { get { return (DataTemplate)GetValue(HeaderTemplateProperty); } set { SetValue(HeaderTemplateProperty, value); } }
        public DataTemplate FooterTemplate { get { return (DataTemplate)GetValue(FooterTemplateProperty); } set { SetValue(FooterTemplateProperty, value); } }
        public IItemsLayout ItemsLayout { get { return (IItemsLayout)GetValue(ItemsLayoutProperty); } set { SetValue(ItemsLayoutProperty, value); } }
        public ItemSizingStrategy ItemSizingStrategy { get; set; }
    }

    [TypeConverter(typeof(ItemsLayoutTypeConverter))]
    public interface IItemsLayout
    {
    }

    public class SelectableItemsView : StructuredItemsView
    {
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SelectableItemsView)b).OnSelectedItemChanged(o, n));
        public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
            defaultValueCreator: b => new ObservableCollection<object>());
        public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView), null);
        public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView), null);

        public SelectionMode SelectionMode { get { return (SelectionMode)GetValue(SelectionModeProperty); } set { SetValue(SelectionModeProperty, value); } }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public IList<object> SelectedItems { get { return (IList<object>)GetValue(SelectedItemsProperty); } set { SetValue(SelectedItemsProperty, value); } }
        public ICommand SelectionChangedCommand { get { return (ICommand)GetValue(SelectionChangedCommandProperty); } set { SetValue(SelectionChangedCommandProperty, value); } }
        public object SelectionChangedCommandParameter { get { return GetValue(SelectionChangedCommandParameterProperty); } set { SetValue(SelectionChangedCommandParameterProperty, value); } }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            OnSelectionChanged(new SelectionChangedEventArgs(oldValue, newValue));
        }

        protected virtual void OnSelectionChanged(SelectionChangedEventArgs args)
        {
            SelectionChanged?.Invoke(this, args);
            ICommand command = SelectionChangedCommand;
            if (command != null && command.CanExecute(SelectionChangedCommandParameter))
            {
                command.Execute(SelectionChangedCommandParameter);
            }
        }

        // A multiple-selection tap toggles the item in SelectedItems.
        public void ToggleSelected(object item)
        {
            List<object> previous = SelectedItems.ToList();
            if (!SelectedItems.Remove(item))
            {
                SelectedItems.Add(item);
            }
            OnSelectionChanged(new SelectionChangedEventArgs(previous, SelectedItems.ToList()));
        }
    }

    public class GroupableItemsView : SelectableItemsView
    {
        public static readonly BindableProperty IsGroupedProperty = BindableProperty.Create(nameof(IsGrouped), typeof(bool), typeof(GroupableItemsView), false);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null);
        public static readonly BindableProperty GroupFooterTemplateProperty = BindableProperty.Create(nameof(GroupFooterTemplate), typeof(DataTemplate), typeof(GroupableItemsView), null);

        public bool IsGrouped { get { return (bool)GetValue(IsGroupedProperty); } set { SetValue(IsGroupedProperty, value); } }
        public DataTemplate GroupHeaderTemplate { get { return (DataTemplate)GetValue(GroupHeaderTemplateProperty); } set { SetValue(GroupHeaderTemplateProperty, value); } }
        public DataTemplate GroupFooterTemplate { get { return (DataTemplate)GetValue(GroupFooterTemplateProperty); } set { SetValue(GroupFooterTemplateProperty, value); } }
    }

    public class ReorderableItemsView : GroupableItemsView
    {
        public bool CanReorderItems { get; set; }
    }

    public class CollectionView : ReorderableItemsView
    {
    }

    public class CarouselView : ItemsView
    {
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).OnPositionChanged((int)o, (int)n));
        public static readonly BindableProperty CurrentItemProperty = BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselView)b).CurrentItemChanged?.Invoke(b, new CurrentItemChangedEventArgs(o, n)));
        public static readonly BindableProperty LoopProperty = BindableProperty.Create(nameof(Loop), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty PeekAreaInsetsProperty = BindableProperty.Create(nameof(PeekAreaInsets), typeof(Thickness), typeof(CarouselView), default(Thickness));
        public static readonly BindableProperty IsSwipeEnabledProperty = BindableProperty.Create(nameof(IsSwipeEnabled), typeof(bool), typeof(CarouselView), true);
        public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(LinearItemsLayout), typeof(CarouselView), null,
            defaultValueCreator: b => new LinearItemsLayout(ItemsLayoutOrientation.Horizontal));

        public int Position { get { return (int)GetValue(PositionProperty); } set { SetValue(PositionProperty, value); } }
        public object CurrentItem { get { return GetValue(CurrentItemProperty); } set { SetValue(CurrentItemProperty, value); } }
        public bool Loop { get { return (bool)GetValue(LoopProperty); } set { SetValue(LoopProperty, value); } }
        public Thickness PeekAreaInsets { get { return (Thickness)GetValue(PeekAreaInsetsProperty); } set { SetValue(PeekAreaInsetsProperty, value); } }
        public bool IsSwipeEnabled { get { return (bool)GetValue(IsSwipeEnabledProperty); } set { SetValue(IsSwipeEnabledProperty, value); } }
        public LinearItemsLayout ItemsLayout { get { return (LinearItemsLayout)GetValue(ItemsLayoutProperty); } set { SetValue(ItemsLayoutProperty, value); } }
        public IndicatorView IndicatorView { get; set; }

        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        public event EventHandler<CurrentItemChangedEventArgs> CurrentItemChanged;

        private void OnPositionChanged(int oldValue, int newValue)
        {
            object item = ItemsSource?.Cast<object>().ElementAtOrDefault(newValue);
            if (!Equals(item, CurrentItem))
            {
                CurrentItem = item;
            }
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(oldValue, newValue));
        }
    }

    public class IndicatorView : View
    {
        public int Count { get; set; }
        public int Position { get; set; }
        public Color IndicatorColor { get; set; }
        public Color SelectedIndicatorColor { get; set; }
    }

    public class Cell : Element
    {
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

        public bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
        public double Height { get; set; } = -1;
        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();

        public event EventHandler Tapped;
        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnTapped()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        public void SendTapped()
        {
            OnTapped();
        }

        protected virtual void OnAppearing()
        {
            Appearing?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnDisappearing()
        {
            Disappearing?.Invoke(this, EventArgs.Empty);
        }
    }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        private View _view;

        public View View
        {
            get { return _view; }
            set
            {
                ReplaceChild(_view, value);
                _view = value;
                OnPropertyChanged(nameof(View));
            }
        }
    }

    /// <summary>
    /// Tapping does not run Command here, since OnTapped is not overridden and there is no
    /// CommandParameter; in Xamarin.Forms a tapped, enabled TextCell executes Command with its
    /// CommandParameter.
    /// </summary>
    public class TextCell : Cell
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TextCell), Color.Default);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextCell), null);

        public string Text { get { return (string)GetValue(TextProperty); } set { SetValue(TextProperty, value); } }
        public string Detail { get { return (string)GetValue(DetailProperty); } set { SetValue(DetailProperty, value); } }
        public Color TextColor { get { return (Color)GetValue(TextColorProperty); } set { SetValue(TextColorProperty, value); } }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
    }

    public class ImageCell : TextCell
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(ImageCell), null);

        public ImageSource ImageSource { get { return (ImageSource)GetValue(ImageSourceProperty); } set { SetValue(ImageSourceProperty, value); } }
    }

    /// <summary>
    /// Derives from the same ItemsView as CollectionView here, so it shares ItemsSource,
    /// ItemTemplate, RealizedItems and the ScrollTo overloads of that class; in Xamarin.Forms
    /// ListView derives from ItemsView&lt;Cell&gt;, a separate class.
    /// </summary>
    public class ListView : ItemsView
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
            propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
        public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
        public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
        public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
        public static readonly BindableProperty RefreshControlColorProperty = BindableProperty.Create(nameof(RefreshControlColor), typeof(Color), typeof(ListView), Color.Default);
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));
        public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(ListView), null);
        public static readonly BindableProperty IsGroupingEnabledProperty = BindableProperty.Create(nameof(IsGroupingEnabled), typeof(bool), typeof(ListView), false);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(ListView), null);

        public ListView()
        {
        }

        public ListView(ListViewCachingStrategy cachingStrategy)
        {
            CachingStrategy = cachingStrategy;
        }

        public ListViewCachingStrategy CachingStrategy { get; }
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        public ListViewSelectionMode SelectionMode { get { return (ListViewSelectionMode)GetValue(SelectionModeProperty); } set { SetValue(SelectionModeProperty, value); } }
        public bool HasUnevenRows { get { return (bool)GetValue(HasUnevenRowsProperty); } set { SetValue(HasUnevenRowsProperty, value); } }
        public int RowHeight { get { return (int)GetValue(RowHeightProperty); } set { SetValue(RowHeightProperty, value); } }
        public Color SeparatorColor { get { return (Color)GetValue(SeparatorColorProperty); } set { SetValue(SeparatorColorProperty, value); } }
        public SeparatorVisibility SeparatorVisibility { get { return (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); } set { SetValue(SeparatorVisibilityProperty, value); } }
        public bool IsPullToRefreshEnabled { get { return (bool)GetValue(IsPullToRefreshEnabledProperty); } set { SetValue(IsPullToRefreshEnabledProperty, value); } }
        public bool IsRefreshing { get { return (bool)GetValue(IsRefreshingProperty); } set { SetValue(IsRefreshingProperty, value); } }
        public ICommand RefreshCommand { get { return (ICommand)GetValue(RefreshCommandProperty); } set { SetValue(RefreshCommandProperty, value); } }
        public Color RefreshControlColor { get { return (Color)GetValue(RefreshControlColorProperty); } set { SetValue(RefreshControlColorProperty, value); } }
        public object Header { get { return GetValue(HeaderProperty); } set { SetValue(HeaderProperty, value); } }
        public object Footer { get { return GetValue(FooterProperty); } set { SetValue(FooterProperty, value); } }
        public DataTemplate HeaderTemplate { get { return (DataTemplate)GetValue(HeaderTemplateProperty); } set { SetValue(HeaderTemplateProperty, value); } }
        public DataTemplate FooterTemplate { get { return (DataTemplate)GetValue(FooterTemplateProperty); } set { SetValue(FooterTemplateProperty, value); } }
        public bool IsGroupingEnabled { get { return (bool)GetValue(IsGroupingEnabledProperty); } set { SetValue(IsGroupingEnabledProperty, value); } }
        public DataTemplate GroupHeaderTemplate { get { return (DataTemplate)GetValue(GroupHeaderTemplateProperty); } set { SetValue(GroupHeaderTemplateProperty, value); } }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
        public event EventHandler<ItemVisibilityEventArgs> ItemDisappearing;
        public event EventHandler Refreshing;

        private int IndexOf(object item)
        {
            return ItemsSource == null || item == null ? -1 : ItemsSource.Cast<object>().ToList().IndexOf(item);
        }

        private void OnSelectedItemChanged(object item)
        {
            ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, IndexOf(item)));
        }

        // A touch on an item: it is selected (when selection is on), then ItemTapped.
        public void SendItemTapped(object item)
        {
            if (SelectionMode != ListViewSelectionMode.None)
            {
                SelectedItem = item;
            }
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, IndexOf(item)));
        }

        public void SendItemAppearing(object item)
        {
            ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(item, IndexOf(item)));
        }

        public void BeginRefresh()
        {
            IsRefreshing = true;
            Refreshing?.Invoke(this, EventArgs.Empty);
            if (RefreshCommand?.CanExecute(null) == true)
            {
                RefreshCommand.Execute(null);
            }
        }

        public void EndRefresh()
        {
            IsRefreshing = false;
        }

        /// <summary>
        /// Both overloads declared here do nothing in this stub, unlike Xamarin.Forms, where
        /// ListView.ScrollTo asks the platform list to scroll to the item.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
        }

        public void ScrollTo(object item, object group, ScrollToPosition position, bool animated)
        {
        }
    }

    // Helpers for views that show a list of elements made from a template (BindableLayout-style).
    public static class BindableLayout
    {
        /// <summary>
        /// Every source change, even a single add or remove on an observable collection, clears and
        /// recreates all children here, so earlier child views are dropped and rebuilt;
        /// Xamarin.Forms applies adds, removes and moves to the matching children only.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) =>
            {
                // The rows follow the source's own changes (an observable collection's adds and removes).
                System.Collections.Specialized.NotifyCollectionChangedEventHandler handler = handlers.GetValue(b, x => (s, e) => Refill(x));
                if (o is System.Collections.Specialized.INotifyCollectionChanged old)
                {
                    old.CollectionChanged -= handler;
                }
                if (n is System.Collections.Specialized.INotifyCollectionChanged changing)
                {
                    changing.CollectionChanged += handler;
                }
                Refill(b);
            });
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, System.Collections.Specialized.NotifyCollectionChangedEventHandler> handlers =
            new System.Runtime.CompilerServices.ConditionalWeakTable<BindableObject, System.Collections.Specialized.NotifyCollectionChangedEventHandler>();
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), null,
            propertyChanged: (b, o, n) => Refill(b));

        public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
        public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
        public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
        public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);

        private static void Refill(BindableObject b)
        {
            if (!(b is Layout<View> layout))
            {
                return;
            }
            layout.Children.Clear();
            IEnumerable source = GetItemsSource(b);
            if (source == null)
            {
                return;
            }
            foreach (object item in source)
            {
                layout.Children.Add(Internals.ItemsViewHelpers.CreateFromTemplate(GetItemTemplate(b), item, layout));
            }
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public static class ItemsViewHelpers
    {
        // The item's view: made once per item from the (selector-aware) template, BindingContext = item, Parent = the items view.
        public static View CreateItemView(object itemsView, object item)
        {
            ItemsView collection = itemsView as ItemsView;
            if (collection != null && item != null && collection.RealizedItems.TryGetValue(item, out View cached))
            {
                return cached;
            }
            DataTemplate template = itemsView is ItemsView iv ? iv.ItemTemplate : itemsView is ListView lv ? lv.ItemTemplate : null;
            View view = CreateFromTemplate(template, item, itemsView as Element);
            if (collection != null && item != null)
            {
                collection.RealizedItems[item] = view;
            }
            return view;
        }

        // A header, footer or group header: a view as it is, else made from the template with the object as BindingContext.
        public static View CreateHeaderView(object content, DataTemplate template, object itemsView)
        {
            if (content is View view)
            {
                return view;
            }
            if (content == null && template == null)
            {
                return null;
            }
            return CreateFromTemplate(template, content, itemsView as Element);
        }

        public static View CreateFromTemplate(DataTemplate template, object item, Element parent)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, parent);
            }
            object content = template?.CreateContent();
            View view = content as View;
            if (content is ViewCell cell)
            {
                cell.BindingContext = item;
                view = cell.View;
            }
            else if (content is TextCell textCell)
            {
                // A TextCell template becomes a Label that holds only the cell's Text, so Detail,
                // TextColor, Command and an ImageCell's image are not shown; Xamarin.Forms renders
                // the cell itself through its platform renderer.
                textCell.BindingContext = item;
                view = new Label { Text = textCell.Text };
            }
            if (view == null)
            {
                view = new Label { Text = item?.ToString() };
            }
            view.BindingContext = item;
            if (content is Cell c && view.Parent == c)
            {
                c.Parent = parent;
            }
            else
            {
                view.Parent = parent;
            }
            return view;
        }

        // What a touch on item n does in the real control: a ListView selects and raises ItemTapped; a CollectionView selects when selection is on.
        public static bool TapItem(object itemsView, object item)
        {
            if (itemsView is ListView list)
            {
                list.SendItemTapped(item);
                return true;
            }
            if (itemsView is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
            {
                if (selectable.SelectionMode == SelectionMode.Multiple)
                {
                    selectable.ToggleSelected(item);
                }
                else
                {
                    selectable.SelectedItem = item;
                }
                return true;
            }
            if (itemsView is CarouselView carousel && carousel.ItemsSource != null)
            {
                carousel.Position = carousel.ItemsSource.Cast<object>().ToList().IndexOf(item);
                return true;
            }
            return false;
        }
    }
}
