/*
 * Keeps map layers in an ordered array in which slots 0 through layerPosition hold the layers, and
 * Count is layerPosition + 1. Any slots beyond that are spare capacity left by the sized
 * constructor. Add fills a spare slot or grows the array by one. Insert and RemoveAt always build
 * a new array one longer or one shorter and shift the tail. The indexers refuse any index past
 * layerPosition. Lookups differ: Contains matches on FilePath, while IndexOf, and so Remove, match
 * on Name. The IList and ICollection members cast object arguments to LayerBase and hand them to
 * the typed overloads.
 */
using System;
using System.Collections;

namespace BrameRo.Utilities.Classes.Layers {
    /// <summary>
    /// A group of map layers used to manage map display.
    /// </summary>
    [Serializable]
    public class LayerGroup : IList, ICloneable {
        #region Variable Declaration
        /// <summary>
        /// Caps only the starting capacity asked of the sized constructor; Add and Insert grow the
        /// array with no limit check.
        /// </summary>
        protected const int maxLayers = 99;
        /// <summary>
        /// Backing store. Only indexes 0..layerPosition are live; later entries are spare slots
        /// holding null.
        /// </summary>
        private LayerBase[] _layers;
        private const int RESIZEAMOUNT = 5;
        private string _name;
        private BaseState _groupState;
        private GroupBehavior _behavior = GroupBehavior.MultiSelect;
        /// <summary>
        /// Index of the last filled slot, -1 when empty. Every method that adds or removes keeps it
        /// in step with the array.
        /// </summary>
        private int layerPosition;
        #endregion
        
        #region Constructors
        public LayerGroup() {
            _layers = new LayerBase[0];
            layerPosition = -1;
        }

        /// <summary>
        /// Pre-sizes the array so the first size Adds need no copy. A size outside 1..99 yields an
        /// empty array instead, for example LayerGroup(0) or LayerGroup(150).
        /// </summary>
        public LayerGroup(int size) {
            if (size > 0 && size <= maxLayers) {
                _layers = new LayerBase[size];
            }
            else {
                _layers = new LayerBase[0];
            }
            layerPosition = -1;
        }

        public LayerGroup(string name) {
            _layers = new LayerBase[0];
            layerPosition = -1;
            _name = name;
        }
        #endregion

        #region Public Properties
        public GroupBehavior Behavior {
            get { return _behavior; }
            set { _behavior = value; }
        }

        /// <summary>
        /// Name of the layer group.
        /// </summary>
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        public BaseState GroupState {
            get { return _groupState; }
            set { _groupState = value; }
        } 
        #endregion

        #region IList & ICollection Support
        /// <summary>
        /// Get/Set layers in the group.
        /// </summary>
        object IList.this[int index] {
            get {
                // Only filled slots can be addressed: with three layers in an array of five, index
                // 3 throws even though _layers[3] exists.
                if (index < 0 | index > layerPosition) {
                    throw new IndexOutOfRangeException("index");
                }
                else {
                    return _layers[index];
                }
            }
            set {
                if (index < 0 | index > layerPosition) {
                    throw new IndexOutOfRangeException("index");
                }
                else {
                    _layers[index] = (LayerBase)value;
                }
            }
        }

        /// <summary>
        /// Typed counterpart of the IList indexer with the same 0..layerPosition bound; the setter
        /// replaces a layer in place without changing Count.
        /// </summary>
        public LayerBase this[int index] {
            get {
                if (index < 0 | index > layerPosition) {
                    throw new IndexOutOfRangeException("index");
                }
                else {
                    return _layers[index];
                }
            }
            set {
                if (index < 0 | index > layerPosition) {
                    throw new IndexOutOfRangeException("index");
                }
                else {
                    _layers[index] = value;
                }
            }
        }

        /// <summary>
        /// This array is never fixed size.
        /// </summary>
        public bool IsFixedSize {
            get { return false; }
        }

        /// <summary>
        /// The array will not be read only.
        /// </summary>
        public bool IsReadOnly {
            get { return false; }
        }

