/*
 * Lists the trade statuses that count as active, as enum values, display names and integer ids,
 * and converts between a status and its display name. A lazily created shared instance is offered,
 * but the public constructor still allows others.
 */
using System;
using System.Collections;

namespace Raldevel.Trades
{
	public class CStatuses
	{
    private static CStatuses Instance_;

		public CStatuses()
		{
		}

    public static CStatuses Instance
    {
      get
      {
        if (Instance_ == null)
          Instance_ = new CStatuses();
        return Instance_;
      }
    }

    public enmTradesStatuses[] ActiveStatuses
    {
      get
      {
        // A new array is returned on every call, so changing it affects nothing else. The string
        // and id lists follow this same order.
        return new enmTradesStatuses[]
        {
          enmTradesStatuses.Authorized
          , enmTradesStatuses.Confirmed
          , enmTradesStatuses.NotAuthorized
          , enmTradesStatuses.Saved
        };
      }
    }

    public string[] ActiveStatusesString
    {
      get
      {
        ArrayList list = new ArrayList();
        foreach (enmTradesStatuses status in ActiveStatuses)
          list.Add(ToString(status));
        return (string[])list.ToArray(typeof(string));
      }
    }

    public int[] ActiveStatusesId
    {
      get
      {
        ArrayList list = new ArrayList();
        foreach (enmTradesStatuses status in ActiveStatuses)
          list.Add((int)status);
        return (int[])list.ToArray(typeof(int));
      }
    }

    public string ToString(enmTradesStatuses status)
    {
      string result = BaseClasses.Functions.ReflectionFunctions.GetEnumDisplayName(status);
      return result;
    }

    public enmTradesStatuses FromString(string status)
    {
      Enum e = BaseClasses.Functions.ReflectionFunctions.FromStringToEnum(typeof(enmTradesStatuses), status);
      // If the name cannot be converted, the result is Undefined and no exception is thrown.
      enmTradesStatuses result = e == null ? enmTradesStatuses.Undefined : (enmTradesStatuses)e;
      return result;
    }
  }
}
