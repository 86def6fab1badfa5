namespace BrameRo.Utilities.Classes.Layers {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A layer that refreshes its data from update URLs on a timer, in addition to the source URLs
    /// read by LayerBase.
    /// </summary>
    public class LayerDynamic : LayerBase {
        private List<DownloadUrl> _updateUrls = new List<DownloadUrl>();
        private int _updateInterval = 30;
        private int _retryInterval;
        private DateTime _lastUpdate;
        private bool _refreshOnReposition;

        public LayerDynamic() {}

        public LayerDynamic(string name, string path) {
            Initialize(name, path);
        }

        /// <summary>
        /// Copies the core settings from an existing layer. The SourceUrls list is shared by
        /// reference, not copied, and the result is marked dirty so it gets processed.
        /// </summary>
        public LayerDynamic(LayerBase layer) {
            LoadDynamicSettings(layer);
        }


        public LayerDynamic(IniReader project) {
            LoadDynamicSettings(project);
        }

        public void LoadDynamicSettings(LayerBase layer) {
            Name = layer.Name;
            Caption = layer.Caption;
            FilePath = layer.FilePath;
            Comments = layer.Comments;
            Active = layer.Active;
            SourceUrls = layer.SourceUrls;
            LoadIconFromFilePath();
            IsDirty = true;
        }

        public void LoadDynamicSettings(IniReader project) {
            try {
                // Base settings load first; any failure here or below is rethrown wrapped with a
                // hint to check the project INI.
                Initialize(project);

                string url, username, password, renameTo;
                int count = 1;
                // Same numbering rule as source URLs: _UpdateUrl, then _UpdateUrl2, _UpdateUrl3,
                // ..., stopping at the first empty one.
                do {
                    if (count <= 1) {
                        url = project.ReadString("_UpdateUrl", "");
                        username = project.ReadString("_UpdateUsername", "");
                        password = project.ReadString("_UpdatePassword", "");
                        renameTo = project.ReadString("_UpdateRename", "");
                    } else {
                        url = project.ReadString("_UpdateUrl" + count, "");
                        username = project.ReadString("_UpdateUsername" + count, "");
                        password = project.ReadString("_UpdatePassword" + count, "");
                        renameTo = project.ReadString("_UpdateRename" + count, "");
                    }

                    if (url != "") {
                        _updateUrls.Add(new DownloadUrl(url, username, password, renameTo));
                    }

                    count++;
                } while (url != "");

                // A missing key gives 10 minutes, not the field's initial 30, which only applies
                // to layers built without an INI.
                _updateInterval = project.ReadInteger("_UpdateInterval", 10);
                _retryInterval = project.ReadInteger("_RetryInterval", 2);
                // A missing timestamp is taken as 1900, so the layer always looks overdue and
                // updates on first run. A stored value is parsed in the current culture.
                string lastUpdate = project.ReadString("_LastUpdate", "");
                _lastUpdate = lastUpdate == "" ? new DateTime(1900, 1, 1) : DateTime.Parse(lastUpdate);
                _refreshOnReposition = project.ReadBoolean("_RefreshOnReposition", false);
            } catch (Exception ex) {
                throw new Exception("Error loading dynamic layer. Check project INI settings.", ex);
            }
        }

        #region Dynamic Update
        /// <summary>
        /// Sets or gets a flag which indicates that the layer should request a new refresh of
        /// its datasources when the users reporject a map region.
        /// </summary>
        public bool RefreshOnReposition {
            get { return _refreshOnReposition; }
            set { _refreshOnReposition = value; }
        }

        /// <summary>
        /// URL to downlod updates from. Each URL may be supplied with
        /// it's own authentication mechanism, allowing for several concurrent
        /// HTTP connections at once with different authentications and proxy settings.
        /// </summary>
        public List<DownloadUrl> UpdateUrls {
            get { return _updateUrls; }
            set {
                _updateUrls = value;
                IsDirty = true;
            }
        }


        /// <summary>
        /// Sets or gets the time of when the last update was performed.
        /// </summary>
        public DateTime LastUpdate {
            get { return _lastUpdate; }
            set {
                _lastUpdate = value;
                IsDirty = true;
            }
        }

        /// <summary>
        /// Sets or gets how often in minutes  the layer should update it's data. Valid
        /// values are 1-60 minutes. If this value is zero, then the layer will attempt to
        /// update automatically right away and wait for 'user specified' inputs to allow it
        /// to attempt to update itself again.
        /// </summary>
        public int UpdateInterval {
            get { return _updateInterval; }
            set {
                _updateInterval = value;
                IsDirty = true;
            }
        }


        /// <summary>
        /// Sets or gets how often in minutes the layer should try to update itself
        /// when it encounters an error while trying to get the updated information.
        /// </summary>
        public int RetryInterval {
            get { return _retryInterval; }
            set {
                _retryInterval = value;
                IsDirty = true;
            }
        }
        #endregion

        public override LayerType Type {
            get { return LayerType.Dynamic;}
        }
    }
}
