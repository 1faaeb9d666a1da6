// Stand-in for Xamarin.Forms.Maps: a map view with pins and a visible region.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override string ToString()
        {
            return FormattableString.Invariant($"{Latitude},{Longitude}");
        }
    }

    public struct Distance
    {
        private const double MetersPerMile = 1609.344;

        public Distance(double meters)
        {
            Meters = meters;
        }

        public double Meters { get; }
        public double Kilometers => Meters / 1000;
        public double Miles => Meters / MetersPerMile;

        public static Distance FromMeters(double meters) => new Distance(meters);
        public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }

    public sealed class MapSpan
    {
        private const double EarthRadiusKm = 6371;

        /// <summary>
        /// Span sizes are stored unchanged in this stub; Xamarin.Forms.Maps clamps them to at most
        /// 90 degrees of latitude and 180 degrees of longitude.
        /// </summary>
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }
        public Distance Radius => Distance.FromKilometers(LatitudeDegrees / 2 * Math.PI / 180 * EarthRadiusKm);

        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            double degrees = radius.Kilometers / EarthRadiusKm * 180 / Math.PI * 2;
            double longitude = degrees / Math.Max(0.01, Math.Cos(center.Latitude * Math.PI / 180));
            return new MapSpan(center, degrees, longitude);
        }
    }

    public enum PinType { Generic, Place, SavedPin, SearchResult }

    public enum MapType { Street, Satellite, Hybrid }

    public class Pin : Element
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), null);
        public static readonly BindableProperty AddressProperty = BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin), null);
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));
        public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);

        public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
        public string Address { get { return (string)GetValue(AddressProperty); } set { SetValue(AddressProperty, value); } }
        public Position Position { get { return (Position)GetValue(PositionProperty); } set { SetValue(PositionProperty, value); } }
        public PinType Type { get { return (PinType)GetValue(TypeProperty); } set { SetValue(TypeProperty, value); } }
    }

    public class Map : View, IEnumerable<Pin>
    {
        public static readonly BindableProperty MapTypeProperty = BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);
        public static readonly BindableProperty IsShowingUserProperty = BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);
        public static readonly BindableProperty HasScrollEnabledProperty = BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);
        public static readonly BindableProperty HasZoomEnabledProperty = BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);
        /// <summary>
        /// Setting ItemsSource or ItemTemplate adds no pins in this stub, whereas
        /// Xamarin.Forms.Maps builds the Pins collection from them.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Map), null);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Map), null);

        private readonly ObservableCollection<Pin> _pins = new ObservableCollection<Pin>();

        public Map()
        {
            _pins.CollectionChanged += (s, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (Pin pin in e.OldItems)
                    {
                        RemoveLogicalChild(pin);
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (Pin pin in e.NewItems)
                    {
                        AddLogicalChild(pin);
                    }
                }
            };
        }

        public Map(MapSpan region) : this()
        {
            MoveToRegion(region);
        }

        public IList<Pin> Pins => _pins;
        public MapSpan VisibleRegion { get; private set; }
        public MapType MapType { get { return (MapType)GetValue(MapTypeProperty); } set { SetValue(MapTypeProperty, value); } }
        public bool IsShowingUser { get { return (bool)GetValue(IsShowingUserProperty); } set { SetValue(IsShowingUserProperty, value); } }
        public bool HasScrollEnabled { get { return (bool)GetValue(HasScrollEnabledProperty); } set { SetValue(HasScrollEnabledProperty, value); } }
        public bool HasZoomEnabled { get { return (bool)GetValue(HasZoomEnabledProperty); } set { SetValue(HasZoomEnabledProperty, value); } }
        public IEnumerable ItemsSource { get { return (IEnumerable)GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public DataTemplate ItemTemplate { get { return (DataTemplate)GetValue(ItemTemplateProperty); } set { SetValue(ItemTemplateProperty, value); } }

        /// <summary>
        /// This stub accepts a null span and sets VisibleRegion at once; in Xamarin.Forms.Maps a
        /// null span throws ArgumentNullException and VisibleRegion is updated later by the
        /// platform map.
        /// </summary>
        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }

        public IEnumerator<Pin> GetEnumerator() => _pins.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _pins.GetEnumerator();
    }
}
