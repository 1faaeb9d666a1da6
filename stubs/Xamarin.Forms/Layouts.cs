// Stand-in for Xamarin.Forms: layouts and content holders (StackLayout, Grid, AbsoluteLayout, FlexLayout, ContentView, ScrollView, Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness));
        public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);

        public Thickness Padding { get { return (Thickness)GetValue(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
        public bool IsClippedToBounds { get { return (bool)GetValue(IsClippedToBoundsProperty); } set { SetValue(IsClippedToBoundsProperty, value); } }
        public bool CascadeInputTransparent { get; set; } = true;

        public event EventHandler LayoutChanged;

        /// <summary>
        /// In this stub this only raises LayoutChanged, with no layout pass; Xamarin.Forms first
        /// lays out the children and raises LayoutChanged only when a child's bounds change.
        /// </summary>
        protected void UpdateChildrenLayout()
        {
            LayoutChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empty in this stub, so no child is ever positioned, whereas Xamarin.Forms declares this
        /// abstract and each layout overrides it to arrange its children.
        /// </summary>
        protected virtual void LayoutChildren(double x, double y, double width, double height)
        {
        }

        protected virtual void OnChildMeasureInvalidated()
        {
        }

        /// <summary>
        /// Empty in this stub, so the children's order is unchanged; in Xamarin.Forms this moves
        /// the view to the top of the layout's z-order.
        /// </summary>
        public void RaiseChild(View view)
        {
        }

        /// <summary>
        /// Empty in this stub; in Xamarin.Forms this moves the view to the bottom of the layout's
        /// z-order.
        /// </summary>
        public void LowerChild(View view)
        {
        }
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        private readonly ObservableCollection<T> _children = new ObservableCollection<T>();

        protected Layout()
        {
            _children.CollectionChanged += OnChildrenChanged;
        }

        public IList<T> Children => _children;

        public override IEnumerable<Element> VisualChildren => _children;

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (T child in e.OldItems)
                {
                    RemoveLogicalChild(child);
                    OnRemoved(child);
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (Element child in new List<Element>(LogicalChildren))
                {
                    if (child is T && !_children.Contains((T)child))
                    {
                        RemoveLogicalChild(child);
                    }
                }
            }
            if (e.NewItems != null)
            {
                int index = e.NewStartingIndex;
                foreach (T child in e.NewItems)
                {
                    if (child.Parent is Layout<T> old && old != this)
                    {
                        old.Children.Remove(child);
                    }
                    AddLogicalChild(child);
                    OnAdded(child);
                }
            }
        }

        protected virtual void OnAdded(T view)
        {
        }

        protected virtual void OnRemoved(T view)
        {
        }
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6.0);

        public StackOrientation Orientation { get { return (StackOrientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
        public double Spacing { get { return (double)GetValue(SpacingProperty); } set { SetValue(SpacingProperty, value); } }
    }

    public abstract class DefinitionBase : BindableObject
    {
        public event EventHandler SizeChanged;

        protected void RaiseSizeChanged()
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class RowDefinition : DefinitionBase
    {
        public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((RowDefinition)b).RaiseSizeChanged());

        public RowDefinition()
        {
        }

        public RowDefinition(GridLength height)
        {
            Height = height;
        }

        public GridLength Height { get { return (GridLength)GetValue(HeightProperty); } set { SetValue(HeightProperty, value); } }
    }

    public sealed class ColumnDefinition : DefinitionBase
    {
        public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), GridLength.Star,
            propertyChanged: (b, o, n) => ((ColumnDefinition)b).RaiseSizeChanged());

        public ColumnDefinition()
        {
        }

        public ColumnDefinition(GridLength width)
        {
            Width = width;
        }

        public GridLength Width { get { return (GridLength)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }
    }

    [TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
    public sealed class RowDefinitionCollection : ObservableCollection<RowDefinition>
    {
    }

    [TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
    public sealed class ColumnDefinitionCollection : ObservableCollection<ColumnDefinition>
    {
    }

    public class RowDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            RowDefinitionCollection rows = new RowDefinitionCollection();
            GridLengthTypeConverter c = new GridLengthTypeConverter();
            foreach (string part in value.Split(','))
            {
                rows.Add(new RowDefinition((GridLength)c.ConvertFromInvariantString(part)));
            }
            return rows;
        }
    }

    public class ColumnDefinitionCollectionTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            ColumnDefinitionCollection columns = new ColumnDefinitionCollection();
            GridLengthTypeConverter c = new GridLengthTypeConverter();
            foreach (string part in value.Split(','))
            {
                columns.Add(new ColumnDefinition((GridLength)c.ConvertFromInvariantString(part)));
            }
            return columns;
        }
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6.0);
        public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new RowDefinitionCollection());
        public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
            defaultValueCreator: b => new ColumnDefinitionCollection());

        public double RowSpacing { get { return (double)GetValue(RowSpacingProperty); } set { SetValue(RowSpacingProperty, value); } }
        public double ColumnSpacing { get { return (double)GetValue(ColumnSpacingProperty); } set { SetValue(ColumnSpacingProperty, value); } }
        public RowDefinitionCollection RowDefinitions { get { return (RowDefinitionCollection)GetValue(RowDefinitionsProperty); } set { SetValue(RowDefinitionsProperty, value); } }
        public ColumnDefinitionCollection ColumnDefinitions { get { return (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); } set { SetValue(ColumnDefinitionsProperty, value); } }

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);
    }

    // The Add overloads of Grid.Children that place a view in a cell.
    public static class GridChildrenExtensions
    {
        public static void Add(this IList<View> children, View view, int left, int top)
        {
            Grid.SetColumn(view, left);
            Grid.SetRow(view, top);
            children.Add(view);
        }

        /// <summary>
        /// In this stub a right not above left, or a bottom not above top, gives a span of 1, for
        /// example left 2 and right 2 give a column span of 1; Xamarin.Forms throws for those
        /// arguments instead.
        /// </summary>
        public static void Add(this IList<View> children, View view, int left, int right, int top, int bottom)
        {
            Grid.SetColumn(view, left);
            Grid.SetRow(view, top);
            Grid.SetColumnSpan(view, Math.Max(1, right - left));
            Grid.SetRowSpan(view, Math.Max(1, bottom - top));
            children.Add(view);
        }

        /// <summary>
        /// In this stub this overload works on any IList&lt;View&gt;, including Grid and
        /// StackLayout children; in Xamarin.Forms it exists only on AbsoluteLayout.Children.
        /// </summary>
        public static void Add(this IList<View> children, View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None)
        {
            AbsoluteLayout.SetLayoutBounds(view, bounds);
            AbsoluteLayout.SetLayoutFlags(view, flags);
            children.Add(view);
        }

        /// <summary>
        /// In this stub the new column is the count of children, for example a fourth view goes to
        /// column 3, even when earlier children span columns or sit in other cells.
        /// </summary>
        public static void AddHorizontal(this IList<View> children, View view)
        {
            children.Add(view, children.Count, 0);
        }

        public static void AddVertical(this IList<View> children, View view)
        {
            children.Add(view, 0, children.Count);
        }
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, -1, -1));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);

        public static double AutoSize => -1;

        public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
        public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    public class FlexLayout : Layout<View>
    {
        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
        public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
        public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);
        public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
        public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);
        public static readonly BindableProperty AlignSelfProperty = BindableProperty.CreateAttached("AlignSelf", typeof(FlexAlignSelf), typeof(FlexLayout), FlexAlignSelf.Auto);
        public static readonly BindableProperty GrowProperty = BindableProperty.CreateAttached("Grow", typeof(float), typeof(FlexLayout), 0f);
        public static readonly BindableProperty ShrinkProperty = BindableProperty.CreateAttached("Shrink", typeof(float), typeof(FlexLayout), 1f);
        public static readonly BindableProperty BasisProperty = BindableProperty.CreateAttached("Basis", typeof(object), typeof(FlexLayout), null);
        public static readonly BindableProperty OrderProperty = BindableProperty.CreateAttached("Order", typeof(int), typeof(FlexLayout), 0);

        public FlexDirection Direction { get { return (FlexDirection)GetValue(DirectionProperty); } set { SetValue(DirectionProperty, value); } }
        public FlexJustify JustifyContent { get { return (FlexJustify)GetValue(JustifyContentProperty); } set { SetValue(JustifyContentProperty, value); } }
        public FlexWrap Wrap { get { return (FlexWrap)GetValue(WrapProperty); } set { SetValue(WrapProperty, value); } }
        public FlexAlignItems AlignItems { get { return (FlexAlignItems)GetValue(AlignItemsProperty); } set { SetValue(AlignItemsProperty, value); } }
        public FlexAlignContent AlignContent { get { return (FlexAlignContent)GetValue(AlignContentProperty); } set { SetValue(AlignContentProperty, value); } }

        public static FlexAlignSelf GetAlignSelf(BindableObject bindable) => (FlexAlignSelf)bindable.GetValue(AlignSelfProperty);
        public static void SetAlignSelf(BindableObject bindable, FlexAlignSelf value) => bindable.SetValue(AlignSelfProperty, value);
        public static float GetGrow(BindableObject bindable) => (float)bindable.GetValue(GrowProperty);
        public static void SetGrow(BindableObject bindable, float value) => bindable.SetValue(GrowProperty, value);
        public static float GetShrink(BindableObject bindable) => (float)bindable.GetValue(ShrinkProperty);
        public static void SetShrink(BindableObject bindable, float value) => bindable.SetValue(ShrinkProperty, value);
        public static int GetOrder(BindableObject bindable) => (int)bindable.GetValue(OrderProperty);
        public static void SetOrder(BindableObject bindable, int value) => bindable.SetValue(OrderProperty, value);
    }

    [ContentProperty("Content")]
    public class ContentView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));

        public View Content { get { return (View)GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
    }

    public class TemplatedView : Layout
    {
        public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null);

        public ControlTemplate ControlTemplate { get { return (ControlTemplate)GetValue(ControlTemplateProperty); } set { SetValue(ControlTemplateProperty, value); } }
    }

    public class ControlTemplate : DataTemplate
    {
        public ControlTemplate()
        {
        }

        public ControlTemplate(Type type) : base(type)
        {
        }

        public ControlTemplate(Func<object> createTemplate) : base(createTemplate)
        {
        }
    }

    public class Frame : ContentView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
        public static readonly BindableProperty OutlineColorProperty = BorderColorProperty;
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f);

        public Frame()
        {
            Padding = new Thickness(20);
        }

        public Color BorderColor { get { return (Color)GetValue(BorderColorProperty); } set { SetValue(BorderColorProperty, value); } }
        public Color OutlineColor { get { return BorderColor; } set { BorderColor = value; } }
        public bool HasShadow { get { return (bool)GetValue(HasShadowProperty); } set { SetValue(HasShadowProperty, value); } }
        public float CornerRadius { get { return (float)GetValue(CornerRadiusProperty); } set { SetValue(CornerRadiusProperty, value); } }
    }

    [ContentProperty("Content")]
    public class ScrollView : Layout
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
            propertyChanged: (b, o, n) => ((Element)b).ReplaceChild(o, n));
        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
        public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
        public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

        public View Content { get { return (View)GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
        public ScrollOrientation Orientation { get { return (ScrollOrientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get { return (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); } set { SetValue(HorizontalScrollBarVisibilityProperty, value); } }
        public ScrollBarVisibility VerticalScrollBarVisibility { get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); } set { SetValue(VerticalScrollBarVisibilityProperty, value); } }
        public double ScrollX { get; private set; }
        public double ScrollY { get; private set; }
        /// <summary>
        /// Always (0, 0) in this stub; in Xamarin.Forms this reports the measured size of Content.
        /// </summary>
        public Size ContentSize => new Size(0, 0);

        public event EventHandler<ScrolledEventArgs> Scrolled;

        // Scrolling is instant; the position is remembered and Scrolled raised.
        public Task ScrollToAsync(double x, double y, bool animated)
        {
            ScrollX = x;
            ScrollY = y;
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        /// <summary>
        /// This stub ignores the element and position and only raises Scrolled at the current
        /// ScrollX and ScrollY; Xamarin.Forms scrolls until the given element is at that position.
        /// </summary>
        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            return ScrollToAsync(ScrollX, ScrollY, animated);
        }

        public void SendScrolled(double x, double y)
        {
            ScrollToAsync(x, y, false);
        }
    }
}

