/*
 * Keeps a list of resources and, once started, polls it on a timer every half second, queuing each
 * resource that is due onto the thread pool through its Update method, with at most two new
 * downloads started per poll. A resource is due when its update interval and its retry time have
 * both passed since its last update and last try, or when the map position changed since the
 * previous poll and the resource refreshes on reposition. Events raised by each resource are
 * forwarded to the manager's own events. Resources marked DownloadOnce are dropped from the list
 * after they complete or report "not updated".
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.Runtime.CompilerServices;

namespace BrameRo.Net
{
    public class DownloadManager
    {
        public delegate void ResourceEventHandler(Resource resource);

        public delegate void ProgressEventHandler(Resource resource, float percentComplete);

        public delegate void UpdateErrorHandler(Resource resource, Exception error);

        public delegate void ReportStatusHandler(Resource resource, string status);

        /// <summary>
        /// Username, password and version are copied into each resource only when AddResource runs,
        /// so later changes do not reach resources already in the list.
        /// </summary>
        private string _username = "";
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
        private string _password = "";

        private string _version = "";
        public DateTime LastDownloadTime
        {
            get { return _lastDownloadTime; }
            set { _lastDownloadTime = value; }
        }

        /// <summary>
        /// Starts at construction time and moves forward only when DoCheck starts a download, not
        /// when RefreshNow does.
        /// </summary>
        private DateTime _lastDownloadTime = DateTime.Now;
        public List<Resource> Resources
        {
            get { return resources; }
        }
        /// <summary>
        /// Caps how many downloads a single DoCheck pass may start; the timer interval is in
        /// milliseconds.
        /// </summary>
        const int MAX_SIMUL_DOWNLOAD = 2;
        const double TIMER_INTERVAL = 500.0;

        List<Resource> resources;
        System.Timers.Timer timer;
        /// <summary>
        /// Set by any of the three map-position setters, even when the value is unchanged, and
        /// cleared at the end of each DoCheck pass, so a reposition lets RefreshOnReposition
        /// resources bypass their time checks for one pass only.
        /// </summary>
        bool _repositioned = false;
        public double GisZoom
        {
            get { return this._gisZoom; }
            set { _gisZoom = value; _repositioned = true; }
        }
        public double GisCenterLatitude
        {
            get { return this._gisCenterLatitude; }
            set { _gisCenterLatitude = value; _repositioned = true; }
        }
        public double GisCenterLongitude
        {
            get { return this._gisCenterLongitude; }
            set { _gisCenterLongitude = value; _repositioned = true; }
        }
        private double _gisZoom = 0.0;
        private double _gisCenterLatitude = 0.0;
        private double _gisCenterLongitude = 0.0;

        public event ProgressEventHandler UpdateProgress;

        public event UpdateErrorHandler UpdateError;

        public event ResourceEventHandler BeginUpdate;

        public event ResourceEventHandler UpdateComplete;

        public event ReportStatusHandler ReportStatus;

        // default constructor
        public DownloadManager()
        {
            // create a new list of resources 
            resources = new List<Resource>();

            // create the timer 
            timer = new System.Timers.Timer(TIMER_INTERVAL);
            // Elapsed runs on a thread-pool thread, and with the default AutoReset a new tick can
            // fire while an earlier DoCheck is still running, which is why DoCheck works on a
            // snapshot taken under the lock.
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);

            // disable the timer for now
            timer.Enabled = false;
        }

        public bool IsRunning
        {
            get
            {
                return timer.Enabled;
            }
        }

        public void Start()
        {
            timer.Enabled = true;
        }

        /// <summary>
        /// Stops polling only; downloads already queued keep running.
        /// </summary>
        public void Stop()
        {
            timer.Enabled = false;
        }

        public void CancelUpdate(Resource resource)
        {
            resource.CancelUpdate();
        }

        /// <summary>
        /// Replaces any resource with the same Name, then wires its events to the manager and
        /// copies the current credentials and version into it.
        /// </summary>
        public void AddResource(Resource resource)
        {
            // if the resource exists in the list already, 
            // remove the current one
            lock (resources)
            foreach (Resource res in resources)
            {
                if (res.Name == resource.Name)
                {
                    // Breaking right after Remove is required, because continuing a foreach over a
                    // modified List throws InvalidOperationException.
                    resources.Remove(res);
                    break;
                }
            }

            // add the resource
            resource.BeginUpdateEv += new Resource.ResourceEventHandler(res_BeginUpdateEv);
            resource.UpdateProgressEv += new Resource.ProgressEventHandler(res_UpdateProgress);
            resource.UpdateCompleteEv += new Resource.ResourceEventHandler(res_UpdateCompleteEv);
            resource.UpdateErrorEv += new Resource.UpdateErrorHand(res_UpdateErrorEv);
            resource.ReportStatusEv += new Resource.ReportStatusHandler(resource_ReportStatusEv);
            resource.Username = _username;
            resource.Password = _password;
            resource.Version = _version;
            // This lock is taken separately from the one around the duplicate check, which covers
            // only the foreach.
            lock (resources)
                resources.Add(resource);
        }

        /// <summary>
        /// Matches with the default equality of Resource and cancels an in-progress download before
        /// dropping it; a resource not in the list is ignored.
        /// </summary>
        public void RemoveResource(Resource resource)
        {
            // if the resource exists in the list
            lock (resources)
            if (resources.Contains(resource))
            {
                // is it being downloaded currently?
                if (resource.Downloading)
                {
                    resource.CancelUpdate();
                }
                resources.Remove(resource);
            }
        }
        /// <summary>
        /// Removes only the first resource with the given name, cancelling it first if it is
        /// downloading.
        /// </summary>
        public void RemoveResource(string resourceName)
        {
            // if the resource exists in the list
            lock (resources)
            foreach (Resource res in resources)
            {
                if (res.Name == resourceName)
                {
                    if (res.Downloading)
                    {
                        res.CancelUpdate();
                    }
                    resources.Remove(res);
                    break;
                }
            }
        }

        /// <summary>
        /// Starts the named resource at once with the current map position, without consulting its
        /// update interval, retry time or the per-pass limit.
        /// </summary>
        public void RefreshNow(string layerName)
        {
            lock (resources)
            foreach (Resource res in resources)
            {
                if (res.Name == layerName)
                {
                    // Setting Downloading before queuing makes later DoCheck passes skip this
                    // resource while its Update is pending.
                    res.Downloading = true;
                    res._doneEvent.Reset();
                    res.GisZoom = _gisZoom;
                    res.GisCenterLatitude = _gisCenterLatitude;
                    res.GisCenterLongitude = _gisCenterLongitude;
                    ThreadPool.QueueUserWorkItem(new WaitCallback(res.Update));
                    break;
                }
            }
        }

        /// <summary>
        /// Copying the list under the lock lets event handlers and other threads change the list
        /// without breaking this loop.
        /// </summary>
        private void DoCheck()
        {
            List<Resource> tmp;
            lock (resources)
                tmp = new List<Resource>(resources);
            // Counts only downloads started in this pass, so each tick can start up to two no
            // matter how many are already running.
            int currentDownloads = 0;

            foreach (Resource res in tmp)
            {
                if (!res.Downloading)				// not downloading
                {
                    // Example: with UpdateInterval 10 and LastUpdate 4 minutes ago, the first time
                    // check skips the resource, unless a reposition happened and the resource has
                    // RefreshOnReposition set, in which case both time checks are bypassed.
                    if (_repositioned && res.RefreshOnReposition)   // did the map reposition and does the resource refresh on this reposition?
                    { }                                             // yes, continue
                    else
                    {   // check if the resource WAS last updated before refresh interval 
                        DateTime aTime = res.LastUpdate;
                        if (aTime.AddMinutes(res.UpdateInterval) > DateTime.Now)
                            continue;

                        // or if the resource updated before the retry time
                        if (res.LastTry.AddMinutes(res.RetryTime) > DateTime.Now)
                            continue;
                    }
                    // check if we download count exceeded
                    if (currentDownloads < MAX_SIMUL_DOWNLOAD)
                    {
                        // Resources that are due but exceed the cap wait for a later tick; if a
                        // reposition was their only reason, that reason is gone once _repositioned
                        // is cleared below.
                        res.Downloading = true;
                        res._doneEvent.Reset();
                        res.GisZoom = _gisZoom;
                        res.GisCenterLatitude = _gisCenterLatitude;
                        res.GisCenterLongitude = _gisCenterLongitude;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(res.Update));
                        _lastDownloadTime = DateTime.Now;
                        currentDownloads++;
                    }
                }
            }

            _repositioned = false;
        }

        /// <summary>
        /// Each forwarding handler checks for subscribers before invoking and runs on whatever
        /// thread the resource raises its event from.
        /// </summary>
        private void res_BeginUpdateEv(Resource resource)
        {
            // foward the event to any of the DownloadManager
            // BeginUpdate listeners
            if (BeginUpdate != null)
            {
                BeginUpdate(resource);
            }
        }

        private void res_UpdateProgress(Resource resource, float percentComplete)
        {
            // forward the event
            if (UpdateProgress != null)
            {
                UpdateProgress(resource, percentComplete);
            }
        }

        private void resource_ReportStatusEv(Resource resource, string status)
        {
            if (ReportStatus != null)
            {
                ReportStatus(resource, status);
            }

            // The comparison ignores case, so "Not Updated" also drops a DownloadOnce resource.
            if (status.ToLower() == "not updated")
            {
                if (resource.DownloadOnce)
                {
                    lock (resources)
                        resources.Remove(resource);
                }
            }
        }

        private void res_UpdateCompleteEv(Resource resource)
        {
            // forward the event
            if (UpdateComplete != null)
            {
                UpdateComplete(resource);
            }

            // Removal comes after listeners have seen the completion, and afterwards later timer
            // passes no longer schedule the resource.
            if (resource.DownloadOnce)
            {
                lock (resources)
                    resources.Remove(resource);
            }

        }

        /// <summary>
        /// Errors are only forwarded; the resource stays in the list for DoCheck to consider again.
        /// </summary>
        private void res_UpdateErrorEv(Resource resource, Exception error)
        {
            // forward the event
            if (UpdateError != null)
            {
                UpdateError(resource, error);
            }

        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DoCheck();
        }
    }
}
