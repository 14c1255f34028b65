/*
 * Stores and reads market objects (prices, percents with yield curves, FX rates and volatilities
 * with surfaces) through DevExpress XPO sessions kept in a small synchronized pool. Each public
 * operation takes an unlocked SessionHolder from GetHolder and runs a static worker on its
 * session. In finally it unlocks the holder and disposes it if Dispose asked it to stop while it
 * was in use. Reads load one XPCollection per object type, filtered by an IN on converted keys or
 * by an AND group built from a query, and convert each row back with CreateFromXpoObject. Writes
 * convert with CreateXpoFrom inside one transaction per call and raise Added, Updated or Removed
 * events only after commit. A NaN bid or ask is stored as 1e-10 and read back as NaN.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Threading;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using DraroVel;

namespace Raldevel.MarketData.XPO
{
    public class CMarketServiceXPO : CMarketServiceBase
    {
        /// <summary>
        /// Wraps one Session with two counters that are read and changed through Interlocked. The
        /// lock count is above zero while a call is using the session. The stop flag records a
        /// disposal that was requested while the session was in use.
        /// </summary>
        private class SessionHolder : IDisposable
        {
            private long LockFlag_ = 0;
            private long StopFlag_ = 0;

            private readonly Session Session_;

            public SessionHolder(Session session)
            {
                Debug.Assert(session != null, "Сессия неможет быть null ссылкой.");

                Session_ = session;
            }

            /// <summary>
            /// GetHolder only calls this while it holds the pool's SyncRoot, so two callers cannot
            /// lock the same holder through that path. The assert is checked only in debug builds.
            /// </summary>
            public void Lock()
            {
                Debug.Assert(!IsLoked, "Сессия уже заблокирована.");

                Interlocked.Increment(ref LockFlag_);
            }

            public Session HoldedSession
            {
                get
                {
                    return Session_;
                }
            }

            public bool IsLoked
            {
                get
                {
                    return Interlocked.Read(ref LockFlag_) > 0;
                }
            }

            #region IDisposable Members

            /// <summary>
            /// An idle holder disposes its session at once. A holder in use is only marked to stop,
            /// and the call using it disposes it after Unlock. A holder that is locked and already
            /// stopped is left alone. For example, pool Dispose during GetMarketData calls Stop;
            /// GetMarketData's finally then unlocks, sees NeedStop and calls Dispose again, and
            /// because IsLoked is now false the session is disposed.
            /// </summary>
            public void Dispose()
            {
                if (IsLoked && !NeedStop)
                    Stop();
                else if (!IsLoked)
                    HoldedSession.Dispose();
            }

            public bool NeedStop
            {
                get
                {
                    return Interlocked.Read(ref StopFlag_) > 0;
                }
            }

            public void Stop()
            {
                Interlocked.Increment(ref StopFlag_);
            }

            #endregion

            /// <summary>
            /// Must pair with exactly one Lock, because IsLoked only tests the count against zero.
            /// </summary>
            public void Unlock()
            {
                Interlocked.Decrement(ref LockFlag_);
            }
        }

        /// <summary>
        /// MaxSessions limits how far GetHolder grows the pool. WaitTime is the number of
        /// milliseconds to wait for the pool's SyncRoot before a SynchronizationLockException is
        /// thrown.
        /// </summary>
        private const int MaxSessions = 10;
        private const int WaitTime = 3000;

        private readonly string ConnectionString_;
        /// <summary>
        /// Single Enqueue calls are synchronized by the wrapper. Enumerating or draining the queue
        /// is not, so GetHolder and Dispose also hold SyncRoot while they do it.
        /// </summary>
        private readonly Queue SessionsPool_ = Queue.Synchronized(new Queue(MaxSessions));

        /// <summary>
        /// The first session is opened and connected here, so connection errors surface from the
        /// constructor. Its ConnectionString is kept, and every later pooled session is created
        /// from that string.
        /// </summary>
        public CMarketServiceXPO(IDbConnection connection)
        {
            Session session = CreateSession(connection);

            ConnectionString_ = session.ConnectionString;
            SessionsPool_.Enqueue(new SessionHolder(session));
        }

        public CMarketServiceXPO(string connectionString)
        {
            Session session = CreateSession(connectionString);

            ConnectionString_ = session.ConnectionString;
            SessionsPool_.Enqueue(new SessionHolder(session));
        }

        /// <summary>
        /// Drains the queue and disposes each holder. Holders in use are only marked and are
        /// disposed by their current caller. SyncRoot is held so GetHolder cannot add a session
        /// during the drain, and a SynchronizationLockException is thrown if it cannot be taken
        /// within WaitTime.
        /// </summary>
        protected override void Dispose()
        {
            if (SessionsPool_ != null)
            {
                if (Monitor.TryEnter(SessionsPool_.SyncRoot, WaitTime))
                {
                    try
                    {
                        while (SessionsPool_.Count > 0)
                        {
                            ((SessionHolder)SessionsPool_.Dequeue()).Dispose();
                        }

                        SessionsPool_.Clear();

                        base.Dispose();
                    }
                    finally
                    {
                        Monitor.Exit(SessionsPool_.SyncRoot);
                    }
                }
                else
                    throw new SynchronizationLockException();
            }
        }

        /// <summary>
        /// Picks the first unlocked holder in queue order. If every holder is locked, it adds a new
        /// session while Count &lt;= MaxSessions, otherwise it throws NotSupportedException. The
        /// holder is locked before SyncRoot is released, so no other thread can pick it. For
        /// example, ten locked holders give 10 &lt;= 10 and an eleventh is created; with eleven
        /// locked, the call throws. Holders leave the queue only in Dispose.
        /// </summary>
        private SessionHolder GetHolder()
        {
            SessionHolder holder = null;

            if (Monitor.TryEnter(SessionsPool_.SyncRoot, WaitTime))
            {
                try
                {
                    foreach (SessionHolder h in SessionsPool_)
                    {
                        if (!h.IsLoked)
                        {
                            holder = h;

                            break;
                        }
                    }

                    if (holder == null)
                    {
                        if (SessionsPool_.Count <= MaxSessions)
                        {
                            Session session = CreateSession(ConnectionString_);
                            holder = new SessionHolder(session);
                            SessionsPool_.Enqueue(holder);
                        }
                        else
                            throw new NotSupportedException();
                    }

                    if(holder == null)
                        throw new InvalidOperationException();

                    holder.Lock();
                }
                finally
                {
                    Monitor.Exit(SessionsPool_.SyncRoot);
                }
            }
            else
                throw new SynchronizationLockException();

            return holder;
        }

        #region CMarketSourceBase Members

        public override CMarketData GetMarketData(CMarketDataKeys keys)
        {
            CMarketData data = null;

            SessionHolder holder = GetHolder();

            try
            {
                data = GetMarketData(keys, holder);
            }
            finally
            {
                // Unlocking before the NeedStop check lets holder.Dispose see the holder as idle,
                // so it disposes the session instead of marking it again.
                holder.Unlock();

                if (holder.NeedStop)
                    holder.Dispose();
            }

            return data;
        }

        public override CMarketObjectQuery CreateQuery(enmMarketObjectType type)
        {
            return new CXpoMarketObjectQuery(type);
        }

        public override CMarketData GetMarketData(CMarketObjectQuery query)
        {
            CMarketData data = null;

            SessionHolder holder = GetHolder();

            try
            {
                data = GetMarketData(query, holder);
            }
            finally
            {
                holder.Unlock();

                if (holder.NeedStop)
                    holder.Dispose();
            }

            return data;
        }

        /// <summary>
        /// Events are raised only after the worker has committed, and while the holder is still
        /// locked. If the worker throws, no event is raised.
        /// </summary>
        public override void Add(CMarketData data, bool isCashed)
        {
            SessionHolder holder = GetHolder();

            try
            {
                CMarketServiceEvents.CMarketServiceEventArgs addedArgs, updatedArgs;

                Add(data, isCashed, holder, out addedArgs, out updatedArgs);

                if (addedArgs != null)
                    Events.OnAdded(addedArgs);

                if (updatedArgs != null)
                    Events.OnUpdated(updatedArgs);
            }
            finally
            {
                holder.Unlock();

                if (holder.NeedStop)
                    holder.Dispose();
            }
        }

        public override void Remove(CMarketData data, bool isCashed)
        {
            SessionHolder holder = GetHolder();

            try
            {
                CMarketServiceEvents.CMarketServiceEventArgs args;

                Remove(data, isCashed, holder, out args);

                if (args != null)
                    Events.OnRemoved(args);
            }
            finally
            {
                holder.Unlock();

                if (holder.NeedStop)
                    holder.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Splits the keys by the enum values 0 through 3 and runs one IN query for each type that
        /// has keys. Null or empty keys give an empty CMarketData. Because GetData reports and
        /// swallows errors, a failing type leaves the result with only the types that succeeded.
        /// </summary>
        private static CMarketData GetMarketData(CMarketDataKeys keys, SessionHolder holder)
        {
            CMarketData data = new CMarketData();

            if (keys != null && keys.Collection.Count > 0)
            {
                for (int i = 0; i < 4; i++)
                {
                    enmMarketObjectType type = (enmMarketObjectType)i;

                    CMarketDataKeys ks = keys.GetMarketDataKeys(type);

                    if (ks.Collection.Count > 0)
                    {
                        DevExpress.Data.Filtering.CriteriaOperator query = BuildQueryFromKeys(ks);

                        GetData(data, query, type, holder);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Only a CXpoMarketObjectQuery, as returned by CreateQuery, produces criteria. A null
        /// query or any other query type returns empty data without an error.
        /// </summary>
        private static CMarketData GetMarketData(CMarketObjectQuery query, SessionHolder holder)
        {
            CMarketData data = new CMarketData();

            if (query != null && query is CXpoMarketObjectQuery)
            {
                GetData(data, ((CXpoMarketObjectQuery)query).GetXpoCriteria(), query.MarketType, holder);
            }

            return data;
        }

        /// <summary>
        /// For each type, loads the stored rows matching its keys in one query, then looks up each
        /// object by its converted key. A found row takes the new values through SetObject and is
        /// saved as updated; otherwise the new XPO object is saved as added. One transaction covers
        /// all types, and any exception rolls it back and is rethrown with both out arguments left
        /// null. For example, three price objects with one already stored give one updated and two
        /// added.
        /// </summary>
        private static void Add(CMarketData data, bool isCashed, SessionHolder holder, out CMarketServiceEvents.CMarketServiceEventArgs addedArgs, out CMarketServiceEvents.CMarketServiceEventArgs updatedArgs)
        {
            addedArgs = null;
            updatedArgs = null;

            if (data != null && data.Dictionary.Count > 0)
            {
                ArrayList added = new ArrayList();
                ArrayList updated = new ArrayList();

                try
                {
                    holder.HoldedSession.BeginTransaction();

                    for (int i = 0; i < 4; i++)
                    {
                        enmMarketObjectType type = (enmMarketObjectType)i;

                        CMarketDataKeys keys = data.MarketDataKeys.GetMarketDataKeys(type);

                        if (keys.Collection.Count <= 0)
                            continue;

                        CMarketObjectKey[] objKeys = keys.Array;

                        DevExpress.Data.Filtering.CriteriaOperator query = BuildQueryFromKeys(keys);

                        using (var xpo = GetXpoData(query, type, holder))
                        {
                            xpo.Load();

                            foreach (CMarketObjectKey key in objKeys)
                            {
                                CMarketObject obj = (CMarketObject)data.Dictionary[key];
                                // A new persistent object is built in the session for every input
                                // object. When the key already exists it only supplies values to
                                // the stored row, and only in the else branch is it saved itself.
                                IXpoObject xo = (IXpoObject)CreateXpoFrom(obj, holder);

                                IXpoObject exObj = null;
                                if ((exObj = (IXpoObject)xpo.Lookup(xo.Key)) != null)
                                {
                                    exObj.SetObject(xo, false);

                                    updated.Add(obj);

                                    holder.HoldedSession.Save(exObj);
                                }
                                else
                                {
                                    holder.HoldedSession.Save(xo);

                                    added.Add(obj);
                                }
                            }
                        }
                    }

                    if (holder.HoldedSession.InTransaction)
                        holder.HoldedSession.CommitTransaction();
                }
                catch
                {
                    if (holder.HoldedSession.InTransaction)
                        holder.HoldedSession.RollbackTransaction();

                    throw;
                }

                if (added.Count > 0)
                {
                    addedArgs = new CMarketServiceEvents.CMarketServiceEventArgs((CMarketObject[])added.ToArray(typeof(CMarketObject)));
                }

                if (updated.Count > 0)
                {
                    updatedArgs = new CMarketServiceEvents.CMarketServiceEventArgs((CMarketObject[])updated.ToArray(typeof(CMarketObject)));
                }
            }
        }

        /// <summary>
        /// Loads and deletes every stored row whose key is among data's keys for each type, all in
        /// one transaction that is rolled back and rethrown on any error.
        /// </summary>
        private static void Remove(CMarketData data, bool isCashed, SessionHolder holder, out CMarketServiceEvents.CMarketServiceEventArgs args)
        {
            args = null;

            if (data != null && data.Dictionary.Count > 0)
            {
                try
                {
                    holder.HoldedSession.BeginTransaction();

                    for (int i = 0; i < 4; i++)
                    {
                        enmMarketObjectType type = (enmMarketObjectType)i;

                        CMarketDataKeys keys = data.MarketDataKeys.GetMarketDataKeys(type);

                        if(keys.Collection.Count <= 0)
                            continue;
                        
                        DevExpress.Data.Filtering.CriteriaOperator query = BuildQueryFromKeys(keys);

                        using (var xpo = GetXpoData(query, type, holder))
                        {
                            xpo.Load();

                            holder.HoldedSession.Delete((ICollection)xpo);
                        }
                    }

                    if (holder.HoldedSession.InTransaction)
                        holder.HoldedSession.CommitTransaction();
                }
                catch
                {
                    if (holder.HoldedSession.InTransaction)
                        holder.HoldedSession.RollbackTransaction();

                    throw;
                }

                // The event arguments carry the whole input data, including keys that had no
                // stored row.
                args = new CMarketServiceEvents.CMarketServiceEventArgs(data);
            }
        }

        /// <summary>
        /// Accepts an IDbConnection or a string; any other type fails the string cast.
        /// AutoCreateOption.None keeps XPO from creating or changing the schema, and
        /// LockingOption.None turns off its optimistic locking checks.
        /// </summary>
        private static Session CreateSession(object/* IDbConnection or string*/ connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            Session session = new Session();
            session.AutoCreateOption = AutoCreateOption.None;
            session.LockingOption = LockingOption.None;

            if (connection is IDbConnection)
                session.Connection = (IDbConnection)connection;
            else
                session.ConnectionString = (string)connection;

            // Registers the four persistent classes in the session's dictionary before Connect is
            // called.
            XPDictionary dict = session.Dictionary;
            dict.GetClassInfo(typeof(CXpoFxRate));
            dict.GetClassInfo(typeof(CXpoMarketObject));
            dict.GetClassInfo(typeof(CXpoVolatility));
            dict.GetClassInfo(typeof(CXpoPercent));

            // A connection failure is reported through CGui, the session is disposed and the
            // exception is passed on to the caller.
            try
            {
                session.Connect();
            }
            catch(Exception ex)
            {
                session.Dispose();

                CGui.Exception(ex);

                throw;
            }

            return session;
        }


        /// <summary>
        /// Builds Key IN (converted keys), so each value has the same composite key type as the
        /// stored rows of that type. For example, two FxRate keys give InOperator("Key",
        /// [FxRateKey, FxRateKey]).
        /// </summary>
        private static DevExpress.Data.Filtering.CriteriaOperator BuildQueryFromKeys(CMarketDataKeys keys)
        {
            ArrayList list = new ArrayList(keys.Collection.Count);
            foreach (CMarketObjectKey key in keys.Collection)    
            {
                list.Add(CreateXpoKeyFromKey(key));
            }

            return new DevExpress.Data.Filtering.InOperator("Key", list);
        }

        private static XPCollection GetXpoData(DevExpress.Data.Filtering.CriteriaOperator @operator, enmMarketObjectType type, SessionHolder holder)
        {
            Type xpoType = GetTypeFromEnum(type);
            
            // The empty SortProperty array requests no ordering.
            return new XPCollection(holder.HoldedSession, xpoType, @operator, new SortProperty[0]);
        }

        /// <summary>
        /// Price and Volatility map to separate classes that both use PriceVolatilityKey. Any other
        /// value throws.
        /// </summary>
        private static Type GetTypeFromEnum(enmMarketObjectType type)
        {
            switch (type)
            {
                case enmMarketObjectType.Price:
                    return typeof(CXpoMarketObject);
                case enmMarketObjectType.Percent:
                    return typeof(CXpoPercent);
                case enmMarketObjectType.FxRate:
                    return typeof(CXpoFxRate);
                case enmMarketObjectType.Volatility:
                    return typeof(CXpoVolatility);
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Appends each loaded row to data after converting it. An exception is passed to
        /// CGui.Exception and not rethrown, so rows added before the failure stay in data.
        /// </summary>
        private static void GetData(CMarketData data, DevExpress.Data.Filtering.CriteriaOperator @operator, enmMarketObjectType type, SessionHolder holder)
        {
            try
            {
                using (var xpo = GetXpoData(@operator, type, holder))
                {
                    xpo.Load();

                    foreach (object obj in xpo)
                        data.Add(CreateFromXpoObject(obj));
                }
            }
            catch (Exception ex)
            {
                CGui.Exception(ex);
            }
        }

        /// <summary>
        /// A NaN bid or ask becomes 1e-10; any other value is rounded to 10 decimals, so
        /// 1.23456789012345 becomes 1.2345678901. A Percent that is not a CPercent gets Curve =
        /// null. A CPercent with a null or empty curve leaves Curve unset. Volatility surfaces
        /// follow the same rules.
        /// </summary>
        private static IXPSimpleObject CreateXpoFrom(CMarketObject obj, SessionHolder holder)
        {
            object key = CreateXpoKeyFromKey(obj.Key);

            double bid = double.IsNaN(obj.Bid) ? 1e-10 : Math.Round(obj.Bid, 10);
            double ask = double.IsNaN(obj.Ask) ? 1e-10 : Math.Round(obj.Ask, 10);

            if (obj.Key.MarketObjectType == enmMarketObjectType.Price)
            {
                CXpoMarketObject xpoObj = new CXpoMarketObject(holder.HoldedSession);
                xpoObj.Ask = ask;
                xpoObj.Bid = bid;
                xpoObj.Key = (PriceVolatilityKey)key;

                return xpoObj;
            }
            else if (obj.Key.MarketObjectType == enmMarketObjectType.FxRate)
            {
                CXpoFxRate xpoObj = new CXpoFxRate(holder.HoldedSession);
                xpoObj.Ask = ask;
                xpoObj.Bid = bid;
                xpoObj.Key = (FxRateKey)key;

                return xpoObj;
            }
            else if (obj.Key.MarketObjectType == enmMarketObjectType.Percent)
            {
                CXpoPercent xpoObj = new CXpoPercent(holder.HoldedSession);
                xpoObj.Ask = ask;
                xpoObj.Bid = bid;
                xpoObj.Key = (PercentKey)key;

                CPercent percent = obj as CPercent;
                if (percent != null)
                {
                    if (percent.Curve != null && percent.Curve.Points.Count > 0)
                    {
                        CXpoYieldCurve curve = new CXpoYieldCurve(holder.HoldedSession);

                        // Only a non-negative id is copied; otherwise Id keeps whatever value new
                        // CXpoYieldCurve gives it.
                        if (percent.YieldCurveId >= 0)
                            curve.Id = percent.YieldCurveId;

                        curve.Basis = (int)percent.Curve.Basis;
                        curve.InterpolationMethod = (int)percent.Curve.InterpolationMethod;
                        curve.Name = percent.Curve.Name;

                        foreach (Curves.CYieldCurvePoint point in percent.Curve.Points)
                        {
                            curve.Points.Add(new CXpoYieldCurvePoint(holder.HoldedSession, point.Days, point.Rate));
                        }

                        xpoObj.Curve = curve;
                    }
                }
                else
                    xpoObj.Curve = null;

                return xpoObj;
            }
            else if (obj.Key.MarketObjectType == enmMarketObjectType.Volatility)
            {
                CXpoVolatility xpoObj = new CXpoVolatility(holder.HoldedSession);
                xpoObj.Bid = bid;
                xpoObj.Ask = ask;
                xpoObj.Key = (PriceVolatilityKey)key;

                CVolatility vol = obj as CVolatility;
                if (vol != null)
                {
                    if (vol.Surface != null && vol.Surface.SurfaceGridData != null && !vol.Surface.SurfaceGridData.IsEmpty)
                    {
                        CXpoSurface surface = new CXpoSurface(holder.HoldedSession);

                        if (vol.VolatilitySurfaceId >= 0)
                            surface.VolatilitySurfaceId = vol.VolatilitySurfaceId;

                        foreach (Charting3D.CSurfacePoint point in vol.Surface.SurfaceGridData.GetSurfacePoints())
                        {
                            // The cast to int truncates the X coordinate, so 2.9 is stored as 2
                            // days.
                            surface.Points.Add(new CXpoSurfacePoint(holder.HoldedSession, (int)point.X, point.Y, point.Z));
                        }

                        xpoObj.Surface = surface;
                    }
                }
                else
                {
                    xpoObj.Surface = null;
                }
                return xpoObj;
            }
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Percent keys become PercentKey without a price currency, and FxRate keys become
        /// FxRateKey. Every other type, Price and Volatility included, becomes PriceVolatilityKey.
        /// </summary>
        private static object/*CMarketObjectKey or PercentKey or PriceVolatilityKey or FxRateKey*/CreateXpoKeyFromKey(CMarketObjectKey key)
        {
            return key.MarketObjectType == enmMarketObjectType.Percent ? (object)new PercentKey(key.AssetId, key.DatasetId, key.Date) : key.MarketObjectType == enmMarketObjectType.FxRate ? (object)new FxRateKey(key.AssetId, key.PriceCurrencyId, key.DatasetId, key.Date) : (object)new PriceVolatilityKey(key.AssetId, key.PriceCurrencyId, key.DatasetId, key.Date);
        }

        /// <summary>
        /// Reverses CreateXpoFrom: a stored 1e-10 becomes NaN, and so does a real value of exactly
        /// 1e-10. The fifth key argument is true exactly when the stored DateTime equals
        /// CMarketObjectKey.CURRENT_DATE. FxRate keys use the dealing currency as the asset id, and
        /// Percent keys get 0 as the price currency.
        /// </summary>
        private static CMarketObject CreateFromXpoObject(object obj)
        {
            if (obj is CXpoVolatility)
            {
                CXpoVolatility xpoObj = (CXpoVolatility)obj;
                CVolatility retObj = new CVolatility();
                CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Volatility, xpoObj.Key.AssetId, xpoObj.Key.PriceCcyId, xpoObj.Key.DateTime, xpoObj.Key.DateTime == CMarketObjectKey.CURRENT_DATE, xpoObj.Key.DatasetId);
                retObj.Key = key;
                retObj.Bid = xpoObj.Bid == 1e-10 ? double.NaN : xpoObj.Bid;
                retObj.Ask = xpoObj.Ask == 1e-10 ? double.NaN : xpoObj.Ask;

                if (xpoObj.Surface != null)
                {
                    retObj.VolatilitySurfaceId = xpoObj.Surface.VolatilitySurfaceId;

                    Charting3D.CSurfacePoint[] surfacePoints = new Charting3D.CSurfacePoint[xpoObj.Surface.Points.Count];
                    for (int i = 0; i < xpoObj.Surface.Points.Count; i++)
                    {
                        CXpoSurfacePoint xpoPoint = (CXpoSurfacePoint)xpoObj.Surface.Points[i];
                        surfacePoints[i] = new Charting3D.CSurfacePoint(xpoPoint.Days, xpoPoint.Moneyness, xpoPoint.Volatility);
                    }

                    Charting3D.CSurfaceGridData gridData = new Charting3D.CSurfaceGridData();
                    gridData.SetSurfacePoints(surfacePoints);
                    Charting3D.CVolatilitySurface surface = new Charting3D.CVolatilitySurface(gridData);
                    retObj.Surface = surface;
                    retObj.Surface.Asset = retObj.Key.Asset;
                }
                else
                {
                    retObj.Surface = null;
                    // A volatility without a stored surface gets VolatilitySurfaceId -1, matching
                    // the >= 0 test CreateXpoFrom uses when copying the id back.
                    retObj.VolatilitySurfaceId = -1;
                }

                return retObj;
            }
            else if (obj is CXpoFxRate)
            {
                CXpoFxRate xpoObj = (CXpoFxRate)obj;
                CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.FxRate, xpoObj.Key.DealingCurrencyId, xpoObj.Key.PricingCurrencyId, xpoObj.Key.DateTime, (xpoObj.Key.DateTime == CMarketObjectKey.CURRENT_DATE), xpoObj.Key.DatasetId);
                double bid = xpoObj.Bid == 1e-10 ? double.NaN : xpoObj.Bid;
                double ask = xpoObj.Ask == 1e-10 ? double.NaN : xpoObj.Ask;

                return new CMarketObject(key, bid, ask);
            }
            else if (obj is CXpoMarketObject)
            {
                CXpoMarketObject xpoObj = (CXpoMarketObject)obj;
                CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Price, xpoObj.Key.AssetId, xpoObj.Key.PriceCcyId, xpoObj.Key.DateTime, xpoObj.Key.DateTime == CMarketObjectKey.CURRENT_DATE, xpoObj.Key.DatasetId);
                double bid = xpoObj.Bid == 1e-10 ? double.NaN : xpoObj.Bid;
                double ask = xpoObj.Ask == 1e-10 ? double.NaN : xpoObj.Ask;

                return new CMarketObject(key, bid, ask);
            }
            else if (obj is CXpoPercent)
            {
                CXpoPercent xpoObj = (CXpoPercent)obj;
                CPercent retObj = new CPercent();

                CMarketObjectKey key = new CMarketObjectKey(enmMarketObjectType.Percent, xpoObj.Key.CurrencyId, 0, xpoObj.Key.DateTime, xpoObj.Key.DateTime == CMarketObjectKey.CURRENT_DATE, xpoObj.Key.DatasetId);
                retObj.Key = key;
                retObj.Bid = xpoObj.Bid == 1e-10 ? double.NaN : xpoObj.Bid;
                retObj.Ask = xpoObj.Ask == 1e-10 ? double.NaN : xpoObj.Ask;

                if (xpoObj.Curve != null)
                {
                    retObj.YieldCurveId = xpoObj.Curve.Id;

                    // Any points the new curve starts with are cleared, so it holds only the
                    // stored points.
                    Curves.CYieldCurve curve = new Curves.CYieldCurve(true);
                    if (curve.Points.Count > 0)
                    {
                        curve.Points.Clear();
                    }

                    curve.CurrencyAssetId = retObj.Key.AssetId;
                    curve.InterpolationMethod = (Curves.enmInterpolationMethod)xpoObj.Curve.InterpolationMethod;
                    curve.Basis = (Curves.enmBases)xpoObj.Curve.Basis;
                    curve.Name = xpoObj.Curve.Name;

                    foreach (CXpoYieldCurvePoint xpoPoint in xpoObj.Curve.Points)
                        curve.Points.Add(new Curves.CYieldCurvePoint(xpoPoint.Days, xpoPoint.Rate));

                    retObj.Curve = curve;
                }

                return retObj;
            }
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Turns the selection of the base query into XPO criteria on the sub-properties of the
        /// composite key, written as "Key.&lt;name&gt;".
        /// </summary>
        private class CXpoMarketObjectQuery : CMarketObjectQuery
        {
            public CXpoMarketObjectQuery(enmMarketObjectType type)
                : base(type)
            { }

            /// <summary>
            /// The ids of the selected values; a value may be either a DbObjects entity (asset,
            /// currency or dataset, all keyed by their ObjectId) or a raw int id.
            /// </summary>
            private static ArrayList SelectedIds(IList values)
            {
                ArrayList ids = new ArrayList();
                foreach (object value in values)
                    ids.Add(value is DbCollection.CXpoObject ? ((DbCollection.CXpoObject)value).ObjectId : (int)value);
                return ids;
            }

            /// <summary>
            /// ANDs an IN filter on the selected values of the asset, the price currency (not used for
            /// Percent) and the dataset, plus a date filter that is always present.
            /// </summary>
            public DevExpress.Data.Filtering.CriteriaOperator GetXpoCriteria()
            {
                string format = "Key.{0}";

                ArrayList list = new ArrayList(4);

                // The key property filtered by the asset selection depends on the type: AssetId
                // for Price and Volatility, CurrencyId for Percent, DealingCurrencyId for FxRate.
                if (!base.Asset.AllSelected && base.Asset.Values != null && base.Asset.Values.Count > 0)
                {
                    string propertyName = null;
                    switch (MarketType)
                    {
                        case enmMarketObjectType.Price:
                        case enmMarketObjectType.Volatility:
                            propertyName = string.Format(format, "AssetId");
                            break;
                        case enmMarketObjectType.Percent:
                            propertyName = string.Format(format, "CurrencyId");
                            break;
                        case enmMarketObjectType.FxRate:
                            propertyName = string.Format(format, "DealingCurrencyId");
                            break;
                        default:
                            throw new InvalidOperationException();
                    }

                    list.Add(new DevExpress.Data.Filtering.InOperator(propertyName, SelectedIds(base.Asset.ValuesList)));
                }
                // Percent is skipped because PercentKey carries no price currency.
                if (MarketType != enmMarketObjectType.Percent && !base.PriceCurrency.AllSelected)
                {
                    if (base.PriceCurrency.ValuesList != null && base.PriceCurrency.ValuesList.Count > 0)
                    {
                        string propertyName = null;
                        switch (MarketType)
                        {
                            case enmMarketObjectType.Price:
                            case enmMarketObjectType.Volatility:
                                propertyName = string.Format(format, "PriceCcyId");
                                break;
                            case enmMarketObjectType.FxRate:
                                propertyName = string.Format(format, "PricingCurrencyId");
                                break;
                            default:
                                throw new InvalidOperationException();
                        }

                        list.Add(new DevExpress.Data.Filtering.InOperator(propertyName, SelectedIds(base.PriceCurrency.ValuesList)));
                    }
                }

                if (!base.Dataset.AllSelected && base.Dataset.ValuesList != null && base.Dataset.ValuesList.Count > 0)
                {
                    string propertyName = string.Format(format, "DatasetId");

                    list.Add(new DevExpress.Data.Filtering.InOperator(propertyName, SelectedIds(base.Dataset.ValuesList)));
                }

                string propertyDateName = string.Format(format, "DateTime");
                // With CurrentDateOnly only rows stored under CURRENT_DATE match. Otherwise the
                // date must lie between DateFrom and DateTill, inclusive at both ends.
                if (Date.CurrentDateOnly)
                {
                    list.Add(new DevExpress.Data.Filtering.BinaryOperator(propertyDateName, CMarketObjectKey.CURRENT_DATE, DevExpress.Data.Filtering.BinaryOperatorType.Equal));
                }
                else
                {
                    list.Add(new DevExpress.Data.Filtering.BetweenOperator(propertyDateName, Date.DateFrom, Date.DateTill));
                }

                // The AND group has one to four operands. When every selection is set to all, only
                // the date filter remains.
                DevExpress.Data.Filtering.GroupOperator @operator = new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And, (DevExpress.Data.Filtering.CriteriaOperator[])list.ToArray(typeof(DevExpress.Data.Filtering.CriteriaOperator)));

                return @operator;
            }
        }
    }
}
