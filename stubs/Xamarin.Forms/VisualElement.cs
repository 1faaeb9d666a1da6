// Stand-in for Xamarin.Forms: visual elements and views (visibility, sizes, styles, resources, behaviors, triggers, gestures).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class NavigableElement : Element
    {
        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (e is Page page && page.OwnNavigation != null)
                    {
                        return page.OwnNavigation;
                    }
                }
                return Application.Current?.NavigationProxy ?? new NavigationProxy(null);
            }
        }

        public IList<string> StyleClass { get; set; } = new List<string>();
    }

    public class VisualElement : NavigableElement
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1.0);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
        public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), null,
            propertyChanged: (b, o, n) => ((VisualElement)b).StyleChanged((Style)n));
        public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1.0);
        public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty RotationXProperty = BindableProperty.Create(nameof(RotationX), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty RotationYProperty = BindableProperty.Create(nameof(RotationY), typeof(double), typeof(VisualElement), 0.0);
        public static readonly BindableProperty IsFocusedProperty = BindableProperty.Create(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty VisualProperty = BindableProperty.Create(nameof(Visual), typeof(object), typeof(VisualElement), null);

        private ResourceDictionary _resources;
        private ObservableCollection<Behavior> _behaviors;
        private ObservableCollection<TriggerBase> _triggers;
        private Style _implicitStyle;

        public bool IsVisible { get { return (bool)GetValue(IsVisibleProperty); } set { SetValue(IsVisibleProperty, value); } }
        public bool IsEnabled { get { return (bool)GetValue(IsEnabledProperty); } set { SetValue(IsEnabledProperty, value); } }
        public double Opacity { get { return (double)GetValue(OpacityProperty); } set { SetValue(OpacityProperty, value); } }
        public double WidthRequest { get { return (double)GetValue(WidthRequestProperty); } set { SetValue(WidthRequestProperty, value); } }
        public double HeightRequest { get { return (double)GetValue(HeightRequestProperty); } set { SetValue(HeightRequestProperty, value); } }
        public double MinimumWidthRequest { get { return (double)GetValue(MinimumWidthRequestProperty); } set { SetValue(MinimumWidthRequestProperty, value); } }
        public double MinimumHeightRequest { get { return (double)GetValue(MinimumHeightRequestProperty); } set { SetValue(MinimumHeightRequestProperty, value); } }
        public Color BackgroundColor { get { return (Color)GetValue(BackgroundColorProperty); } set { SetValue(BackgroundColorProperty, value); } }
        public FlowDirection FlowDirection { get { return (FlowDirection)GetValue(FlowDirectionProperty); } set { SetValue(FlowDirectionProperty, value); } }
        public Style Style { get { return (Style)GetValue(StyleProperty); } set { SetValue(StyleProperty, value); } }
        public bool InputTransparent { get { return (bool)GetValue(InputTransparentProperty); } set { SetValue(InputTransparentProperty, value); } }
        public double TranslationX { get { return (double)GetValue(TranslationXProperty); } set { SetValue(TranslationXProperty, value); } }
        public double TranslationY { get { return (double)GetValue(TranslationYProperty); } set { SetValue(TranslationYProperty, value); } }
        public double Scale { get { return (double)GetValue(ScaleProperty); } set { SetValue(ScaleProperty, value); } }
        public double Rotation { get { return (double)GetValue(RotationProperty); } set { SetValue(RotationProperty, value); } }
        public double RotationX { get { return (double)GetValue(RotationXProperty); } set { SetValue(RotationXProperty, value); } }
        public double RotationY { get { return (double)GetValue(RotationYProperty); } set { SetValue(RotationYProperty, value); } }
        public bool IsFocused { get { return (bool)GetValue(IsFocusedProperty); } }
        public object Visual { get { return GetValue(VisualProperty); } set { SetValue(VisualProperty, value); } }
        public double AnchorX { get; set; } = 0.5;
        public double AnchorY { get; set; } = 0.5;
        public int TabIndex { get; set; }
        public string CurrentVisualState { get; internal set; }
        public bool IsTabStop { get; set; } = true;

        // There is no layout pass: the size is what was requested (or -1 as before a real layout).
        public double Width => WidthRequest;
        public double Height => HeightRequest;
        public double X => 0;
        public double Y => 0;
        public Rectangle Bounds => new Rectangle(X, Y, Width, Height);

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;
        public event EventHandler SizeChanged;
        public event EventHandler MeasureInvalidated;

        public ResourceDictionary Resources
        {
            get { return _resources ?? (Resources = new ResourceDictionary()); }
            set
            {
                _resources = value;
                if (value != null)
                {
                    value.Owner = this;
                }
                if (Parent != null || this is Page)
                {
                    RefreshResources();
                }
            }
        }

        internal override ResourceDictionary LocalResources => _resources;

        public IList<Behavior> Behaviors
        {
            get
            {
                if (_behaviors == null)
                {
                    _behaviors = new ObservableCollection<Behavior>();
                    _behaviors.CollectionChanged += (s, e) =>
                    {
                        if (e.OldItems != null)
                        {
                            foreach (Behavior b in e.OldItems)
                            {
                                b.DetachFrom(this);
                            }
                        }
                        if (e.NewItems != null)
                        {
                            foreach (Behavior b in e.NewItems)
                            {
                                b.AttachTo(this);
                            }
                        }
                    };
                }
                return _behaviors;
            }
        }

        public IList<TriggerBase> Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    _triggers = new ObservableCollection<TriggerBase>();
                    _triggers.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null)
                        {
                            // Triggers removed from the list stay attached, because only new items
                            // are handled; Xamarin.Forms detaches removed triggers.
                            foreach (TriggerBase t in e.NewItems)
                            {
                                t.AttachTo(this);
                            }
                        }
                    };
                }
                return _triggers;
            }
        }

        protected override void OnBindingContextChanged()
        {
            if (_triggers != null)
            {
                foreach (TriggerBase t in _triggers)
                {
                    t.Refresh(this);
                }
            }
            base.OnBindingContextChanged();
        }

        private void StyleChanged(Style style)
        {
            style?.ApplyTo(this);
        }

        internal override void OnResourcesRefreshed()
        {
            if (Style != null || (Parent == null && !(this is Page)))
            {
                return;
            }
            for (Type t = GetType(); t != null && t != typeof(Element); t = t.BaseType)
            {
                if (TryGetResource(t.FullName, out object found) && found is Style implicitStyle
                    && (t == GetType() || implicitStyle.ApplyToDerivedTypes))
                {
                    if (implicitStyle != _implicitStyle)
                    {
                        _implicitStyle = implicitStyle;
                        implicitStyle.ApplyTo(this);
                    }
                    return;
                }
            }
        }

        public bool Focus()
        {
            // Focus is set and Focused raised at once, and the call always returns true;
            // Xamarin.Forms asks the platform for focus and returns false when no renderer takes
            // the request.
            SetValueFromSource(IsFocusedProperty, true);
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            SetValueFromSource(IsFocusedProperty, false);
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }

        public void SendFocused(bool focused)
        {
            if (focused)
            {
                Focus();
            }
            else
            {
                Unfocus();
            }
        }

        public void ForceLayout()
        {
        }

        protected virtual void InvalidateMeasure()
        {
            MeasureInvalidated?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnSizeAllocated(double width, double height)
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual SizeRequest Measure(double widthConstraint, double heightConstraint, MeasureFlags flags = MeasureFlags.None)
        {
            // The result is WidthRequest and HeightRequest with -1 raised to 0, and constraints
            // and flags are ignored; Xamarin.Forms gets the size through OnMeasure, which here
            // calls this method instead, so overriding OnMeasure does not change what Measure
            // returns.
            return new SizeRequest(new Size(Math.Max(0, WidthRequest), Math.Max(0, HeightRequest)));
        }

        protected virtual SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            return Measure(widthConstraint, heightConstraint);
        }

        /// <summary>
        /// The bounds are dropped, so X, Y, Width and Height keep their values and SizeChanged is
        /// not raised, whereas Xamarin.Forms sets them from the bounds.
        /// </summary>
        public void Layout(Rectangle bounds)
        {
        }

        public void BatchBegin()
        {
        }

        public void BatchCommit()
        {
        }
    }

    public enum MeasureFlags { None, IncludeMargins }

    public class View : VisualElement
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        private ObservableCollection<IGestureRecognizer> _gestures;

        public Thickness Margin { get { return (Thickness)GetValue(MarginProperty); } set { SetValue(MarginProperty, value); } }
        public LayoutOptions HorizontalOptions { get { return (LayoutOptions)GetValue(HorizontalOptionsProperty); } set { SetValue(HorizontalOptionsProperty, value); } }
        public LayoutOptions VerticalOptions { get { return (LayoutOptions)GetValue(VerticalOptionsProperty); } set { SetValue(VerticalOptionsProperty, value); } }

        public IList<IGestureRecognizer> GestureRecognizers
        {
            get
            {
                if (_gestures == null)
                {
                    _gestures = new ObservableCollection<IGestureRecognizer>();
                    _gestures.CollectionChanged += (s, e) =>
                    {
                        if (e.NewItems != null)
                        {
                            foreach (IGestureRecognizer g in e.NewItems)
                            {
                                AddLogicalChild(g as Element);
                            }
                        }
                        if (e.OldItems != null)
                        {
                            foreach (IGestureRecognizer g in e.OldItems)
                            {
                                RemoveLogicalChild(g as Element);
                            }
                        }
                    };
                }
                return _gestures;
            }
        }

        // Gesture recognizers are logical children (they inherit the binding context) but not visual ones.
        public override IEnumerable<Element> VisualChildren
        {
            get
            {
                foreach (Element e in LogicalChildren)
                {
                    if (!(e is IGestureRecognizer))
                    {
                        yield return e;
                    }
                }
            }
        }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Each of these sets the final value at once, ignores length and easing, and returns true;
        /// Xamarin.Forms animates over time and yields true only when the animation was cancelled.
        /// </summary>
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }

        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(true);
        }

        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(true);
        }

        public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
        {
            view.Rotation = rotation;
            return Task.FromResult(true);
        }

        /// <summary>
        /// The bounds are ignored, unlike Xamarin.Forms, which animates the element to them.
        /// </summary>
        public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null)
        {
            return Task.FromResult(true);
        }

        public static void CancelAnimations(VisualElement view)
        {
        }
    }

    public class Easing
    {
        /// <summary>
        /// These easings carry no curve: each is an empty object, while Xamarin.Forms wraps an
        /// easing formula in each one.
        /// </summary>
        public static readonly Easing Linear = new Easing();
        public static readonly Easing SinIn = new Easing();
        public static readonly Easing SinOut = new Easing();
        public static readonly Easing SinInOut = new Easing();
        public static readonly Easing CubicIn = new Easing();
        public static readonly Easing CubicOut = new Easing();
        public static readonly Easing CubicInOut = new Easing();
        public static readonly Easing BounceIn = new Easing();
        public static readonly Easing BounceOut = new Easing();
        public static readonly Easing SpringIn = new Easing();
        public static readonly Easing SpringOut = new Easing();
    }

    public class Animation
    {
        private readonly Action<double> _callback;
        private readonly double _start;
        private readonly double _end;

        public Animation()
        {
        }

        public Animation(Action<double> callback, double start = 0, double end = 1, Easing easing = null, Action finished = null)
        {
            _callback = callback;
            _start = start;
            _end = end;
        }

        // Runs to the end at once.
        public void Commit(IAnimatable owner, string name, uint rate = 16, uint length = 250, Easing easing = null,
            Action<double, bool> finished = null, Func<bool> repeat = null)
        {
            // The start value, rate, length, easing and repeat are ignored, the callback sees only
            // the end value, and finished always gets false for its cancelled flag.
            _callback?.Invoke(_end);
            finished?.Invoke(_end, false);
        }

        /// <summary>
        /// Child animations are dropped, so Commit never runs them; Xamarin.Forms runs each over
        /// its beginAt to finishAt share of the parent.
        /// </summary>
        public void Add(double beginAt, double finishAt, Animation animation)
        {
        }
    }

    public interface IAnimatable
    {
    }

    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList),
            typeof(VisualElement), null, defaultValueCreator: b => new VisualStateGroupList());

        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement)
        {
            return (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);
        }

        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value)
        {
            visualElement.SetValue(VisualStateGroupsProperty, value);
        }

        // The state name is remembered and the state's setters (on the element or its TargetName) are applied.
        public static bool GoToState(VisualElement visualElement, string name)
        {
            // The previous state's setters are not undone, and the result is true even when no
            // group has a state of that name; Xamarin.Forms unapplies the old state and returns
            // false when the state is missing.
            visualElement.CurrentVisualState = name;
            foreach (var group in GetVisualStateGroups(visualElement))
            {
                foreach (var state in group.States)
                {
                    if (state.Name == name)
                    {
                        foreach (var setter in state.Setters)
                        {
                            setter.Apply(visualElement, true);
                        }
                    }
                }
            }
            return true;
        }

        public static class CommonStates
        {
            public const string Normal = "Normal";
            public const string Disabled = "Disabled";
            public const string Focused = "Focused";
            public const string Selected = "Selected";
        }
    }

    public class VisualStateGroupList : List<VisualStateGroup>
    {
    }

    [ContentProperty("States")]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public string TargetType { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    [ContentProperty("Setters")]
    public sealed class VisualState
    {
        public string Name { get; set; }
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<object> StateTriggers { get; } = new List<object>();
    }
}
