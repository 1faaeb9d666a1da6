// Stand-in for Xamarin.Forms: Device, the main thread, dialogs, MessagingCenter, DependencyService and commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum TargetPlatform { Other, iOS, Android, WinPhone, Windows }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";
        public const string UWP = "UWP";
        public const string macOS = "macOS";
        public const string GTK = "GTK";
        public const string Tizen = "Tizen";
        public const string WPF = "WPF";

        /// <summary>
        /// In this stub the property is settable and starts as Android. In Xamarin.Forms it is
        /// read-only and reports the platform that is actually running.
        /// </summary>
        public static string RuntimePlatform { get; set; } = Android;
        /// <summary>
        /// This stub fixes the value at Android even after RuntimePlatform is changed, while
        /// Xamarin.Forms derives this obsolete value from RuntimePlatform.
        /// </summary>
        public static TargetPlatform OS => TargetPlatform.Android;
        public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;
        /// <summary>
        /// This stub gives fixed screen sizes, a fixed scale and an orientation that is always
        /// Portrait, while Xamarin.Forms reads these from the device.
        /// </summary>
        public static DeviceInfo Info { get; } = new DeviceInfo();
        public static FlowDirection FlowDirection { get; set; } = FlowDirection.LeftToRight;
        public static bool IsInvokeRequired => !UiDispatcher.IsMainThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            UiDispatcher.Post(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            return InvokeOnMainThreadAsync(() =>
            {
                action();
                return true;
            });
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<T> func)
        {
            TaskCompletionSource<T> tcs = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            UiDispatcher.Post(() =>
            {
                try
                {
                    tcs.SetResult(func());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            });
            return tcs.Task;
        }

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask)
        {
            return InvokeOnMainThreadAsync<Task>(funcTask).Unwrap();
        }

        public static Task<T> InvokeOnMainThreadAsync<T>(Func<Task<T>> funcTask)
        {
            return InvokeOnMainThreadAsync<Task<T>>(funcTask).Unwrap();
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            UiDispatcher.StartTimer(interval, callback);
        }

        public static void OpenUri(Uri uri)
        {
            // This stub only writes the address to the console, while Xamarin.Forms hands the
            // address to the platform to open.
            Console.Out.WriteLine("open: " + uri);
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType)
        {
            // These fixed sizes ignore the platform and the element type, and the overload that
            // takes useOldSizes ignores that flag as well. Xamarin.Forms asks the running platform
            // for these sizes.
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public static double GetNamedSize(NamedSize size, Element targetElement)
        {
            return GetNamedSize(size, targetElement?.GetType());
        }

        public static double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            return GetNamedSize(size, targetElementType);
        }

        public class DeviceInfo
        {
            public Size PixelScreenSize { get; set; } = new Size(1080, 1920);
            public Size ScaledScreenSize { get; set; } = new Size(360, 640);
            public double ScalingFactor { get; set; } = 3;
            public string CurrentOrientation => "Portrait";
        }
    }

    public class DialogRequest
    {
        public string Kind;
        public string Title;
        public string Message;
        public List<string> Buttons;
        public TaskCompletionSource<string> Answer;
    }

    // The open dialogs, oldest first; the renderer shows Current and answers it.
    public static class Dialogs
    {
        private static readonly List<DialogRequest> Open = new List<DialogRequest>();

        public static DialogRequest Current
        {
            get
            {
                lock (Open)
                {
                    return Open.FirstOrDefault();
                }
            }
        }

        public static Task<string> Show(DialogRequest request)
        {
            if (request.Answer == null)
            {
                request.Answer = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
            if (request.Buttons == null)
            {
                request.Buttons = new List<string>();
            }
            lock (Open)
            {
                Open.Add(request);
            }
            return request.Answer.Task;
        }

        public static void Answer(string text)
        {
            DialogRequest request;
            lock (Open)
            {
                request = Open.FirstOrDefault();
                if (request == null)
                {
                    return;
                }
                Open.Remove(request);
            }
            request.Answer.TrySetResult(text);
        }

        internal static void Clear()
        {
            lock (Open)
            {
                Open.Clear();
            }
        }
    }

    public interface IMessagingCenter
    {
        void Send<TSender>(TSender sender, string message) where TSender : class;
        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
        void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
        void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
    }

    public class MessagingCenter : IMessagingCenter
    {
        private sealed class Subscription
        {
            public WeakReference Subscriber;
            public string Message;
            public Type SenderType;
            public Type ArgsType;
            public object Source;
            public Action<object, object> Callback;
        }

        private static readonly List<Subscription> Subscriptions = new List<Subscription>();

        public static IMessagingCenter Instance { get; } = new MessagingCenter();

        // A new application is a new process: nobody is subscribed yet.
        internal static void Clear()
        {
            lock (Subscriptions)
            {
                Subscriptions.Clear();
            }
        }

        private static void SendCore(Type senderType, Type argsType, object sender, string message, object args)
        {
            List<Subscription> targets;
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => !s.Subscriber.IsAlive);
                targets = Subscriptions.Where(s => s.Message == message && s.SenderType == senderType && s.ArgsType == argsType
                    && (s.Source == null || ReferenceEquals(s.Source, sender))).ToList();
            }
            foreach (Subscription s in targets)
            {
                if (s.Subscriber.IsAlive)
                {
                    s.Callback(sender, args);
                }
            }
        }

        private static void SubscribeCore(object subscriber, string message, Type senderType, Type argsType, object source, Action<object, object> callback)
        {
            // Only the subscriber is checked here, so a null callback is accepted and fails only
            // when a matching message is sent. Xamarin.Forms throws ArgumentNullException for a
            // null callback when subscribing.
            if (subscriber == null)
            {
                throw new ArgumentNullException(nameof(subscriber));
            }
            lock (Subscriptions)
            {
                Subscriptions.Add(new Subscription
                {
                    Subscriber = new WeakReference(subscriber),
                    Message = message,
                    SenderType = senderType,
                    ArgsType = argsType,
                    Source = source,
                    Callback = callback,
                });
            }
        }

        private static void UnsubscribeCore(object subscriber, string message, Type senderType, Type argsType)
        {
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => s.Message == message && s.SenderType == senderType && s.ArgsType == argsType
                    && (!s.Subscriber.IsAlive || ReferenceEquals(s.Subscriber.Target, subscriber)));
            }
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            SendCore(typeof(TSender), null, sender, message, null);
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            SendCore(typeof(TSender), typeof(TArgs), sender, message, args);
        }

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            SubscribeCore(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));
        }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
        {
            SubscribeCore(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            UnsubscribeCore(subscriber, message, typeof(TSender), null);
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            UnsubscribeCore(subscriber, message, typeof(TSender), typeof(TArgs));
        }

        void IMessagingCenter.Send<TSender>(TSender sender, string message) => Send(sender, message);
        void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args) => Send(sender, message, args);
        void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source) => Subscribe(subscriber, message, callback, source);
        void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source) => Subscribe(subscriber, message, callback, source);
        void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message) => Unsubscribe<TSender>(subscriber, message);
        void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message) => Unsubscribe<TSender, TArgs>(subscriber, message);
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class DependencyAttribute : Attribute
    {
        public DependencyAttribute(Type implementorType)
        {
            Implementor = implementorType;
        }

        public Type Implementor { get; }
    }

    public static class DependencyService
    {
        private static readonly Dictionary<Type, Type> Types = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, object> Instances = new Dictionary<Type, object>();
        private static bool _scanned;

        public static void Register<T>() where T : class
        {
            lock (Types)
            {
                Types[typeof(T)] = typeof(T);
            }
        }

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (Types)
            {
                Types[typeof(T)] = typeof(TImpl);
            }
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (Types)
            {
                Types[typeof(T)] = instance.GetType();
                Instances[typeof(T)] = instance;
            }
        }

        public static T Resolve<T>(DependencyFetchTarget fallbackFetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            return Get<T>(fallbackFetchTarget);
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (Types)
            {
                Type key = typeof(T);
                if (!Types.ContainsKey(key))
                {
                    Scan();
                }
                if (!Types.TryGetValue(key, out Type impl))
                {
                    KeyValuePair<Type, Type> match = Types.FirstOrDefault(p => typeof(T).IsAssignableFrom(p.Value));
                    if (match.Key == null)
                    {
                        return null;
                    }
                    key = match.Key;
                    impl = match.Value;
                }
                if (fetchTarget == DependencyFetchTarget.NewInstance)
                {
                    return (T)Activator.CreateInstance(impl);
                }
                if (!Instances.TryGetValue(key, out object instance))
                {
                    instance = Activator.CreateInstance(impl);
                    Instances[key] = instance;
                }
                return (T)instance;
            }
        }

        // Registers the [assembly: Dependency(typeof(X))] implementations of the loaded assemblies.
        private static void Scan()
        {
            if (_scanned)
            {
                return;
            }
            _scanned = true;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (DependencyAttribute a in assembly.GetCustomAttributes<DependencyAttribute>())
                {
                    foreach (Type i in a.Implementor.GetInterfaces().Concat(new[] { a.Implementor }))
                    {
                        if (!Types.ContainsKey(i))
                        {
                            Types[i] = a.Implementor;
                        }
                    }
                }
            }
        }
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// The lambdas passed to base are never null, so a null execute or canExecute is accepted
        /// and fails only when called. Xamarin.Forms throws ArgumentNullException in the
        /// constructor instead.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute(Cast(o)))
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute(Cast(o)), o => canExecute(Cast(o)))
        {
        }

        private static T Cast(object o)
        {
            if (o is T t)
            {
                return t;
            }
            // This stub converts a parameter of another type with ValueConversion. Xamarin.Forms
            // does no such conversion: it skips execution for a null parameter when T is a
            // non-nullable value type, and it throws for a parameter of an unrelated type.
            return (T)ValueConversion.Convert(o, typeof(T));
        }
    }

    public class Command : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        /// <summary>
        /// A null execute is wrapped in a lambda, so it passes the null check and fails only on
        /// Execute. Xamarin.Forms throws ArgumentNullException in this constructor.
        /// </summary>
        public Command(Action execute) : this(o => execute())
        {
        }

        public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute)
        {
            // A null canExecute is accepted here and makes the command always executable.
            // Xamarin.Forms throws ArgumentNullException for a null canExecute.
            _canExecute = canExecute;
        }

        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
        {
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void ChangeCanExecute()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }

    // The phone's main thread: a queue of work pumped by the thread that called Install.
    public static class UiDispatcher
    {
        private static readonly Queue<Action> Work = new Queue<Action>();
        private static readonly object Gate = new object();
        private static int _uiThread;
        private static int _timersDue;
        private static int _operations;
        private static UiContext _context;

        // The work of an earlier start of the app (an earlier process) is not run.
        private sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                if (this == _context)
                {
                    UiDispatcher.Post(() => d(state));
                }
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread)
                {
                    d(state);
                    return;
                }
                using (ManualResetEventSlim done = new ManualResetEventSlim())
                {
                    UiDispatcher.Post(() =>
                    {
                        try
                        {
                            d(state);
                        }
                        finally
                        {
                            done.Set();
                        }
                    });
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }

            // async void handlers and commands started on the UI thread count as work in progress
            public override void OperationStarted()
            {
                if (this == _context)
                {
                    Interlocked.Increment(ref _operations);
                }
            }

            public override void OperationCompleted()
            {
                if (this == _context)
                {
                    Interlocked.Decrement(ref _operations);
                }
            }
        }

        public static bool IsMainThread => _uiThread == 0 || _uiThread == Environment.CurrentManagedThreadId;

        public static void Install()
        {
            _uiThread = Environment.CurrentManagedThreadId;
            _context = new UiContext();
            _operations = 0;
            lock (Gate)
            {
                Work.Clear();
            }
            Dialogs.Clear();
            SynchronizationContext.SetSynchronizationContext(_context);
        }

        public static void Post(Action action)
        {
            lock (Gate)
            {
                Work.Enqueue(action);
                Monitor.PulseAll(Gate);
            }
        }

        internal static void RunOnUi(Action action)
        {
            if (IsMainThread)
            {
                action();
            }
            else
            {
                Post(action);
            }
        }

        internal static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Interlocked.Increment(ref _timersDue);
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                Interlocked.Decrement(ref _timersDue);
                bool again = false;
                try
                {
                    again = callback();
                }
                finally
                {
                    if (again)
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        timer.Dispose();
                    }
                }
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        // Runs posted work until nothing new has run for quietMs (a timer's first tick is waited for), or limitMs passed.
        // While an async handler is still running (awaiting a delay, a call or the user's answer), the quiet period is
        // pendingQuietMs (unless it waits for the user's answer to a dialog).
        public static void RunUntilIdle(int quietMs = 300, int limitMs = 20000, int pendingQuietMs = 2500)
        {
            DateTime start = DateTime.UtcNow;
            DateTime last = DateTime.UtcNow;
            while (true)
            {
                Action next = null;
                lock (Gate)
                {
                    if (Work.Count == 0)
                    {
                        Monitor.Wait(Gate, 20);
                    }
                    if (Work.Count > 0)
                    {
                        next = Work.Dequeue();
                    }
                }
                DateTime now = DateTime.UtcNow;
                if (next != null)
                {
                    RunSafely(next);
                    last = DateTime.UtcNow;
                }
                else if ((now - last).TotalMilliseconds >= (Volatile.Read(ref _operations) > 0 && Dialogs.Current == null ? pendingQuietMs : quietMs)
                    && Volatile.Read(ref _timersDue) == 0)
                {
                    return;
                }
                if ((now - start).TotalMilliseconds >= limitMs)
                {
                    return;
                }
            }
        }

        private static void RunSafely(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Unhandled exception on the main thread: " + ex);
            }
        }
    }
}
