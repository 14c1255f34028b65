using System;
using System.Diagnostics;
using BaseClasses;
using DbObjects;
using DbCollection;
using Settings;

namespace Raldevel
{
	//V1.0.0
	/// <summary>
	/// объект, содержащий значения рыночного параметра в базе
	/// </summary>
	[Serializable]
    [DebuggerDisplay("{DebugString}")]
	public class CMarketObject : CPrice, IHasChangedEvent, Settings.IPropertiesInfo, ICloneable, IReadable, IHasKey
	{
		#region private members
		CMarketObjectKey Key_;
		#endregion private members
		#region ctors
		public CMarketObject(CMarketObjectKey key, double bid, double ask) : base(bid, ask)
		{
			Key_ = key;
		}
		public CMarketObject(CMarketObjectKey key, double middle) : this (key, middle, middle)
		{
		}
		public CMarketObject(CMarketObjectKey key) : this (key, Double.NaN)
		{
		}
		public CMarketObject() : this (
			CMarketObjectKeyFactory.Instance.CreatePriceKey()
			)
		{
		}

		#endregion
		#region public properties
		public CMarketObjectKey Key
		{
			get
			{
				return Key_;
			}
			set
			{
				// The handler is moved from the old key to the new one, so changes to a replaced
				// key no longer raise Changed here.
				UnsubscribeOnKey(Key);
				Key_ = value;
				OnChanged();
				SubscribeOnKey(Key);
			}
		}
        public override string ToString()
        {
            return Key.ToString() + " = " + Middle.ToString();
        }
        public override bool Equals(object obj)
        {
            bool b = false;
            CMarketObject marketObject = obj as CMarketObject;
            if(marketObject != null)
            {
                // Comparing with == means a NaN bid or ask never equals itself, so objects with an
                // unset side are never equal.
                b = marketObject.Key.Equals(Key) 
                    && marketObject.Bid == Bid
                    && marketObject.Ask == Ask;
            }
            return b;
        }
        public string DebugString
        {
            get
            {
                return Key.DebugString + " = " + Middle.ToString();
            }
        }
        #endregion public properties
        #region IPropertiesInfo Члены
        public virtual CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				CPropertyInfoCollection prop = new CPropertyInfoCollection(GetType());
				prop.Add("Key.MarketObjectTypeString", "Type", typeof(object), false);
				prop.Add("Key.Asset", "Asset", typeof(object), false);
				prop.Add("Key.PriceCurrencyName", "Price Currency", typeof(object), false);
				prop.Add("Key.Dataset", "Dataset", typeof(object), false);
				prop.Add("Key.DateString", "Date", typeof(object), false);
				prop.Add("Bid", "Bid", typeof(double), true);
				prop.Add("Ask", "Ask", typeof(double), true);
				return prop;
			}
		}
		#endregion
		#region ICloneable Members
		public virtual object Clone()
		{
			// The concrete type needs a public parameterless constructor, which creates a fresh
			// price key before the copied key replaces it.
			CMarketObject clone = (CMarketObject) Activator.CreateInstance(GetType());
			//Берем ключ исходного объекта и клонируем,
			//т.к. свойство Key - CMarketObjectKey со свойствами Type (объект unique) и советчиком цен - объект с состоянием, который нужно продублировать
			if(Key!=null)clone.Key = (CMarketObjectKey)Key.Clone();
			clone.Bid = Bid;
			clone.Ask = Ask;
			return clone;
		}
		#endregion
        #region IReadable Members
        public void Read(object obj)
		{
			CMarketObject original = (CMarketObject)obj;
			// The key is read into in place and not replaced, so the Changed subscription on it
			// stays in force.
			Key.Read(original.Key);
			Bid = original.Bid;
			Ask = original.Ask;
		}
		#endregion
		#region IHasKey Members
		object IHasKey.Key
		{
			get{return Key.DbKey;}
			set{Key.DbKey=(CKey) value;}
		}
		#endregion
		#region IHasChangedEvent Члены
		public event System.EventHandler Changed;
		internal const double NANValue = 0.00000000001;
		internal const int RoundedCount = 10;
		protected virtual void OnChanged()
		{
			// The delegate is copied first, so a handler removed between the check and the call
			// does not leave a null invocation.
			EventHandler h = this.Changed;
			if (h != null) h(this, EventArgs.Empty);
		}
		private void SubscribeOnKey(CMarketObjectKey key)
		{
			if (key != null)
				key.Changed += new EventHandler(KeyChanged);
		}
		private void UnsubscribeOnKey(CMarketObjectKey key)
		{
			if (key != null)
				key.Changed -= new EventHandler(KeyChanged);
		}
		private void KeyChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
		#endregion
		public static CMarketDataFactory Factory
		{
			get 
			{
				return CMarketDataFactory.Instance;
			}
		}
    }
}