        /// <summary>
        /// A null or non-LayerBase argument throws InvalidCastException here, while the typed Add
        /// accepts null.
        /// </summary>
        int IList.Add(object layer) {
            LayerBase lyr = layer as LayerBase;
            if (lyr == null) {
                throw new InvalidCastException("You can only add LayerBases to a LayerGroup.");
            }
            return Add(lyr);
        }

        public int Add(LayerBase layer) {
            // Grows by exactly one slot when every slot is filled. An empty group (length 0,
            // layerPosition -1) becomes length 1 and the layer lands at index 0. A group made with
            // LayerGroup(3) fills slots 0 to 2 without copying and grows only on the fourth Add.
            if (layerPosition == _layers.Length - 1) {
                int newSize = _layers.Length + 1;
                LayerBase[] clone = new LayerBase[newSize];
                Array.Copy(_layers,0, clone, 0, _layers.Length);
                _layers = clone;
            }
            layerPosition++;
            _layers[layerPosition] = layer;
            // Returns the index just written.
            return layerPosition;
        }

        /// <summary>
        /// Anything that is not a LayerBase, null included, is reported as absent rather than
        /// thrown.
        /// </summary>
        bool IList.Contains(object layer) {
            LayerBase lyr = layer as LayerBase;
            if (lyr == null) {
                return false;
            }
            return Contains(lyr);
        }

        /// <summary>
        /// Matching is by FilePath, so a different object with the same path counts as contained.
        /// Contains can therefore be true for a layer whose Name IndexOf would not find.
        /// </summary>
        public bool Contains(LayerBase layer) {
            // Scans only the filled slots up to layerPosition.
            for (int i = 0; i <= layerPosition; i++) {
                if (_layers[i].FilePath == layer.FilePath) { // compare path, not name as this will compare layers
                    return true;                             // between group layers and base layers.
                }
            }
            return false;
        }

        int IList.IndexOf(object layer) {
            LayerBase lyr = layer as LayerBase;
            if (lyr == null) {
                return -1;
            }
            return IndexOf(lyr);
        }

        /// <summary>
        /// Returns the first filled index whose Name equals the given layer's Name, or -1. Remove
        /// relies on this, so with duplicate names only the earliest is found.
        /// </summary>
        public int IndexOf(LayerBase layer) {
            for (int i = 0; i <= layerPosition; i++) {
                if (_layers[i].Name == layer.Name) {
                    return i;
                }
            }
            return -1;
        }

        void IList.Insert(int index, object layer) {
            LayerBase lyr = layer as LayerBase;
            if (lyr == null) {
                throw new InvalidCastException("You can only add LayerBases to a LayerGroup.");
            }
            Insert(index, lyr);
        }

        /// <summary>
        /// Puts the layer at the front, shifting every existing layer up one.
        /// </summary>
        public void InsertLayer(LayerBase layer) {
            Insert(0, layer);
        }

        /// <summary>
        /// Negative indexes are clamped to 0, and index may equal Count to append; anything higher
        /// throws. The array always grows by one, even when spare slots exist, and the whole tail,
        /// spare nulls included, shifts right. For example, [A,B] with Insert(1, X) becomes [A,X,B]
        /// and layerPosition goes from 1 to 2.
        /// </summary>
        public void Insert(int index, LayerBase layer) {
            if (index < 0) {
                index = 0;
            }
            if (index > layerPosition + 1) {
                throw new IndexOutOfRangeException("index");
            }
            int newSize = _layers.Length + 1;
            LayerBase[] clone = new LayerBase[newSize];
            Array.Copy(_layers, 0, clone, 0, index);
            clone[index] = layer;
            Array.Copy(_layers, index, clone, index + 1, _layers.Length - index);
            _layers = clone;
            layerPosition++;
        }

        void IList.Remove(object layer) {
            LayerBase lyr = layer as LayerBase;
            if (lyr != null) {
                Remove(lyr);
            }
        }

        /// <summary>
        /// Looks up by Name through IndexOf and removes only the first match; a layer that is not
        /// found is ignored.
        /// </summary>
        public void Remove(LayerBase layer) {
            int index = IndexOf(layer);
            if (index >= 0) {
                RemoveAt(index);
            }
        }

