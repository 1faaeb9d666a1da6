/*
 * Wraps Prism's DelegateCommand so every command body runs inside one shared guard. The body runs
 * only when canExecute is absent or returns true. CommonUtils.IsNavigating is false while the body
 * runs and is set back to true in a finally block. Exceptions go to the optional error callback
 * and to CommonUtils.ReportException instead of escaping the command. Four constructors cover
 * synchronous and Task-returning bodies, with and without a command parameter, and the same
 * canExecute delegate also drives CanExecute.
 */
using JaldeZo;
using Prism.Commands;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace JaldeZo.Helpers
{
    public class BaseCommandHandler : DelegateCommand
    {
        /// <summary>
        /// Synchronous, parameterless form. Unlike the other three constructors, its catch block
        /// does not call CallApi.Hide.
        /// </summary>
        public BaseCommandHandler(Action action, Func<bool> canExecute = null, Action<Exception> error = null) : base(() =>
        {
            try
            {
                // canExecute is checked again here, so a direct Execute call still skips the body
                // when the predicate is false.
                if (canExecute == null || canExecute.Invoke())
                {
                    // Stays false for the whole body and is restored to true by the finally block,
                    // even when the body throws.
                    CommonUtils.IsNavigating = false;
                    action();
                }


            }
            catch (Exception e)
            {
                // The error callback runs before reporting, and the exception is swallowed rather
                // than rethrown.
                error?.Invoke(e);
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
            }
            finally
            {
                {
                    CommonUtils.IsNavigating = true;
                }

            }

        }, () =>
        {
            // A null canExecute makes the command always executable.
            return canExecute == null || canExecute.Invoke();
        })
        { }
        /// <summary>
        /// The async lambda is passed where an Action is expected, so it runs as async void.
        /// Execute returns at the first await, and IsNavigating returns to true only when the
        /// awaited task finishes or faults.
        /// </summary>
        public BaseCommandHandler(Func<Task> action, Func<bool> canExecute = null, Action<Exception> error = null) : base(async () =>
        {
           

            try
            {
                if (canExecute == null || canExecute.Invoke())
                {
                    CommonUtils.IsNavigating = false;
                    // Because the task is awaited, its faults reach the catch blocks below.
                    await action();
                }

            }
            catch (UnauthorizedAccessException e)
            {
                // Each catch calls CallApi.Hide. Only this branch invokes the error callback after
                // reporting; the others invoke it first.
                CallApi.Hide();
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
                error?.Invoke(e);
            }
            catch (System.Net.Http.HttpRequestException e)
            {
                CallApi.Hide();
              
                error?.Invoke(e);
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
            }
            catch (Exception e)
            {
                CallApi.Hide();
                error?.Invoke(e);
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
            }
            finally
            {

                CommonUtils.IsNavigating = true;

            }

        }, () =>
        {
            return canExecute == null || canExecute.Invoke();
        })
        { }


    }
    /// <summary>
    /// Parameterised variant with the same guard; the command parameter is passed to the action.
    /// </summary>
    public class BaseCommandHandler<T> : DelegateCommand<T>
    {
        /// <summary>
        /// canExecute is a Func&lt;bool&gt;, so it never sees the command parameter.
        /// </summary>
        public BaseCommandHandler(Action<T> action, Func<bool> canExecute = null, Action<Exception> error = null) : base((T obj) =>
        {

            try
            {
                if (canExecute == null || canExecute.Invoke())
                {
                    CommonUtils.IsNavigating = false;
                    action(obj);
                }

            }
            catch (Exception e)
            {
                // CallApi.Hide is called both before and after reporting in this branch.
                CallApi.Hide();
                error?.Invoke(e);
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
                CallApi.Hide();
            }
            finally
            {

                {
                    CommonUtils.IsNavigating = true;
                }

            }

        }, (T obj) =>
        {
            // The obj argument is ignored, so the parameter value cannot change whether the
            // command is enabled.
            return canExecute == null || canExecute.Invoke();
        })
        { }
        /// <summary>
        /// Async parameterised form. It runs as async void, like the parameterless async
        /// constructor.
        /// </summary>
        public BaseCommandHandler(Func<T, Task> action, Func<bool> canExecute = null, Action<Exception> error = null) : base(async (T obj) =>
        {
            try
            {
                if (canExecute == null || canExecute.Invoke())
                {
                    CommonUtils.IsNavigating = false;
                    await action(obj);
                }


            }
            catch (UnauthorizedAccessException e)
            {
                CallApi.Hide();
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
                error?.Invoke(e);
            }
            catch (System.Net.Http.HttpRequestException e)
            {
                CallApi.Hide();
                error?.Invoke(e);
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
            }
            catch (Exception e)
            {
                
                CallApi.Hide();
                error?.Invoke(e);
                CommonUtils.ReportException(e);
                CommonUtils.ReportException(e);
            }
            finally
            {

                {
                    CommonUtils.IsNavigating = true;
                }

            }

        }, (T obj) =>
        {
            return canExecute == null || canExecute.Invoke();
        })
        { }


    }
}
