/*
 * Keeps an in-memory list of LayerDefinition objects, read from an XML file whose root holds one
 * element per layer, written back in the same shape, and reordered as a most-recent-first list of
 * at most 20 entries. LoadLayersFromDisk reads a path given on each call. LoadLayers reads the
 * source given to the constructor, raises LayersUpdated on success and signals an internal event
 * when it finishes. Both loaders clear the list first and log failures through ErrorUtility
 * instead of throwing, so a failed load leaves the list empty or partly filled.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using BrameRo.Utilities.Classes.Layers;

namespace BrameRo.Utilities.Classes
{
    public class LayerDefinitionCollection
    {
        /// <summary>
        /// The Layers setter can swap this list, and every load clears whichever list is current in
        /// place.
        /// </summary>
        private List<LayerDefinition> _layers = new List<LayerDefinition>();
        private const int MAXIMUM_RECENT_LAYERS = 20;
        /// <summary>
        /// Starts unsignalled. LoadLayers resets it at the start and sets it at the end, after a
        /// success or a logged failure.
        /// </summary>
        private System.Threading.ManualResetEvent _doneEvent;
        private string _sourceUrl;

        public event EventHandler LayersUpdated;
        public LayerDefinitionCollection(string sourceUrl)
        {
            _doneEvent = new System.Threading.ManualResetEvent(false);
            _sourceUrl = sourceUrl;
        }

        public LayerDefinitionCollection()
        {
            _doneEvent = new System.Threading.ManualResetEvent(false);
            _sourceUrl = "";
        }

        /// <summary>
        /// Gets or sets the Layers setting.  This value contains all the definable
        /// layers for the map.
        /// </summary>
        public List<LayerDefinition> Layers
        {
            get
            {
                return _layers;
            }
            set
            {
                _layers = value;
            }
        }

        public void LoadLayersFromDisk(string path)
        {
            _layers.Clear();

            XmlDocument layers = new XmlDocument();
            // With no resolver, loading does not fetch external resources that the document
            // references.
            layers.XmlResolver = null;

            try
            {
                layers.Load(path);

                if (layers.DocumentElement.HasChildNodes)
                {
                    // The foreach casts each child to XmlElement, so a comment or text node under
                    // the root ends the load through the catch, keeping the layers added before
                    // it.
                    foreach (XmlElement layer in layers.DocumentElement.ChildNodes)
                    {
                        LayerDefinition ld = new LayerDefinition(layer.OuterXml);
                        
                        // A definition whose Layer comes back null is dropped.
                        if(ld.Layer != null)
                            _layers.Add(ld);
                    }
                }
                else
                    throw new Exception("Invalid layer file.");
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }
        }

        /// <summary>
        /// The single object parameter matches the WaitCallback shape, so the method can run on a
        /// pool thread; threadContext itself is not read.
        /// </summary>
        public void LoadLayers(object threadContext)
        {
            // Clear the flag
            _doneEvent.Reset();
            
            _layers.Clear();

            XmlDocument layers = new XmlDocument();
            layers.XmlResolver = null;
            
            try
            {
                layers.Load(_sourceUrl);

                if (layers.DocumentElement.HasChildNodes)
                {
                    foreach (XmlElement layer in layers.DocumentElement.ChildNodes)
                    {
                        LayerDefinition ld = new LayerDefinition(layer.OuterXml);

                        if (ld.Layer != null)
                            _layers.Add(ld);
                    }
                }
                else
                    throw new Exception("Invalid layer file.");

                // Send event complete event
                if(LayersUpdated != null)
                    LayersUpdated(this, System.EventArgs.Empty);
            }
            catch (Exception ex)
            {
                // Report error
                ErrorUtility.LogError(ex);
            }

            // Set the flag to indicate that we are done
            _doneEvent.Set();
        } 

        public void SaveLayers(string path)
        {
            XmlDocument layers = new XmlDocument();
            layers.XmlResolver = null;
            // Definitions are joined as raw strings, so two entries give "<layers>" + first +
            // second + "</layers>". Parsing that text before Save means malformed text is logged
            // and no file is written.
            StringBuilder sb = new StringBuilder("<layers>");

            foreach (LayerDefinition ld in _layers)
            {
                sb.Append(ld.Definition);
            }
            sb.Append("</layers>");
            
            try
            {
                layers.LoadXml(sb.ToString());
                layers.Save(path);
            }
            catch (Exception ex)
            {
                ErrorUtility.LogError(ex);
            }
        }

        /// <summary>
        /// Add the new layer to the list of recently used layers.  Does not save the
        /// list to disk.
        /// </summary>
        /// <param name="layerDef">Layer to add.</param>
        public void AddToList(LayerDefinition layerDef)
        {
            // Entries are matched by Layer.Caption, so an entry with the same caption is replaced
            // and the new one goes to the front.
            for (int i = 0; i < _layers.Count; i++)
                if (_layers[i].Layer.Caption == layerDef.Layer.Caption)
                    _layers.RemoveAt(i);

            if (_layers.Count > 0)
                _layers.Insert(0, layerDef);
            else
                _layers.Add(layerDef);

            // Only one entry is trimmed per call, which holds the cap of 20 when the list held at
            // most 20 before the call.
            if (_layers.Count > MAXIMUM_RECENT_LAYERS)
                _layers.RemoveAt(_layers.Count - 1);
        }
    }
}
