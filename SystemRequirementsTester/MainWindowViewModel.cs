/*
 * Gathers system information on a background task, uploads it through the web service and then
 * opens the returned permalink in a browser or shows a status message. Start runs one Task at a
 * time; once that task has finished, Start replaces it with a fresh task from CreateTask, and each
 * fresh task gets its own cancellation source. Progress and results go through UpdateStatusMessage
 * and Reset, which hop to the UI dispatcher because the task body and its continuation run off the
 * UI thread. The outcome of the last run is kept in _lastStatus so that a language change can show
 * the same message again in the new culture.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using DRATAVIO.Logger;
using SystemRequirementsTester.Service;
using SystemRequirementsTester.SystemInfo;

namespace SystemRequirementsTester
{
    internal class MainWindowViewModel : ViewModelBase
    {
        private readonly ChangeNotifier<string> _title;
        private readonly ChangeNotifier<bool> _isInProgress;
        private readonly ChangeNotifier<string> _message;
        private readonly SystemRequirementsWebService _webService;
        /// <summary>
        /// Outcome of the most recent run. The task body, its continuation and
        /// HandleWebServiceResult write it, and OnCultureChanged reads it. It is reset to None when
        /// each run begins.
        /// </summary>
        private ErrorStatus _lastStatus;
        /// <summary>
        /// Holds the permalink only after the browser could not be opened, so OnCultureChanged can
        /// rebuild the message that shows it. It is cleared when a run begins.
        /// </summary>
        private string _receivedPermalink;

        /// <summary>
        /// A Task can be started only once, so a finished one is replaced rather than restarted.
        /// Start, CanStart and CanCancel all decide from this task's Status.
        /// </summary>
        private Task _getDataTask;
        /// <summary>
        /// Replaced together with the task in CreateTask, so Cancel always targets the current run.
        /// </summary>
        private CancellationTokenSource _tokenSource;
        private CancellationToken _cancellationToken;

        public MainWindowViewModel()
        {
            _webService = new SystemRequirementsWebService();
            _receivedPermalink = string.Empty;

            var cultureSelectorVM = new CultureSelectorViewModel();
            CultureSelector = cultureSelectorVM.View;

            // Lets a language change re-show the message for the last outcome.
            cultureSelectorVM.PropertyChanged += OnCultureChanged;

            _title = new ChangeNotifier<string>(() => Title, Notifier);
            _isInProgress = new ChangeNotifier<bool>(() => IsInProgress, Notifier);
            _message = new ChangeNotifier<string>(() => Message, Notifier);

            Title = string.Format("{0} ({1})", ApplicationSettings.ApplicationName, ApplicationSettings.ApplicationVersion);

            StartCommand = new DelegateCommand(Start, CanStart);
            CancelCommand = new DelegateCommand(Cancel, CanCancel);
            // The first task is created here but not started. Its status is Created, which
            // CanStart accepts, so starting is possible from the beginning.
            _getDataTask = CreateTask();
        }

        public DelegateCommand StartCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        public CultureSelectorView CultureSelector { get; set; }

        public bool IsInProgress
        {
            get { return _isInProgress.Value; }
            set { _isInProgress.Value = value; }
        }

        public string Title
        {
            get { return _title.Value; }
            set { _title.Value = value; }
        }

        public string Message
        {
            get { return _message.Value; }
            set { _message.Value = value; }
        }

        private Task CreateTask()
        {
            // A cancelled source stays cancelled, so each task needs a new one. If the old source
            // were reused, every later run would stop at its first cancellation check.
            _tokenSource = new CancellationTokenSource();
            _cancellationToken = _tokenSource.Token;

            // Passing the token means that if it is cancelled before the task begins running, the
            // task goes straight to Canceled and the body never runs.
            _getDataTask = new Task(() =>
                                     {
                                         // Clearing the previous outcome keeps a culture change
                                         // during this run from bringing back an old message.
                                         _lastStatus = ErrorStatus.None;
                                         _receivedPermalink = "";
                                         IsInProgress = true;

                                         UpdateStatusMessage(Properties.Resources.gathering_system_info);
                                         var systemInfo = SystemInfo.SystemInfoGatherer.GetInfo();

                                         // Cancellation is checked only between steps, and
                                         // gathering and upload are not interrupted. Cancel
                                         // therefore takes effect once the running step returns,
                                         // and the body then returns normally.
                                         if (_cancellationToken.IsCancellationRequested)
                                         {
                                             CancelledByUser();
                                             return;
                                         }

                                         // When no information was gathered, nothing is uploaded.
                                         // The "gathering" message stays, and the continuation
                                         // still clears IsInProgress.
                                         if (systemInfo != null)
                                         {
                                             UpdateStatusMessage(Properties.Resources.sending_to_website);

                                             var uploadResult = _webService.UploadSystemInformation(systemInfo);

                                             // A reply that arrives after Cancel is dropped
                                             // without opening a browser.
                                             if (_cancellationToken.IsCancellationRequested)
                                             {
                                                 CancelledByUser();
                                                 return;
                                             }

                                             HandleWebServiceResult(uploadResult);
                                             RaiseCommandExecuteChanged();
                                         }
                                     }, _cancellationToken);

            // Runs once the body has ended, however it ended, so the buttons are asked again when
            // the task is no longer Running; a body that threw is turned into a status message.
            _getDataTask.ContinueWith(t =>
                                       {
                                           IsInProgress = false;
                                           RaiseCommandExecuteChanged();

                                           if (t.Exception != null)
                                           {
                                               // Returning true for an inner exception marks it
                                               // handled, so nothing is rethrown. Endpoint, fault
                                               // and timeout errors count as the service being
                                               // unavailable; any other exception becomes an
                                               // unknown web service error.
                                               t.Exception.Handle(x =>
                                                                      {
                                                                          if (x is EndpointNotFoundException || x is FaultException || x is TimeoutException)
                                                                          {
                                                                              _lastStatus = ErrorStatus.WebServiceNotAvailable;
                                                                              Log.Error(x, LogCategories.WebService, "Webservice not available");
                                                                              UpdateStatusMessage(Properties.Resources.webservice_not_available);
                                                                              Reset();
                                                                              return true;
                                                                          }

                                                                          if (x != null)
                                                                          {
                                                                              _lastStatus = ErrorStatus.UnkownWebserviceError;
                                                                              Log.Error(x, LogCategories.WebService, "Unkown error");
                                                                              UpdateStatusMessage(Properties.Resources.unknown_error);
                                                                              Reset();
                                                                              return true;
                                                                          }

                                                                          return false;
                                                                      });
                                           }
                                       });

            return _getDataTask;
        }

        private void CancelledByUser()
        {
            UpdateStatusMessage("");
            Log.Info(LogCategories.SystemInfoGathering, "Cancelled by user");
            Reset();
        }

        private void HandleWebServiceResult(SystemRequirementsService.UploadResult result)
        {
            // The service status is mapped to ErrorStatus once here for storage and again for the
            // switch; both calls give the same value.
            _lastStatus = result.Status.ToErrorStatus();
            IsInProgress = false;

            switch (result.Status.ToErrorStatus())
            {
                case ErrorStatus.None:
                    UpdateStatusMessage(Properties.Resources.opening_browser);
                    try
                    {
                        Uri permalink;
                        // Only an absolute http or https address is opened. A relative path fails
                        // TryCreate and a file address fails the scheme test. Both throw into the
                        // catch below, so they are handled like a failed browser launch.
                        if (!Uri.TryCreate(result.Permalink, UriKind.Absolute, out permalink) ||
                            (permalink.Scheme != Uri.UriSchemeHttp && permalink.Scheme != Uri.UriSchemeHttps))
                        {
                            throw new UriFormatException("The permalink is not an http or https address.");
                        }

                        Process.Start(permalink.AbsoluteUri);
                        UpdateStatusMessage("");
                    }
                    catch (Exception exception)
                    {
                        _lastStatus = ErrorStatus.BrowserOpenFailed;
                        // The user is shown the permalink so it can be opened by hand, and it is
                        // kept for OnCultureChanged.
                        _receivedPermalink = result.Permalink;
                        Log.Error(exception, LogCategories.Application, "Failed to open a browser.");
                        UpdateStatusMessage(Properties.Resources.opening_browser_extraFormat(result.Permalink));
                    }
                    break;

                case ErrorStatus.InvalidData:
                    UpdateStatusMessage(Properties.Resources.invalid_data);
                    return;

                case ErrorStatus.Throttled:
                    // Blocks the worker for 5000 ms before showing the throttled message. The task
                    // stays Running meanwhile, so Start remains disabled for those five seconds.
                    Delay(5000).Wait();
                    UpdateStatusMessage(Properties.Resources.throttled);
                    return;

                case ErrorStatus.VersionOutOfDate:
                    UpdateStatusMessage(Properties.Resources.version_out_of_date);
                    return;

                // A status not listed here leaves the "sending to website" message in place.
                case ErrorStatus.UnkownServerError:
                    UpdateStatusMessage(Properties.Resources.unkown_server_error);
                    break;
            }
        }

        private void Reset()
        {
            Action updateUi = () =>
                              {
                                  RaiseCommandExecuteChanged();
                                  IsInProgress = false;
                              };

            // Reset can be called from the worker or the continuation. On the UI thread it runs
            // directly; otherwise Invoke runs it synchronously, so the calling thread waits until
            // the commands and IsInProgress are updated.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                updateUi();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, updateUi);
            }
        }

        private void UpdateStatusMessage(string message)
        {
            // An empty message is used to clear the display, and it is not logged.
            if (!string.IsNullOrWhiteSpace(message))
            {
                Log.Info(LogCategories.SystemInfoGathering, message);
            }

            // Message is bound to the view, so it is set on the dispatcher thread.
            Action updateUi = () => Message = message;

            if (Application.Current.Dispatcher.CheckAccess())
            {
                updateUi();
                return;
            }

            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, updateUi);
        }

        private static Task Delay(double milliseconds)
        {
            // With AutoReset false the timer fires once. For example, 5000 completes the task
            // about five seconds later on a timer thread. TrySetResult ignores any further
            // completion.
            var tcs = new TaskCompletionSource<bool>();
            var timer = new System.Timers.Timer();
            timer.Elapsed += (obj, args) => tcs.TrySetResult(true);
            timer.Interval = milliseconds;
            timer.AutoReset = false;
            timer.Start();

            return tcs.Task;
        }

        private void OnCultureChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Resource strings are looked up when they are called, so calling them again yields
            // text in the newly selected culture. Status None, and any status not listed, clears
            // the message.
            if (e.PropertyName == "SelectedCulture")
            {
                switch (_lastStatus)
                {
                    case ErrorStatus.InvalidData:
                        UpdateStatusMessage(Properties.Resources.invalid_data);
                        return;

                    case ErrorStatus.Throttled:
                        UpdateStatusMessage(Properties.Resources.throttled);
                        return;

                    case ErrorStatus.VersionOutOfDate:
                        UpdateStatusMessage(Properties.Resources.version_out_of_date);
                        return;

                    case ErrorStatus.UnkownServerError:
                        UpdateStatusMessage(Properties.Resources.unkown_server_error);
                        return;

                    case ErrorStatus.WebServiceNotAvailable:
                        UpdateStatusMessage(Properties.Resources.webservice_not_available);
                        return;

                    case ErrorStatus.UnkownWebserviceError:
                        UpdateStatusMessage(Properties.Resources.unknown_error);
                        return;

                    case ErrorStatus.BrowserOpenFailed:
                        UpdateStatusMessage(Properties.Resources.opening_browser_extraFormat(_receivedPermalink));
                        return;
                }

                UpdateStatusMessage("");
            }
        }
        /// <summary>
        /// Makes both buttons query CanCancel and CanStart again, since task status changes raise
        /// no event of their own.
        /// </summary>
        private void RaiseCommandExecuteChanged()
        {
            CancelCommand.RaiseExecuteChanged();
            StartCommand.RaiseExecuteChanged();
        }

        private void Start()
        {
            Log.Info(LogCategories.Application, "Start button pressed");

            if (_getDataTask != null)
            {
                try
                {
                    // A run that was cancelled after it began still ends RanToCompletion, because
                    // the body returns normally. It is replaced here like any other finished task,
                    // while a task still in Created is started as is.
                    if (_getDataTask.Status == TaskStatus.Canceled || _getDataTask.Status == TaskStatus.RanToCompletion || _getDataTask.Status == TaskStatus.Faulted)
                    {
                        Log.Info(LogCategories.Application, "Creating new task");
                        _getDataTask = CreateTask();
                    }
                    // Task.Start throws if the task was already scheduled. Any exception from this
                    // block is logged, and the commands are refreshed anyway.
                    _getDataTask.Start();
                }
                catch (Exception e)
                {
                    Log.Error(e, LogCategories.Application, "Error while starting task");
                }

                RaiseCommandExecuteChanged();
            }
        }

        private bool CanStart()
        {
            // Starting is allowed in every state except Running, including Created and the
            // finished states that Start replaces.
            return _getDataTask != null && _getDataTask.Status != TaskStatus.Running;
        }

        private bool CanCancel()
        {
            // Cancel is offered only while the body runs. A task that is created but not yet
            // started cannot be cancelled from the UI.
            return _getDataTask != null && _getDataTask.Status == TaskStatus.Running;
        }


        private void Cancel()
        {
            Log.Info(LogCategories.Application, "Cancel button pressed");
            
            // The check only avoids a second request on the same source. Cancelling a source that
            // is already cancelled has no further effect.
            if (!_tokenSource.Token.IsCancellationRequested)
            {
                _tokenSource.Cancel();
            }      
        }
    }
}
