/*
 * Represents a volatility market object that may be tied to a volatility surface and a surface id.
 * The object calls OnChanged, so that its own listeners hear of it, in three cases: when the
 * attached surface raises SurfaceDataChanged, when the surface is replaced, and when its id is
 * replaced.
 */
namespace Raldevel.MarketData
{
using System;
using System.Runtime.Serialization.Formatters.Binary;
using Raldevel;
using Charting3D;
using DbObjects;
using BaseClasses;
using Settings;

	[Serializable()]
	public class CVolatility: CMarketObject
	{
		/// <summary>
		/// Set only by the Surface setter after construction; the constructors assign the field
		/// directly and subscribe to the surface's change event themselves.
		/// </summary>
		CVolatilitySurface Surface_;
		int VolatilitySurfaceId_ = -1;

		public CVolatility(): this(null, -1)
		{
		}
		/// <summary>
		/// Chains through the surface constructor, which sets a volatility key and NaN bid and ask.
		/// It then replaces Key with the given one and sets Middle.
		/// </summary>
		public CVolatility(CMarketObjectKey key, double volatility):this()
		{
			Key = key;
			Middle = volatility;
		}
		public CVolatility(CVolatilitySurface surface, int surfaceId): this(surface, surfaceId, double.NaN, double.NaN)
		{
		}
		public CVolatility(CVolatilitySurface surface, int surfaceId, double bid, double ask): base()
		{
			Key = CMarketObjectKeyFactory.Instance.CreateVolatilityKey();
			Bid = bid;
			Ask = ask;
			Surface_ = surface;
			SubscribeOnSurface(Surface_);
			VolatilitySurfaceId_ = surfaceId;
		}

		public int VolatilitySurfaceId
		{
			get
			{
				return VolatilitySurfaceId_;
			}
			set
			{
				VolatilitySurfaceId_= value;
				OnChanged();
			}
		}

		public CVolatilitySurface Surface
		{
			get
			{
				return Surface_;
			}
			set
			{
				// Detaching from the old surface first stops it from still raising changes on this
				// object, and OnChanged runs before the new surface is subscribed.
				UnsubscribeOnSurface(Surface);
				Surface_ = value;
				OnChanged();
				SubscribeOnSurface(Surface);
			}
		}

		public bool HasSurface
		{
			get
			{
				return Surface != null;
			}
		}

		public override object Clone()
		{
			CVolatility res = (CVolatility)base.Clone();
			res.VolatilitySurfaceId_ = VolatilitySurfaceId_;
			// The clone gets its own copy of the surface, with its event handler attached to that
			// copy.
			if (Surface != null) res.Surface_ = (CVolatilitySurface) Surface.Clone();
			res.SubscribeOnSurface(res.Surface_);
			return res;
		}
		void SubscribeOnSurface(CVolatilitySurface surface)
		{
			if (surface != null) surface.SurfaceDataChanged += new EventHandler(surface_SurfaceDataChanged);
		}
		void UnsubscribeOnSurface(CVolatilitySurface surface)
		{
			if (surface != null) surface.SurfaceDataChanged -= new EventHandler(surface_SurfaceDataChanged);
		}
		void surface_SurfaceDataChanged(object sender, EventArgs e)
		{
			OnChanged();
		}
	}
}