        /// <summary>
        /// Removes the layer and re-sizes the array.
        /// </summary>
        /// <param name="index">The index of the layer.</param>
        public void RemoveAt(int index) {
            if (index < 0 || index > layerPosition) {
                throw new IndexOutOfRangeException("You have specified an invalid index");
            }
            // Always shrinks by one slot. For example, [A,B,C] with RemoveAt(1) copies A, then
            // copies C into index 1, giving [A,C] with layerPosition 1.
            LayerBase[] clone = new LayerBase[_layers.Length - 1];
            // The two guarded copies skip zero-length ranges when the first or last slot is
            // removed.
            if (index > 0) {
                Array.Copy(_layers, 0, clone, 0, index);
            }
            int newIndex = index + 1;
            if (newIndex < _layers.Length) {
                Array.Copy(_layers, newIndex, clone, index, _layers.Length - newIndex);
            }
            layerPosition--;
            _layers = clone;
        }

        /// <summary>
        /// Clear the layer group.
        /// </summary>
        public void Clear() {
            // Drops any pre-sized capacity as well as the layers.
            _layers = new LayerBase[0];
            layerPosition = -1;
        }

        /// <summary>
        /// Copy the layers to an array.
        /// </summary>
        /// <param name="array">The array to copy the layers to.</param>
        /// <param name="index">The index to start the copy at.</param>
        void ICollection.CopyTo(Array array, int index) {
            if (index < 0) {
                throw new ArgumentOutOfRangeException("Index cannot be negative.");
            }
            else if (array == null) {
                throw new ArgumentNullException();
            }
            else if (array.GetLowerBound(0) != 0 || array.Rank > 1) {
                throw new ArgumentException("Only zero-based, single-dimensioned arrays permitted.");
            }
            else if (index > array.Length || array.Length - index < Count) {
                throw new ArgumentException();
            }
            else {
                Array.Copy(_layers, 0, array, index, Count);
            }
        }

        /// <summary>
        /// Copy the layers to an array.
        /// </summary>
        /// <param name="array">The array to copy the layers to.</param>
        /// <param name="index">The index to start the copy at.</param>
        public void CopyTo(LayerBase[] array, int index) {
            if (index < 0) {
                throw new ArgumentOutOfRangeException("Index cannot be negative.");
            }
            else if (array == null) {
                throw new ArgumentNullException();
            }
            else if (array.GetLowerBound(0) != 0 || array.Rank > 1) {
                throw new ArgumentException("Only zero-based, single-dimensioned arrays permitted.");
            }
            else if (index > array.Length || array.Length - index < Count) {
                throw new ArgumentException();
            }
            else {
                Array.Copy(_layers, 0, array, index, Count);
            }
        }

        /// <summary>
        /// Always copy array to another array, therefore always sync.
        /// </summary>
        public bool IsSynchronized {
            get { return true; }
        }

        /// <summary>
        /// Get the syncronization object.
        /// </summary>
        public object SyncRoot {
            get { return _layers.SyncRoot; }
        }

        /// <summary>
        /// The number of layers in the group.
        /// </summary>
        public int Count {
            // Counts filled layers only, not spare pre-sized slots.
            get { return layerPosition + 1; }
        }

        public IEnumerator GetEnumerator() {
            // Enumerates a snapshot of the filled slots, so spare nulls are never yielded and
            // changes to the group during a foreach do not affect it.
            LayerBase[] filled = new LayerBase[layerPosition + 1];
            Array.Copy(_layers, 0, filled, 0, layerPosition + 1);
            return filled.GetEnumerator();
        }
        #endregion

        #region Manipulation
        object ICloneable.Clone() {
            // Makes a shallow copy: the new group holds the same LayerBase objects, and Name,
            // Behavior and GroupState stay at their defaults.
            LayerGroup group = new LayerGroup(layerPosition);
            for (int i = 0; i <= layerPosition; i++) {
                group.Add(_layers[i]);
            }
            return group;
        }

        public LayerGroup Clone() {
            // Same as the explicit ICloneable.Clone. The constructor argument is layerPosition, so
            // three layers start a two-slot array and the third Add grows it to three; one layer
            // or none starts an empty array.
            LayerGroup group = new LayerGroup(layerPosition);
            for (int i = 0; i <= layerPosition; i++) {
                group.Add(_layers[i]);
            }
            return group;
        }
        #endregion
    }
}