namespace Xamarin.Forms
{
    public enum ConstraintType { RelativeToParent, RelativeToView, Constant }

    public sealed class Constraint
    {
        internal Func<double> Measure;

        public static Constraint Constant(double size) => new Constraint { Measure = () => size };
        /// <summary>
        /// In this stub the measure function is dropped and the returned Constraint has a null
        /// Measure; Xamarin.Forms keeps the function and evaluates it against the parent.
        /// </summary>
        public static Constraint RelativeToParent(Func<RelativeLayout, double> measure) => new Constraint();
        /// <summary>
        /// In this stub both the view and the measure function are dropped, leaving Measure null;
        /// Xamarin.Forms evaluates the function against that view.
        /// </summary>
        public static Constraint RelativeToView(View view, Func<RelativeLayout, View, double> measure) => new Constraint();
    }

    // A relative layout keeps its children's constraints; there is no layout pass to use them.
    public class RelativeLayout : Layout<View>
    {
        public static readonly BindableProperty XConstraintProperty = BindableProperty.CreateAttached("XConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty YConstraintProperty = BindableProperty.CreateAttached("YConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty WidthConstraintProperty = BindableProperty.CreateAttached("WidthConstraint", typeof(Constraint), typeof(RelativeLayout), null);
        public static readonly BindableProperty HeightConstraintProperty = BindableProperty.CreateAttached("HeightConstraint", typeof(Constraint), typeof(RelativeLayout), null);

        public static Constraint GetXConstraint(BindableObject b) => (Constraint)b.GetValue(XConstraintProperty);
        public static void SetXConstraint(BindableObject b, Constraint value) => b.SetValue(XConstraintProperty, value);
        public static Constraint GetYConstraint(BindableObject b) => (Constraint)b.GetValue(YConstraintProperty);
        public static void SetYConstraint(BindableObject b, Constraint value) => b.SetValue(YConstraintProperty, value);
        public static Constraint GetWidthConstraint(BindableObject b) => (Constraint)b.GetValue(WidthConstraintProperty);
        public static void SetWidthConstraint(BindableObject b, Constraint value) => b.SetValue(WidthConstraintProperty, value);
        public static Constraint GetHeightConstraint(BindableObject b) => (Constraint)b.GetValue(HeightConstraintProperty);
        public static void SetHeightConstraint(BindableObject b, Constraint value) => b.SetValue(HeightConstraintProperty, value);
    }

    public class ConstraintExpression : IMarkupExtension<Constraint>
    {
        public ConstraintType Type { get; set; }
        public string Property { get; set; }
        public string ElementName { get; set; }
        public double Factor { get; set; } = 1;
        public double Constant { get; set; }

        public Constraint ProvideValue(IServiceProvider serviceProvider)
        {
            // In this stub only the Constant type yields a usable constraint; every other type
            // returns a Constraint with a null Measure, ignoring Factor, Property and ElementName,
            // which Xamarin.Forms uses to build relative constraints.
            return Type == ConstraintType.Constant ? Constraint.Constant(Constant) : new Constraint();
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
