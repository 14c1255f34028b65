/*
 * Reloads the database caches during idle time of the UI thread. While it is subscribed, every
 * Application.Idle event checks whether DeltaInSeconds have passed since the last attempt and, if
 * so, calls App.Db.LoadCaches. Start and Stop attach and detach the idle handler, and IsRun and
 * AutoRun are the public ways to call them.
 */
using System;
using System.Windows.Forms;
using DraroVel;

namespace Raldevel
{
  public class CPlCachesLoaderOnTimer
  {
    static private CPlCachesLoaderOnTimer Instance_;

    DateTime LastSaveTime_ = DateTime.Now;
    int DeltaInSeconds_ = 10;
    bool IsWork_ = false;
    /// <summary>
    /// Starts true, but no handler is attached until AutoRun or the IsRun setter runs.
    /// </summary>
    bool IsRun_ = true;

    private CPlCachesLoaderOnTimer()
    {
    }

    static public CPlCachesLoaderOnTimer Instance
    {
      get
      {
        if (Instance_ == null)
          Instance_ = new CPlCachesLoaderOnTimer();
        
        return Instance_;
      }
    }

    public bool IsRun
    {
      get
      {
        return IsRun_;
      }
      set
      {
        if (value)
          Start();
        else
          Stop();
      }
    }

    public int DeltaInSeconds
    {
      get
      {
        return DeltaInSeconds_;
      }
      set
      {
        DeltaInSeconds_ = value;
      }
    }

    /// <summary>
    /// Reapplies the current IsRun value, which attaches the handler on first use because IsRun_
    /// starts true.
    /// </summary>
    public void AutoRun()
    {
      bool isRun = IsRun;

      IsRun = isRun;
    }

    bool NeedLoad
    {
      get
      {
        bool needLoad = false;

        // A zero or negative interval turns loading off. Example: with 10 seconds and a last
        // attempt at time t, loading runs on the first idle event at or after t + 10 s.
        if (DeltaInSeconds > 0)
        {
          DateTime date = LastSaveTime_.AddSeconds(DeltaInSeconds);

          needLoad = date <= DateTime.Now;
        }

        return needLoad;
      }
    }

    void CachesLoader(object sender, EventArgs e)
    {
      if (NeedLoad && !IsWork_)
      {
        OperationProgress.COperationProgress operationProgress = new OperationProgress.COperationProgress();

        try
        {
          IsWork_ = true;
          
          App.Db.LoadCaches(operationProgress);
        }
        catch (System.Exception exception)
        {
          CGui.Exception(exception);

          CGui.MessageBox(null, exception, "Database connection error. Try to check SQL Server connection.", true);
        }
        finally
        {
          // Set in finally so a failed load also waits a full interval before the next try, while
          // IsWork_ stops a second load from starting during one.
          LastSaveTime_ = DateTime.Now;
          IsWork_ = false;
        }
      }
    }

    void Subscribe()
    {
      Application.Idle += new EventHandler(CachesLoader);
    }

    void Unsubscribe()
    {
      Application.Idle -= new EventHandler(CachesLoader);
    }

    void Start()
    {
      // Unsubscribing first keeps repeated Start calls from attaching the handler twice; a new
      // delegate for the same method removes the existing one.
      Unsubscribe();
      Subscribe();

      IsRun_ = true;
    }

    void Stop()
    {
      Unsubscribe();

      IsRun_ = false;
    }
  }
}
