using System.Collections;

namespace InJoy.Utils
{
    /// <summary>
    /// A Hashtable that keeps the order in which its keys were first added, as a JSON object lists them;
    /// FCJson.jsonDecode gives one for every JSON object.
    /// </summary>
    public class JsonHashtable : Hashtable
    {
        private readonly ArrayList _keyOrder = new ArrayList();

        /// <summary>
        /// The values in key order (a data table's rows in file order).
        /// </summary>
        public ArrayList ValueList
        {
            get
            {
                ArrayList values = new ArrayList(_keyOrder.Count);
                foreach (object key in _keyOrder)
                {
                    values.Add(base[key]);
                }
                return values;
            }
        }

        public override object this[object key]
        {
            get
            {
                return base[key];
            }
            set
            {
                if (!base.ContainsKey(key))
                {
                    _keyOrder.Add(key);
                }
                base[key] = value;
            }
        }

        public override void Add(object key, object value)
        {
            base.Add(key, value);
            _keyOrder.Add(key);
        }

        public override void Remove(object key)
        {
            base.Remove(key);
            _keyOrder.Remove(key);
        }

        public override void Clear()
        {
            base.Clear();
            _keyOrder.Clear();
        }
    }
}
